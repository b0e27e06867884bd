/*
 * Base for the game scenes. Construction sets up content search paths, a table of nine anchor
 * points on the design resolution, a game layer and a disabled full-screen background sprite,
 * between the onBeforeSceneInitialize and onAfterSceneInitialize events. Subclasses supply game
 * data through Live or Dummy, which Data picks between based on UserData, and assign UI, which
 * Draw renders and attaches to GameLayer when the scene is entered. Lifecycle steps dispatch
 * before and after events through the shared Monitor singleton; for the draw, graph and exit
 * steps, a false result from the before event skips that step's work. The navigation methods
 * forward to commands on App.Instance.GamePage.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Audio;
using SOLRANEX.Core.Exception;
using DorreVel.Shared.Helpers;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Themes;
using Xamarin.Forms;
using SOLRANEX.Forms;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Games.Crossword;

namespace DorreVel.Shared.Renderers.Games {

	public abstract class AGameScene : CCScene, IDrawable {
		/// <summary>
		/// Nine anchor positions; _Init fills Points with exactly one coordinate for each value.
		/// </summary>
		public enum Point {
			MIDDLE,
			MIDDLE_LEFT,
			MIDDLE_RIGHT,
			TOP_MIDDLE,
			TOP_LEFT,
			TOP_RIGHT,
			BOTTOM_MIDDLE,
			BOTTOM_LEFT,
			BOTTOM_RIGHT
		}
		protected AGameComponent _UI;
		/// <summary>
		/// Read by _Init; when true, Clean unsubscribes other Monitor observers before the scene
		/// initializes.
		/// </summary>
		public bool CleanUp { get; set; }
		public bool ConsumeBack { get; set; } 
		public CCLayer GameLayer { get; set; }
		public ASprite BackgroundImage { get; set; }
		public int PricePoint { get; set; }
		public bool IsPrizeGame { get; set; }

		public AGameComponent UI {
			get { return _UI; }
			set { _UI = value; }
		}
		public Dictionary<Point, CCPoint> Points { get; set; }


		/// <summary>
		/// THIS HAS TO BE OVERRIDDEN WHEN INHERITED
		/// </summary>
		protected abstract AGameObject Dummy();
		/// <summary>
		/// THIS HAS TO BE OVERRIDDEN WHEN INHERITED
		/// </summary>
		protected abstract AGameObject Live(CustomCrosswordGameData data);

		/// <summary>
		/// PricePoint and CleanUp are set before _Init, because _Init reads CleanUp to decide
		/// whether to call Clean.
		/// </summary>
		public AGameScene(CCGameView gameView, int pricePoint, bool clean) : base(gameView) {
			this.PricePoint = pricePoint;
			this.CleanUp = clean;
			this._Init();
		}
		public AGameScene(CCGameView gameView, int pricePoint) : base(gameView) {
			this.PricePoint = pricePoint;
			this.CleanUp = false;
			this._Init();
		}
		/// <summary>
		/// Leaves PricePoint at 0 and CleanUp false, so no Clean pass runs.
		/// </summary>
		public AGameScene(CCGameView gameView) : base(gameView) {
			this.GameView = gameView;
			this._Init();
		}
		/// <summary>
		/// Removes this scene from the Monitor when the garbage collector finalizes it.
		/// </summary>
		~AGameScene() {
			Monitor<object>.getInstance().UnSubscribe(this);
		}

		/// <summary>
		/// CALL THIS FUNTION TO GET THE DATA.
		/// </summary>
		protected virtual AGameObject Data() {
			// No UserData gives the Dummy object. JObject UserData is converted to
			// CustomCrosswordGameData and passed to Live. Any other UserData type gives null.
			if (UserData != null) {
				if (UserData is Newtonsoft.Json.Linq.JObject) {
					// The try also wraps Live, so an exception from the conversion or from Live
					// gives null instead of propagating.
					try {
						var _o = UserData as Newtonsoft.Json.Linq.JObject;
						return Live(_o.ToObject<CustomCrosswordGameData>());
					}
					catch (Exception) {
						return null;
					}
				}
				return null;
			}
			return Dummy();
		}


		protected void _Init() {
			ConsumeBack = false;
			if (CleanUp)
				Clean();
			Monitor<object>.getInstance().dispatch(this, "onBeforeSceneInitialize");
			
			// Setting The Path for which to Load Data from...
			var paths = new List<string>();
			paths.Add("Fonts");
			paths.Add("Sounds");
			paths.Add("Images");
			// Replaces the view's search paths rather than appending, so fonts, sounds and images
			// resolve from these three folders.
			this.GameView.ContentManager.SearchPaths = paths;

			
			Points = new Dictionary<Point, CCPoint>();
			// Coordinates come from the design resolution. For example, a 1000 x 800 design puts
			// MIDDLE at (500, 400) and TOP_RIGHT at (1000, 800).
			Points.Add(Point.TOP_MIDDLE, new CCPoint(GameView.DesignResolution.Width * 0.5f, GameView.DesignResolution.Height));
			Points.Add(Point.TOP_LEFT, new CCPoint(0, GameView.DesignResolution.Height));
			Points.Add(Point.TOP_RIGHT, new CCPoint(GameView.DesignResolution.Width, GameView.DesignResolution.Height));
			Points.Add(Point.BOTTOM_RIGHT, new CCPoint(GameView.DesignResolution.Width, 0));
			Points.Add(Point.BOTTOM_LEFT, new CCPoint(0, 0));
			Points.Add(Point.BOTTOM_MIDDLE, new CCPoint(GameView.DesignResolution.Width * 0.5f, 0));
			Points.Add(Point.MIDDLE, new CCPoint(GameView.DesignResolution.Width * 0.5f, GameView.DesignResolution.Height * 0.5f));
			Points.Add(Point.MIDDLE_LEFT, new CCPoint(0, GameView.DesignResolution.Height * 0.5f));
			Points.Add(Point.MIDDLE_RIGHT, new CCPoint(GameView.DesignResolution.Width, GameView.DesignResolution.Height * 0.5f));

			GameLayer = new CCLayer();
			AddLayer(GameLayer, 0, 0);

			BackgroundImage = new ASprite();
			BackgroundImage.ZOrder = 0;
			// Sized from ScreenConfig's full dimensions rather than the design resolution, and
			// centered on the MIDDLE point.
			BackgroundImage.ContentSize = new CCSize((float)ScreenConfig.FullWidth, (float)ScreenConfig.FullHeight);
			BackgroundImage.Position = Points[Point.MIDDLE];
			BackgroundImage.SetEnabled(false);

			GameLayer.AddChild(BackgroundImage, 0);
			Monitor<object>.getInstance().dispatch(this, "onAfterSceneInitialize");
		}
		public virtual void Draw() {
			if (UI != null) {
				// A false result from onBeforeSceneDraw skips drawing and attaching UI, but
				// onAfterSceneDraw is still dispatched.
				if (Monitor<Object>.getInstance().dispatch(this, "onBeforeSceneDraw")) {
					UI.Draw();
					// A false result here keeps UI out of GameLayer; onAfterSceneGraph is
					// dispatched either way.
					if (Monitor<object>.getInstance().dispatch(this, "onBeforeSceneGraph"))
						GameLayer.AddChild(UI, 0);
					Monitor<object>.getInstance().dispatch(this, "onAfterSceneGraph");
				}
				Monitor<object>.getInstance().dispatch(this, "onAfterSceneDraw");
			}
		}
		public override void OnEnter() {
			Monitor<object>.getInstance().dispatch(this, "onBeforeSceneEnter");
			// Draw runs before base.OnEnter, so UI is already in GameLayer when the framework
			// enters the scene.
			Draw();
			base.OnEnter();
			Monitor<object>.getInstance().dispatch(this, "onAfterSceneEnter");
		}
		public override void OnExit() {
			// If a listener returns false, the layer and theme registration stay in place, but
			// base.OnExit and the after event still run.
			if (Monitor<object>.getInstance().dispatch(this, "onBeforeSceneExit")) {
				GameLayer.RemoveAllChildren(true);
				GameLayer.RemoveFromParent(true);
				ThemeManager.getInstance().unregister(this);
			}
			base.OnExit();
			Monitor<object>.getInstance().dispatch(this, "onAfterSceneExit");
		}
		public override void OnEnterTransitionDidFinish() {
			base.OnEnterTransitionDidFinish();
		}
		public override void OnExitTransitionDidStart() {
			base.OnExitTransitionDidStart();
		}

		public virtual void Exit() {
			// event duration check
			SOLRANEXApplication.EndTimedEvent("PlayGame");
			// The command runs only if it is set and CanExecute(null) returns true; otherwise Exit
			// does nothing further.
			if (App.Instance.GamePage.ExitCommand != null && App.Instance.GamePage.ExitCommand.CanExecute(null))
				App.Instance.GamePage.ExitCommand.Execute(null);
		}

		public virtual void Replay()
		{
			if (App.Instance.GamePage.ReplayGameCommand != null &&
				App.Instance.GamePage.ReplayGameCommand.CanExecute(null))
			{
				App.Instance.GamePage.ReplayGameCommand.Execute(null);
			}
		}

		public virtual void AccountHistory()
		{
			if (App.Instance.GamePage.AccHistoryCommand != null &&
				App.Instance.GamePage.AccHistoryCommand.CanExecute(null))
			{
				App.Instance.GamePage.AccHistoryCommand.Execute(null);
			}
		}

		public virtual void Back()
		{
			if (App.Instance.GamePage.BackCommand != null &&
				App.Instance.GamePage.BackCommand.CanExecute(null))
			{
				App.Instance.GamePage.BackCommand.Execute(null);
			}
		}

		public virtual void UpdateGame(UpdateGameArgs args) {
			// event duration check
			SOLRANEXApplication.EndTimedEvent("PlayGame");
			// The same args go to both CanExecute and Execute.
			if (App.Instance.GamePage.UpdateGameCommand != null && App.Instance.GamePage.UpdateGameCommand.CanExecute(args))
				App.Instance.GamePage.UpdateGameCommand.Execute(args);
		}

		public virtual bool OnBackButtonPressed() {
			// Returns whatever the Monitor dispatch reports, so listeners decide whether the back
			// press is consumed.
			return Monitor<object>.getInstance().dispatch(this, "onBackButtonPressed");
		}

        protected void Clean()
        {
            // Loops over a copy of the observers map, so unsubscribing inside the loop does not
            // modify the collection being enumerated.
            var dict = new Dictionary<object, List<object>>(Monitor<object>.getInstance().observers);
            foreach (var keypair in dict)
            {
                var observer = keypair.Key;
                // ContentPage instances and the GameAudioService stay subscribed; every other
                // observer is removed.
                if (!(observer is ContentPage || observer is GameAudioService))
                {
                    Monitor<object>.getInstance().UnSubscribe(observer);
                }
            }
        }
	}
	public abstract class AGameComponent : UIComponent {
		/// <summary>
		/// Each game component defines its own automatic play step.
		/// </summary>
		public abstract void Auto();

		public AGame Game { get; set; }
		public AGameComponent(AGame game) {
			Game = game;
		}
		public AGameComponent() {
		}
	}
}

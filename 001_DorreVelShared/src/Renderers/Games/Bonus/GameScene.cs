/*
 * Bonus-round scene. The constructor registers and loads the water theme; Draw builds a
 * BonusComponent from the BonusBox that Data returns, centers it and hands it to the base Draw.
 */
using System.Collections.Generic;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Games.Bonus.Sprites;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Renderers.Games.Bonus.Themes.Water;
using CocosSharp;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Helpers;

namespace DorreVel.Shared.Renderers.Games.Bonus {
	public class GameScene : AGameScene {
		public string Title { get; set; }
		public string Message { get; set; }
		public Dictionary<string, string> Chunked { get; set; }
		public bool Skipped { get; set; }

		public GameScene(CCGameView gameView) : base(gameView) {
			ThemeManager.getInstance().register(this, new WaterTheme(this));
			ThemeManager.getInstance().SetTheme(this, "water").load();
		}


		public override void Draw() {
			var data = Data();
			// When no data is available, ErrorReset is called and execution continues with a null
			// BonusBox.
			if (data == null)
				App.Instance.ErrorReset();

			UI = new BonusComponent(data as BonusBox);
			(UI as BonusComponent).Scene2 = this;
			UI.Position = Points[Point.MIDDLE];
			base.Draw();
		}

		protected override AGameObject Live(CustomCrosswordGameData data)
		{
			Title = data.Messages.Title;
			Message = data.Messages.Message;
			Chunked = data.Messages.Chunked;
			// Only the first character of Multiplier is used; for example, "x5" gives 'x'. An
			// empty string throws inside Live, which Data turns into null.
			return new BonusBox(data.Multiplier.ToCharArray()[0]);
        }

        protected override AGameObject Dummy() {
			Title = "Bonus Round";
			Message = "The game has been completed";
			Chunked = new Dictionary<string, string>();
			return new BonusBox('f');
        }


		public override void UpdateGame(UpdateGameArgs args) {
			base.UpdateGame(args);
		}
	}
}

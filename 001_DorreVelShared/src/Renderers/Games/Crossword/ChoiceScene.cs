/*
 * Scene that shows the game-type picker. On construction it registers and loads the "choice"
 * theme. Draw installs a ChoiceComponent as the scene's UI, centred at the middle point, before
 * running the base draw.
 */
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Bonus;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Choice;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Choice.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword
{
	public class ChoiceScene : AGameScene
	{
		public ChoiceScene (CocosSharp.CCGameView gameView) : base (gameView)
		{
			ThemeManager.getInstance ().register (this, new ChoiceTheme (this));
			ThemeManager.getInstance ().SetTheme (this, "choice").load ();
		}

		public override void Draw() {
			var sprite = new ChoiceComponent ();
			UI = sprite;
			UI.Position = Points [AGameScene.Point.MIDDLE];

			base.Draw ();
		}

		/// <summary>
		/// Supplies no game object, because the picker shows no crossword data.
		/// </summary>
		protected override AGameObject Dummy ()
		{ 
			return null;
		}

		protected override AGameObject Live (CustomCrosswordGameData data)
		{
			return null;
		}
	}
}

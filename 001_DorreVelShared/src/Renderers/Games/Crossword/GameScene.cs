/*
 * Crossword play scene for one price point. Construction registers the default and water themes
 * and loads "water". Draw asks the base for a game object, wraps it in a CrosswordComponent and
 * centres it. Live builds that object from CustomCrosswordGameData, while Dummy builds a fixed
 * sample.
 */
using SOLRANEX.Core.Config.Types;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Default;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Games.Crossword;
using Messages = SOLRANEX.Core.Services.Game.InteractiveGames.Messages;

namespace DorreVel.Shared.Renderers.Games.Crossword
{
	public class GameScene : AGameScene
	{

		public GameScene(CocosSharp.CCGameView gameView, int pricePoint) : base (gameView, pricePoint, true)
		{
			ThemeManager.getInstance ().register (this, new DefaultTheme (this));
			ThemeManager.getInstance ().register (this, new WaterTheme (this));
			ThemeManager.getInstance ().SetTheme (this, "water").load ();
		}

		public override void Draw() {
			var data = Data ();
			if (data == null) {
				App.Instance.ErrorReset ();
			}
			// The as cast yields null for any object that is not a CustomGame.
			var sprite = new CrosswordComponent (data as CustomGame);
			UI = sprite;
			UI.Position = Points [AGameScene.Point.MIDDLE];

			base.Draw ();
		}

		protected override AGameObject Live(CustomCrosswordGameData game) {
			// The call is 2×10 and the grid 11×11, so the letter strings are laid onto these
			// sizes. The dummy's 20 call letters and 121 grid characters match them.
			Call call = new Call (2, 10);
			call.SetData (game.CallLetters);

			Grid grid = new Grid (11, 11);
			grid.SetData (game.GridLetters);

			var tgame = new CustomGame (call, grid);
			// GridBonus goes to bonus_poss, GridTheme to treasure_poss and CallBonus to mult_poss.
			// The list references are shared with the data object, not copied.
			tgame.bonus_poss = game.GridBonus;
			tgame.treasure_poss = game.GridTheme;
			tgame.mult_poss = game.CallBonus;
			tgame.bonus = game.BonusWord;
			tgame.message = game.Messages;

			// Only price points 10 and 20 carry a multiplier. It is the first character of
			// Multiplier, so that string needs at least one character for these price points.
			if (PricePoint == 10 || PricePoint == 20) {
				tgame.multiplier = game.Multiplier.ToCharArray ()[0];
	
			}
				
			return tgame;
		}

		protected override AGameObject Dummy()
		{
			var call = new SOLRANEX.Games.Crossword.Call(2, 10);
			call.SetData ("GFBTDZEXUMORAKJICVWQ");  


			var grid = new Grid (11, 11);

			// The three pieces join to 42 + 59 + 20 = 121 characters, one per cell of the 11×11
			// grid.
			grid.SetData("##AJAR######H###EXHALE#A#R#L#I###TWEEZERS#"+
				"P##K#G#A##MUGE#QUEST##B#Q##L#E#GULPURBAN##R#I#I##T#E#INCHTO" +
				"BOGGAN##IY##R#G#DEEP");

			var tgame = new CustomGame (call, grid);

			tgame.bonus_poss = new System.Collections.Generic.List<int> () { 2,3,4 };
			tgame.treasure_poss = new System.Collections.Generic.List<int> () { 2,3,4,5 };
			tgame.mult_poss = new System.Collections.Generic.List<int> () { 2,3 };
			tgame.bonus = "MATRIX";

			tgame.message = new Messages ();

			if (PricePoint == 10 || PricePoint == 20) {
				tgame.multiplier = 'f';

			}

			return tgame;
		}

	}

}

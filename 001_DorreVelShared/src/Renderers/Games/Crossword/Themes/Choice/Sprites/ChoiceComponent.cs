/*
 * Game-type picker component. Draw runs the base draw, then builds a four-button choice dialog and
 * centres it in a vertical layout. Each button creates a GameScene with its own price point (3, 5,
 * 10 or 20). It hands that scene the matching entry's data from App.Instance.GameTypes and
 * replaces the current scene with it.
 */
using System;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Choice.Sprites
{
	public class ChoiceComponent : AGameComponent
	{
		ChoiceDialog dialog;

		public ChoiceComponent () {}

		public override void Draw()
		{
			base.Draw ();

			// The title is padded with spaces and the message is a single space.
			dialog = _CreateChoiceDialog(" CHOOSE YOUR GAME TYPE "," ", "Classic", "Multiplier", "Theme", "Bonus Word");

			var layout = new VerticalLayout ();
			layout.HorizontalAlignment = FlowLayoutAlignment.Center;
			layout.Push (dialog);
			Layout = layout;
		}


		public override void Auto(){}


		private ChoiceDialog _CreateChoiceDialog(string title, string message, string b1, string b2, string b3, string b4)
		{
			return new ChoiceDialog (title, message,
				b1, new Action (() =>
					{
						GameScene scene = new GameScene (Scene.GameView, 3);
						// GameTypes must hold entries at 3, 5, 10 and 20, the same values passed
						// as the price point.
						scene.UserData = App.Instance.GameTypes [3].Data;
						Scene.Director.ReplaceScene (scene);
					}),
				b2, new Action (() =>
					{
						GameScene scene = new GameScene (Scene.GameView, 5);
						scene.UserData = App.Instance.GameTypes [5].Data;
						Scene.Director.ReplaceScene (scene);
					}),
				b3, new Action (() =>
					{
						GameScene scene = new GameScene (Scene.GameView, 10);
						scene.UserData = App.Instance.GameTypes [10].Data;
						Scene.Director.ReplaceScene (scene);
					}),
				b4, new Action (() =>
					{
						GameScene scene = new GameScene (Scene.GameView, 20);
						scene.UserData = App.Instance.GameTypes [20].Data;
						Scene.Director.ReplaceScene (scene);
					}));
		}
	}
}

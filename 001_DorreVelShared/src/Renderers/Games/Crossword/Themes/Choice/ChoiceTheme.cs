/*
 * Visual theme named "choice" for the game-type picker. Its constructor maps asset keys to image
 * files through the base Mapper and dims the scene background. Private helpers can stretch a
 * bottom background strip across the screen and build a two-button end-of-game dialog.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Default.Animations;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Choice
{
	class ChoiceTheme : GameTheme
	{
		private IAnimation Seaweed;
		private IAnimation Fish;

		/// <summary>
		/// Keys reuse names from the default theme but point at sunken-style files for dialogs and
		/// buttons. dialog/close_button maps to a different file here than in DefaultTheme.
		/// </summary>
		public ChoiceTheme (AGameScene scene) : base (scene, "choice")
		{
			// Map Assets
			Mapper.Add (new Dictionary<string, string> {
				{ "crossword/revealButton", "button-reveal-all.png" },
				{ "crossword/hintButton", "button-hint.png" },
				{ "crossword/blankButton", "button-blank.png" },
				{ "crossword/labelGradient", "LabelGradient.png" },

				{ "Base", "Base.png" },
				{ "BlueStarfish", "Blue_Starfish.png" },

				{ "dialog/sunkentreasure/top", "sunken_dialog_top.png" },
				{ "dialog/sunkentreasure/bottom", "sunken_dialog_bottom.png" },
				{ "dialog/sunkentreasure/middle", "sunken_dialog_middle.png" },
				{ "dialog/close_button", "sunken_dialog_close_button.png" },

				{ "crossword/water/decoration/seaweed", "Seaweed.png" },
				{ "crossword/water/decoration/seagrass", "Sea Plants.png" },
				{ "crossword/water/decoration/rock", "rock.png" },
				{ "crossword/water/decoration/coral", "Pink Coral bottom.png" },
				{ "crossword/water/decoration/crystal", "crystal.png" },
				{ "crossword/water/decoration/fish-left", "School of Fish - Left.png" },
				{ "crossword/water/decoration/fish-right", "School of Fish - Right.png" },



				// Sunken Button themes
				{ "BlankButton", "sunken_button_blank.png" },
				{ "BlankButtonPressed", "sunken_button_blank_pressed.png" }
			});



			// Background
			scene.BackgroundImage.SetImage ("Background_Blank.png");
			// The blank background is tinted mid-grey, 192 of 255 per channel, and drawn at
			// opacity 220 of 255, so the scene shows slightly through it.
			scene.BackgroundImage.Color = new CCColor3B (192, 192, 192);
			scene.BackgroundImage.Opacity = 220;
		}


		public void onAfterThemeLoaded (Theme theme) { }

		public void onBeforeComponentLayout (CrosswordComponent component, Layout layout) { }


		/// <summary>
		/// Stretches Background_Bottom across the screen. ScaleX is FullWidth divided by the
		/// sprite's content width as it stands after SetWidth. The sprite is anchored lower-left at
		/// the origin and added to the background image at z-order 2.
		/// </summary>
		private void _AddBackgroundEffects() {

			var waterBlocker = new ASprite ("Background_Bottom.png", texture : true);
			waterBlocker.Color = new CCColor3B (220, 220, 220);
			waterBlocker.SetWidth ((float)ScreenConfig.Width);
			waterBlocker.ScaleX = (float)ScreenConfig.FullWidth / waterBlocker.ContentSize.Width; 
			waterBlocker.AnchorPoint = CCPoint.AnchorLowerLeft;
			waterBlocker.Position = new CCPoint (0, 0);

			Scene.BackgroundImage.AddChild (waterBlocker, 2);

		}



        /// <summary>
        /// Both buttons run Scene.Back(), so either choice leaves the scene. The dialog is centred
        /// at the scene's middle point.
        /// </summary>
        private ButtonDialog _CreateEndOfGameDialog(string title, string message,
                                                    string b1, string b2)
		{
			return new ButtonDialog (title, message, 
				b1, 
                new Action(() =>
				{
					Scene.Back ();
				}),
				b2, 
                new Action (() =>
				{
					Scene.Back ();
				}), false)
			{
				Position = Scene.Points[AGameScene.Point.MIDDLE]
			};
		}
	}
}

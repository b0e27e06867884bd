/*
 * Default crossword theme. It loads two sprite sheets and maps the crossword screens' asset keys
 * to image names. The keys cover dialog parts, call letters and grey grid letters A to Z, grid and
 * call tile states, hint markers, action buttons and end-of-game controls.
 */
using System.Collections.Generic;
using CocosSharp;
using SOLRANEX.Core.IO.Loader;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Default
{
	internal class DefaultTheme : GameTheme
	{
		/// <summary>
		/// GameScene registers this theme together with the water theme. "default" is the name
		/// passed to GameTheme.
		/// </summary>
		public DefaultTheme (AGameScene scene) : base (scene, "default")
		{
			// Each sheet pairs a plist of frames with its texture. Hint.cs resolves its mapped
			// names through CCSpriteFrameCache, so those names are looked up as sprite frames
			// rather than as loose files.
			Mapper.AddPlist ("crossword.plist", "crossword.png");
			Mapper.AddPlist ("default_dialog.plist", "default_dialog.png");
			// Letter keys follow fixed patterns. crossword/letter/call/X maps to X-Call.png and
			// crossword/letter/latex/X to grey-letter-x.png; for example, Q gives Q-Call.png and
			// grey-letter-q.png. crossword/hint and crossword/grid/tile/hint both resolve to
			// grid-hint-indicator.png, while crossword/call/tile/hint uses
			// callletter-hint-indicator.png. Hint.cs chooses between the first and last of these
			// by the tile's parent type.
			Mapper.Add (new Dictionary<string, string> {
				{ "dialog/background/top", "dialog_top.png" },
				{ "dialog/background/middle", "dialog_middle.png" },
				{ "dialog/background/bottom", "dialog_bottom.png" },
				{ "dialog/button", "button_blank.png" },
				{ "dialog/close_button", "dialog_close_button.png" },

				{ "crossword/letter/call/A", "A-Call.png" },
				{ "crossword/letter/call/B", "B-Call.png" },
				{ "crossword/letter/call/C", "C-Call.png" },
				{ "crossword/letter/call/D", "D-Call.png" },
				{ "crossword/letter/call/E", "E-Call.png" },
				{ "crossword/letter/call/F", "F-Call.png" },
				{ "crossword/letter/call/G", "G-Call.png" },
				{ "crossword/letter/call/H", "H-Call.png" },
				{ "crossword/letter/call/I", "I-Call.png" },
				{ "crossword/letter/call/J", "J-Call.png" },
				{ "crossword/letter/call/K", "K-Call.png" },
				{ "crossword/letter/call/L", "L-Call.png" },
				{ "crossword/letter/call/M", "M-Call.png" },
				{ "crossword/letter/call/N", "N-Call.png" },
				{ "crossword/letter/call/O", "O-Call.png" },
				{ "crossword/letter/call/P", "P-Call.png" },
				{ "crossword/letter/call/Q", "Q-Call.png" },
				{ "crossword/letter/call/R", "R-Call.png" },
				{ "crossword/letter/call/S", "S-Call.png" },
				{ "crossword/letter/call/T", "T-Call.png" },
				{ "crossword/letter/call/U", "U-Call.png" },
				{ "crossword/letter/call/V", "V-Call.png" },
				{ "crossword/letter/call/W", "W-Call.png" },
				{ "crossword/letter/call/X", "X-Call.png" },
				{ "crossword/letter/call/Y", "Y-Call.png" },
				{ "crossword/letter/call/Z", "Z-Call.png" },

				{ "crossword/letter/latex/A", "grey-letter-a.png" },
				{ "crossword/letter/latex/B", "grey-letter-b.png" },
				{ "crossword/letter/latex/C", "grey-letter-c.png" },
				{ "crossword/letter/latex/D", "grey-letter-d.png" },
				{ "crossword/letter/latex/E", "grey-letter-e.png" },
				{ "crossword/letter/latex/F", "grey-letter-f.png" },
				{ "crossword/letter/latex/G", "grey-letter-g.png" },
				{ "crossword/letter/latex/H", "grey-letter-h.png" },
				{ "crossword/letter/latex/I", "grey-letter-i.png" },
				{ "crossword/letter/latex/J", "grey-letter-j.png" },
				{ "crossword/letter/latex/K", "grey-letter-k.png" },
				{ "crossword/letter/latex/L", "grey-letter-l.png" },
				{ "crossword/letter/latex/M", "grey-letter-m.png" },
				{ "crossword/letter/latex/N", "grey-letter-n.png" },
				{ "crossword/letter/latex/O", "grey-letter-o.png" },
				{ "crossword/letter/latex/P", "grey-letter-p.png" },
				{ "crossword/letter/latex/Q", "grey-letter-q.png" },
				{ "crossword/letter/latex/R", "grey-letter-r.png" },
				{ "crossword/letter/latex/S", "grey-letter-s.png" },
				{ "crossword/letter/latex/T", "grey-letter-t.png" },
				{ "crossword/letter/latex/U", "grey-letter-u.png" },
				{ "crossword/letter/latex/V", "grey-letter-v.png" },
				{ "crossword/letter/latex/W", "grey-letter-w.png" },
				{ "crossword/letter/latex/X", "grey-letter-x.png" },
				{ "crossword/letter/latex/Y", "grey-letter-y.png" },
				{ "crossword/letter/latex/Z", "grey-letter-z.png" },


				{ "crossword/grid/tile/background", "grid-background.png" },
				{ "crossword/grid/tile/covered", "grid-unselected.png" },
				{ "crossword/grid/tile/uncovered", "Green-Base.png" },
				{ "crossword/grid/tile/hint", "grid-hint-indicator.png" },
				{ "crossword/grid/tile/blank", "grid-empty.png" },
				{ "crossword/grid/tile/effect/reveal", "gridLetterRevealEffect.png" },
				{ "crossword/grid/tile/matched", "grid-matched.png" },
				{ "crossword/grid/tile/effect/match", "gridLetterWordRevealEffect.png" },

				{ "crossword/call/tile/uncovered", "transparentImage.png" },
				{ "crossword/call/tile/covered", "Starfish.png" },
				{ "crossword/call/tile/hint", "callletter-hint-indicator.png" },
				{ "crossword/call/background", "Call Letters.png" },
				{ "crossword/tile/uncovered", "Call-Letters_uncovered.png" },

				{ "crossword/background", "" },
				{ "crossword/hint", "grid-hint-indicator.png" },
				{ "crossword/revealButton", "button-reveal-all.png" },
				{ "crossword/hintButton", "button-hint.png" },
				{ "crossword/blankButton", "button-blank.png" },

				{ "crossword/labelGradient", "LabelGradient.png" },
				{ "CountdownLabelBox", "Letter_Countdown_Label_Box.png" },
				{ "ReturnHome", "ReturnHome.png" },
				{ "PlayNew", "PlayNew.png" },
				{ "PlayNext", "PlayNext.png" },

				{ "ReturnHome_u", "ReturnHome_u.png" },
				{ "PlayNew_u", "PlayNew_u.png" },
				{ "PlayNext_u", "PlayNext_u.png" }
			});
		}
	}
}

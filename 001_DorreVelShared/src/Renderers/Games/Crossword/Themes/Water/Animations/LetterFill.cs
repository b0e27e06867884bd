/*
 * Plays a 32-frame fill animation on a letter's bottom layer, with the frame set chosen by sprite
 * type and flags. Grid tiles get the normal or bonus reveal, and instant-win tiles get their own
 * set. The treasure flag replaces the frame set of any sprite that is not instant-win.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using System.Collections.Generic;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations{
	public class LetterFill : AAnimation
	{
		private CCAnimation AnimationFrames;

		public LetterFill(LetterSprite target, bool IsBonus = false, bool IsTreasure = false) {
			Target = target.Bottom;

			string frameName = "";

			if (target is GridLetterSprite) {
				frameName = "crossword/water/grid/tile/wordRevealFrame";
				if (IsBonus) {
					frameName = "crossword/water/grid/tile/bonus/wordRevealFrame";
				}
			}
			// This check is separate from the one above, so IsTreasure overrides a grid or bonus
			// prefix, while an instant-win sprite ignores both flags.
			if(target is InstantWinLetterSprite)
			{
				frameName = "crossword/water/instantWin/frame";
			} else if (IsTreasure) {
				frameName = "crossword/water/grid/tile/treasure/wordRevealFrame";
			}

			List<CCSpriteFrame> frames = new List<CCSpriteFrame>();
			// Frames are named as the prefix plus an index from 0 to 31, e.g.
			// ".../wordRevealFrame0"; at 0.04 s each, the fill lasts 1.28 s.
			for(int i=0; i<32;i++)
			{
				CCSpriteFrame sprite = new CCSpriteFrame();
				sprite = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map(frameName+i.ToString())];
				frames.Add(sprite);
			}

			AnimationFrames = new CCAnimation(frames, 0.04f);

			Actions.Add(new CCAnimate(AnimationFrames));
		}

		public override void Run ()
		{
			base.Run ();
		}
	}
}

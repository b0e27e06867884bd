/*
 * Adds a shine sprite centred on a tile and matched to its width, then plays a 16-frame shine
 * animation three times in sequence. The sprite is shown at the start and hidden at the end.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class TreasureLetterShine : AAnimation
	{
		public TreasureLetterShine (CCNode target) : base(target)
		{
			ASprite shine = new ASprite (ThemeManager.Map ("crossword/grid/treasure/tile/shine0"));

			shine.SetWidth (target.ContentSize.Width);
			shine.AnchorPoint = CCPoint.AnchorMiddle;
			shine.PositionX = target.ContentSize.Width/2;
			shine.PositionY = target.ContentSize.Height/2;

			target.AddChild (shine);
            Target = shine;
			
			Sequence = true;

			Actions.Add (new CCFadeIn (0));

			for (int i = 0; i < 3; i++) 
			{
				// 16 frames at 3/64 s give 0.75 s per pass, or 2.25 s for all three passes.
				Actions.Add (new CCAnimate (AnimationUtil.BuildFrameAnimation ("crossword/grid/treasure/tile/shine", 16, (3f / 64f))));
			}

			Actions.Add (new CCFadeOut (0));
		}
	}
}

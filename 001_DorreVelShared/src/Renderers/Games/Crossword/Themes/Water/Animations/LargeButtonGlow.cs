/*
 * Pulses a glow sprite for a large button. The glow scales between sizes 50 and 100 units larger
 * than the button's scaled size, half a second each way, and the sequence repeats uint.MaxValue
 * times.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class LargeButtonGlow : AAnimation
	{
		public ASprite GlowSprite {
			get;
			protected set;
		}

		public LargeButtonGlow(ASprite target) : base(target)
		{
			GlowSprite = new ASprite ("Button_Glow_Large.png", true);
			AnimationUtil.fixSpriteTransparencyIssue(GlowSprite);

			GlowSprite.AnchorPoint = CCPoint.AnchorMiddle;

			Target = GlowSprite;

			float target_width = target.ContentSize.Width * target.ScaleX; 
			float target_height = target.ContentSize.Height * target.ScaleY; 

			float glow_width = GlowSprite.ContentSize.Width; 
			float glow_height = GlowSprite.ContentSize.Height;

			// The scale factors turn the target's pixel size into a glow scale; e.g. a 200-wide
			// button and a 100-wide glow texture give 250/100 = 2.5, then 300/100 = 3.0.
			CCScaleTo scaleSmaller = new CCScaleTo (.5f, (target_width+50)/glow_width, (target_height+50)/glow_height);
			CCScaleTo scaleLarger = new CCScaleTo (.5f, (target_width+100)/glow_width, (target_height+100)/glow_height);

			Sequence = true;
			Repeat = uint.MaxValue;
			Actions.Add (scaleSmaller);
			Actions.Add (scaleLarger);
		}
	}
}

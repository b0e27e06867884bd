/*
 * Pulsing hint marker over a tile. It adds an indicator sprite at the tile's position in the
 * tile's parent and animates that sprite instead of the tile. Each cycle scales it by 1.3 over 0.3
 * s and back by 1/1.3 over 0.3 s, with Repeat set to 10.
 */
using CocosSharp;
using DorreVel.Shared.Helpers;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Default.Animations
{
	public class Hint : AAnimation
	{
		private ASprite _Hint;
		private int ZOrder;

		public Hint (ASprite target) : base (target)
		{
			if (target.Parent is CallLetterSprite) {
				_Hint = new ASprite (CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("crossword/call/tile/hint")]);
			} else {
				_Hint = new ASprite (CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map ("crossword/hint")]);
			}
			_Hint.Position = target.Position;
			// Target is still the tile here, so the overlay joins the tile's parent. Target
			// switches to the overlay only after this line.
			Target.Parent.AddChild (_Hint, 0);
			ZOrder = 0;
			Target = _Hint;

			Repeat = (uint)10;

			Actions.Add (new CCScaleBy (0.3f, 1.3f));
			Actions.Add (new CCScaleBy (0.3f, 1.0f/1.3f));

		}

		public override bool Start() {
			HelperFunctions.BubbleAnimationToTop (Target);
			return base.Start ();
		}


		/// <summary>
		/// Restores z-order, then removes the overlay, so the tile is left as before the hint.
		/// </summary>
		public override void Finish() {
			HelperFunctions.resetZOrder (Target);
			_Hint.RemoveFromParent (true);
			base.Finish ();
		}
	}

}

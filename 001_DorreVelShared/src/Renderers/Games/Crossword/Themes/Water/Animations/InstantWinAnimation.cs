/*
 * Shows an instant-win prize as three stacked sprites on a layer: a "you won" line, the amount and
 * the prize type, placed 125 units apart around a start point. Each sprite gets its own
 * InstantWinAnimationComponent, which moves it by the same offset toward the destination. Delays
 * of 0, 0.25 and 0.5 s stagger them from top to bottom. Run starts the base animation, then each
 * component.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using System.Collections.Generic;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class InstantWinAnimation : AAnimation
	{
		private ASprite _YouWonSprite;
		private ASprite _AmountSprite;
		private ASprite _PrizeTypeSprite;

		private IList <IAnimation> _AnimationComponents;	
		public InstantWinAnimation( string amount, string prize_type, CCLayer layer, CCPoint start, CCPoint destination ) : base(layer)
		{
			// InitSprites must run first, because the position lines below use the sprites it
			// creates.
			InitSprites (amount, prize_type);
			Target = layer;

			_YouWonSprite.Position = new CCPoint(start.X, start.Y + 125);
			_AmountSprite.Position = start;
			_PrizeTypeSprite.Position = new CCPoint(start.X, start.Y - 125);

			Sequence = false;

			// Only the offset is passed, so the 125-unit spacing holds during the move; e.g. a
			// start of (100,100) and a destination of (300,400) move every sprite by (200,300).
			CCPoint distance = destination - start;
			_AnimationComponents = new List <IAnimation> ();
			_AnimationComponents.Add (new InstantWinAnimationComponent (_YouWonSprite, layer, distance, 0f));
			_AnimationComponents.Add (new InstantWinAnimationComponent (_AmountSprite, layer, distance, .25f));
			_AnimationComponents.Add (new InstantWinAnimationComponent (_PrizeTypeSprite, layer, distance, .5f));
		}

	
		/// <summary>
		/// Coupon prizes use the "you_won_a" and coupon frames with a "d" suffix on the amount
		/// frame (amount "5" maps ".../prize/5d"). Any other prize type uses the "you_won" and
		/// entries frames. Heights are set to 75, 200 and 75 whatever the source size.
		/// </summary>
		private void InitSprites(string amount, string prize_type)
		{
			if (prize_type == "Coupon") 
			{
				_YouWonSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/you_won_a"));
				_AmountSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/"+amount+"d"));
				_PrizeTypeSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/coupon"));
			} else {
				_YouWonSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/you_won"));
				_AmountSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/"+amount));
				_PrizeTypeSprite = new ASprite (ThemeManager.Map ("crossword/instant/prize/entries"));
			}

            _YouWonSprite.AnchorPoint = CCPoint.AnchorMiddle;
            _AmountSprite.AnchorPoint = CCPoint.AnchorMiddle;
            _PrizeTypeSprite.AnchorPoint = CCPoint.AnchorMiddle;

			_YouWonSprite.SetHeight (75);	
			_AmountSprite.SetHeight (200);	
			_PrizeTypeSprite.SetHeight (75);	
		}

		public override void Run ()
		{
			base.Run ();

			foreach (IAnimation animation in _AnimationComponents) 
			{
				animation.Start ();
			}
		}
	}
}

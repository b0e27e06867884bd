/*
 * CocosSharp action that changes a sprite's texture-rectangle width by WidthDelta over its
 * duration, keeping the left edge and height; Reverse negates the delta. The state class
 * interpolates from the starting width. It also folds in width changes made by other code between
 * ticks.
 */
using CocosSharp;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water
{
	public class CCClipSprite : CCFiniteTimeAction
	{
		public CCClipSprite (float duration, float widthDelta) : base(duration)
		{
			WidthDelta = widthDelta;
		}

		public float WidthDelta {
			get;
			private set;
		}

		/// <summary>
		/// Casts the target to CCSprite, so running this action on another node type throws
		/// InvalidCastException.
		/// </summary>
		protected override CCActionState StartAction (CCNode target)
		{
			return new CCClipSpriteState (this, (CCSprite)target);
		}

		public override CCFiniteTimeAction Reverse ()
		{
			return new CCClipSprite (Duration, -WidthDelta);
		}
	}

	public class CCClipSpriteState : CCFiniteTimeActionState
	{
		protected float WidthDelta;
		protected float EndWidth;
		protected float StartWidth;
		protected float PreviousWidth;

		public CCClipSpriteState (CCClipSprite action, CCSprite target) : base (action, target)
		{
			WidthDelta = action.WidthDelta;
			PreviousWidth = StartWidth = target.TextureRectInPixels.MaxX - target.TextureRectInPixels.MinX;
		}

		public override void Update (float time)
		{
			if (Target == null || !(Target is CCSprite)) {
				return;
			}

			CCSprite target = (CCSprite)Target; 

			// If the widget has been updated, adjust
			float diff = target.TextureRectInPixels.MaxX - target.TextureRectInPixels.MinX - PreviousWidth;
			StartWidth += diff;

			// time runs from 0 to 1. Example: a start width of 100 with a delta of 50 gives 125 at
			// time 0.5. If the rectangle was then widened elsewhere to 130, diff is 5 and later
			// widths count from 105.
			float curWidth = StartWidth + (WidthDelta * time);

			target.TextureRectInPixels = new CCRect (target.TextureRectInPixels.MinX, target.TextureRectInPixels.MinY, curWidth, target.TextureRectInPixels.MaxY - target.TextureRectInPixels.MinY);

			// Anchor Lower Left
			target.PositionX -=  (diff / WidthDelta) * target.ScaleX;

			PreviousWidth = curWidth;
		}
	}
}

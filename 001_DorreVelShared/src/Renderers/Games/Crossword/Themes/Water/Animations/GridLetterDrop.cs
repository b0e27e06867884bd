/*
 * Drops a grid letter into place from above the screen. It jumps instantly to one screen height
 * plus its anchored offset above its spot, then falls back with an exponential ease-in over a
 * random 1 to 3 s.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class GridLetterDrop : AAnimation
	{
		public GridLetterDrop( GridLetterSprite s ) : base( s )
		{
			float sceenHeight = (float)ScreenConfig.FullHeight;
			float spriteHeight = s.ContentSize.Height * s.ScaleY;
			float offset = spriteHeight * s.AnchorPoint.Y;
			// Adding the part of the scaled sprite below its anchor puts its bottom edge a full
			// screen height above its rest spot; e.g. a height of 80 at anchor 0.5 adds 40.
			float distance = sceenHeight + offset; 

			Sequence = true;
			Actions.Add( new CCMoveTo( 0, new CCPoint( s.PositionX, s.PositionY + distance)));
			Actions.Add( new CCEaseExponentialIn( new CCMoveTo( GetRandomMoveTime(), new CCPoint( s.PositionX, s.PositionY))));
		}

		private float GetRandomMoveTime()
		{
			float lowerLimit = 1.0f;
			float upperLimit = 3.0f;
			// NextDouble lies in [0, 1), so the result lies in [1, 3).
			return (float) _RandomObj.NextDouble() * (upperLimit - lowerLimit) + lowerLimit;
		}
		private static System.Random _RandomObj = new System.Random();
	}
}

/*
 * Flies a gem sprite to a destination. A 6-frame gem loop repeats five times, the sprite moves at
 * 600 units per second, and it then fades with a raised z-order. The constructor starts the
 * animation itself.
 */
using System;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using CocosSharp;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Animations;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations {
	public class GemAnimation : AAnimation 
    {
		private float Speed { get; set; }
		public GemAnimation (ASprite target, CCPoint DestinationPoint) : base(target) 
        {
			Speed = 600.0f;

            // Six frames at 0.04 s repeated five times give 1.2 s of spinning; the same variable
            // is reused for the move below.
            CCFiniteTimeAction moveTo = new CCRepeat(new CCAnimate(AnimationUtil.BuildFrameAnimation("crossword/gemFrame", 6, 0.04f)),5);
            Actions.Add(moveTo);

			
            float moveTime = (float)(Math.Sqrt(Math.Pow(DestinationPoint.X - Target.PositionX,2)
                                + Math.Pow(DestinationPoint.Y - Target.PositionY,2)) / Speed);

            moveTo = new CCMoveTo(moveTime, DestinationPoint);
			Actions.Add(moveTo);

			CCFadeOut fadeOut = new CCFadeOut(0.4f);
			CCSequence seq = new CCSequence(new CCDelayTime(0.125f), fadeOut);
			Actions.Add(new CCSpawn(seq));
            Target.ZOrder = 15000;
            Start ();
		}
	}
}

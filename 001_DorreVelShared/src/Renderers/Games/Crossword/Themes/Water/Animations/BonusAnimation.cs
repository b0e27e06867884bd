/*
 * Plays a bonus coin effect on a sprite. A sound dispatch fires alongside an 18-frame coin
 * animation, then the sprite moves to a destination at a fixed speed and fades out after a short
 * delay. Its z-order is raised so it draws above lower-ordered siblings.
 */
using System;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Animations;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations {
	public class BonusAnimation : AAnimation 
    {
		private float Speed { get; set; }
		public BonusAnimation (ASprite target, CCPoint DestinationPoint) : base(target) 
        {
			Speed = 600.0f;

			CCCallFunc callFunc = new CCCallFunc(() => Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "crossword/grid/bonus/revealed"));

			Actions.Add(new CCSpawn(callFunc, 
				new CCAnimate(AnimationUtil.BuildFrameAnimation("crossword/bonus/coin", 18, 0.04f))));

            // The move time is the straight-line distance divided by Speed, so travel speed stays
            // the same whatever the distance; e.g. a point 300 units away takes 300 / 600 = 0.5 s.
            float moveTime = (float)(Math.Sqrt(Math.Pow(DestinationPoint.X - Target.PositionX,2)
                                               + Math.Pow(DestinationPoint.Y - Target.PositionY,2)) / Speed);
            CCLayer parent = Target.Scene.Layer;
            CCMoveTo moveTo = new CCMoveTo(moveTime, DestinationPoint);
            Actions.Add(moveTo);

            CCFadeOut fadeOut = new CCFadeOut(0.4f);
            CCSequence seq = new CCSequence(new CCDelayTime(0.125f), fadeOut);
            Actions.Add(new CCSpawn(seq));
            Target.ZOrder = 15000;

		}
	}
}

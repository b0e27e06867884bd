/*
 * Builds a composite bonus sprite from a hull, a cannon, a hidden missile and a meter, and turns
 * one press-and-release on the hull into a shot. While Go is true, pressing the hull starts the
 * meter stepping every 0.3 s. Releasing stops the meter and plays the cannon's 62-frame animation.
 * 0.6 s in, it dispatches "SubTapped" with the meter's current position through the Monitor
 * singleton.
 */
using System;
using CocosSharp;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Games.Bonus.Sprites
{
	public class Submarine : ASprite
	{
		public interface ITapListener { }

		/// <summary>
		/// Gate for both touch handlers. The constructor sets it false, so touches do nothing until
		/// it is set from outside.
		/// </summary>
		public bool Go;

		/// <summary>
		/// tapped is set on the first hull press, and fired on the first release after it. Both are
		/// private and nothing in this class clears them, so each instance fires once.
		/// </summary>
		bool tapped;
		bool fired;

		public ASprite SubmarineBase { get; set; }
		public ASprite Cannon { get; set; }
		public ASprite Missile { get; set; }
		public CanonMeter BoomMeter { get; set; }

		public Submarine ()
		{
			Go = false;

			// Submarine parts
			SubmarineBase = new ASprite ("bonus/submarine", false);
			SubmarineBase.Scale = 0.4f;
			AddChild (SubmarineBase, 0);
			SubmarineBase.Subscribe (this);

			Cannon = new ASprite ("bonus/cannon/frame0", false);
			Cannon.Scale = 0.4f;
			Cannon.ZOrder = 5;
			AddChild (Cannon, 0);
			Cannon.Subscribe (this);

			// These offsets are fractions of ScaledContentSize, so they depend on the 0.4 scale
			// set above. Setting the scale after this line would change them.
			Cannon.PositionX += Cannon.ScaledContentSize.Width * 0.32f;
			Cannon.PositionY -= Cannon.ScaledContentSize.Height * 0.8f;

			Missile = new ASprite ("bonus/missile", false);
            Missile.Scale = 0.25f;
            new CCRotateBy(0.125f, 20);
            Missile.RunAction(new CCRotateBy(0.01f, 175));
            Missile.ZOrder = 6;
            AddChild(Missile, 0);

            Missile.PositionX += Missile.ScaledContentSize.Width * 2;
			Missile.PositionY -= Missile.ScaledContentSize.Height * 1;

			Missile.Visible = false;

			// Boom meter
			BoomMeter = new CanonMeter ();
			AddChild (BoomMeter, 0);
			BoomMeter.Subscribe (this); 

			BoomMeter.PositionX += Cannon.ScaledContentSize.Width * 0.22f;
			BoomMeter.PositionY -= Cannon.ScaledContentSize.Height * 0.6f;

			BoomMeter.Scale = 0.4f;

			tapped = false;
			// Reports the hull's scaled size as the size of the whole node, whatever the other
			// children cover.
			ContentSize = SubmarineBase.ScaledContentSize;
		}

		public void onSpriteTouchBegin (ASprite sprite, CCTouch touch, CCEvent touchEvent){
			
			if (Go && !tapped && sprite == SubmarineBase) {

				tapped = true;

				BoomMeter.RunAction (new CCRepeatForever(new CCSequence (new CCDelayTime (0.3f), new CCCallFunc (() => {
				
					BoomMeter.ProgressMeter ();
				}))));


			}
		}

		public void onAfterSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent){

			if (Go && tapped && sprite == SubmarineBase && !fired) {

				fired = true;

				BoomMeter.StopAllActions ();

				// 62 frames at 0.02 s each last 1.24 s. The release callback runs in parallel
				// after 20 × 0.03 = 0.6 s, while the animation is still playing.
				CCFiniteTimeAction animateExplosion = new CCAnimate (AnimationUtil.BuildFrameAnimation ("bonus/cannon/frame", 62, 0.02f));

				CCFiniteTimeAction handleRelease = new CCCallFunc (() => Monitor<object>.getInstance().dispatch(this, "SubTapped", BoomMeter.CurrentPos ));

				CCFiniteTimeAction spawn = new CCSpawn (animateExplosion, new CCSequence (new CCDelayTime(20*0.03f), handleRelease));

				Cannon.RunAction (spawn);

			}
		}
	}
}

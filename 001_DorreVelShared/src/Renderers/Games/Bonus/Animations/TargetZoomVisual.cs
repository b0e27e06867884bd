/*
 * Short CocosSharp animations for the bonus round: a pulsing, turning lock-on marker, a box
 * explosion, a missile arc and a submarine move. Each class fills the Actions list of its
 * AAnimation base and sets Target, and all but TargetZoomVisual call Start in their own
 * constructor. Several queue a CCCallFunc that dispatches onPlaySoundEffect through the Monitor
 * singleton, and TargetZoom pairs the lock-on sound with a TargetZoomVisual.
 */
using CocosSharp;

using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Games.Animations;

using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games.Bonus.Animations
{
    public class TargetZoomVisual : AAnimation
    {
        public TargetZoomVisual(ASprite target) : base(target)
        {
            Target = target;

            // Each of the three pulses scales by 1.3 and then by 1/1.3, at 0.3 seconds apiece, so
            // the sprite is back at its starting scale after 1.8 seconds rather than growing with
            // every pulse.
            for (int i = 0; i < 3; i++)
            {
                Actions.Add(new CCScaleBy(0.3f, 1.3f));
                Actions.Add(new CCScaleBy(0.3f, 1.0f / 1.3f));
            }

            Actions.Add(new CCRotateBy(0.3f, 90f));

            // uint.MaxValue is the largest repeat count the field can hold, given to the base
            // class for the seven-action, 2.1-second pulse-and-turn cycle.
            Repeat = uint.MaxValue;
        }
    }

    public class BoxExplosionAnimation : AAnimation
    {
        public interface ICompletionListener { }

        public ASprite _BoxTarget;

        public BoxExplosionAnimation(ASprite target)
        {
            _BoxTarget = target;
            Target = _BoxTarget;
            Sequence = false;

            // The key prefix and the count of 22 match the frames bonus/explosion/frame0 to
            // frame21 that WaterTheme maps, and at 0.04 seconds per frame the explosion lasts 0.88
            // seconds.
            Actions.Add(new CCSpawn(
                        new CCAnimate(AnimationUtil.BuildFrameAnimation("bonus/explosion/frame", 22, 0.04f))
                    ));
            Actions.Add(new CCCallFunc(() => { Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "cannon/box_break"); }));
            Start();
            
        }

        public override void Run()
        {
            base.Run();
        }

    }

    public class MissileFire : AAnimation
    {
        public interface ICompletionListener { }

        public MissileFire(ASprite target, CCPoint DestinationPoint, int speedLevel)
        {
            Target = target;
           
            var bezier = new CCBezierConfig();
            // Both control points are offsets from the missile's current position and scaled size:
            // at (100, 50) with size 40 by 20, ControlPoint1 is (300, 150) and ControlPoint2 is
            // (260, 210), and the int casts drop any fractions.
            var ControlPoint1 = new CCPoint((int) (target.PositionX + target.ScaledContentSize.Width *5), (int)(target.PositionY + target.ScaledContentSize.Height * 5));
            bezier.ControlPoint1 = ControlPoint1;
            var ControlPoint2 =new CCPoint((int) (ControlPoint1.X - target.ScaledContentSize.Width) , (int)(ControlPoint1.Y + target.ScaledContentSize.Height * 3));
            bezier.ControlPoint2 = ControlPoint2;
            bezier.EndPosition = DestinationPoint;

            // Each speed level cuts 0.2 seconds from a 2-second flight: level 0 takes 2 seconds
            // and level 5 takes 1, and only levels up to 10 keep the duration non-negative.
            var speedTime = 2 - speedLevel * 0.2f;
            var move = new CCEaseIn(new CCBezierTo(speedTime, bezier), 2); 
            var rotate = new CCEaseIn(new CCRotateBy(speedTime, -180f), 2);
            CCCallFunc shootSound = new CCCallFunc(() => { Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "cannon/shot"); });

            // The spawn runs the eased arc, the eased half-turn and the instant shot sound
            // together, so the sound plays as the flight begins.
            Actions.Add(new CCSpawn(move, rotate, shootSound));
            Start();
        }

       
        public override void Run()
        {
            base.Run();
        }
    }

    public class SubmarineEscapesAnimation : AAnimation
    {
        public interface ICompletionListener { }

        public ASprite _Sub;

        public SubmarineEscapesAnimation(ASprite target, CCPoint DestinationPoint, bool disappear)
        {
           
            _Sub = target;
            Target = _Sub;
            var move = new CCMoveTo(3, DestinationPoint);

            Actions.Add(move);
            Actions.Add(new CCCallFunc(() => { Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "cannon/submarine_movement"); }));
            

            Sequence = false;
            Start();
        }

        public override void Run()
        {
            base.Run();
        }
    }

    public class TargetZoom : MultiAnimation
    {
        public TargetZoom(ASprite target)
        {
            Sequence = false;

            Add(new ActionAnimation(target, () => { Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "cannon/lock_on"); }), 1, 1);


            Add(new TargetZoomVisual(target), 1, 1);

            Start();
        }
    }
}

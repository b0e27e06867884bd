// Stand-in of the CocosSharp engine: actions. An action is a template; running it on a node makes a state
// that goes from 0 to 1 over the action's duration as CCGameView.Step advances time, ending in its end state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public abstract class CCAction
    {
        protected internal abstract CCActionState StartAction(CCNode target);
    }

    public class CCActionState
    {
        public CCActionState(CCAction action, CCNode target)
        {
            Action = action;
            Target = target;
        }

        public CCAction Action { get; }
        public CCNode Target { get; }
        public bool IsDone { get; protected set; }
        internal bool Stopped;
        // Set on a composite's inner states, so they see when the node stops the whole action.
        internal CCActionState Root;
        internal bool RootStopped => (Root ?? this).Stopped;

        // Advances by dt seconds; returns the time left over once the state is done.
        internal virtual float Step(float dt) => dt;

        public virtual void Update(float time)
        {
        }

        internal CCActionState Inner(CCFiniteTimeAction action)
        {
            CCActionState state = action.StartAction(Target);
            state.Root = Root ?? this;
            return state;
        }
    }

    public abstract class CCFiniteTimeAction : CCAction
    {
        protected CCFiniteTimeAction(float duration)
        {
            Duration = duration;
        }

        public float Duration { get; protected set; }

        // Actions without a meaningful reverse give a pause of the same length.
        public virtual CCFiniteTimeAction Reverse() => new CCDelayTime(Duration);
    }

    public class CCFiniteTimeActionState : CCActionState
    {
        public CCFiniteTimeActionState(CCFiniteTimeAction action, CCNode target) : base(action, target)
        {
            Duration = action.Duration;
        }

        protected float Duration;
        protected float Elapsed;

        /// <summary>
        /// In CocosSharp the first tick of an interval action only sets the elapsed time to zero,
        /// but here the first step already counts its dt. The time past the end is also returned so
        /// that a sequence can go on with it: with Duration 1, Elapsed 0.9 and dt 0.3, Update(1)
        /// runs, the state is done and about 0.2 is returned.
        /// </summary>
        internal override float Step(float dt)
        {
            Elapsed += dt;
            if (Duration <= 0 || Elapsed >= Duration)
            {
                Update(1);
                IsDone = true;
                return Duration <= 0 ? dt : Elapsed - Duration;
            }
            Update(Elapsed / Duration);
            return 0;
        }
    }

    // A state made of inner states: it moves by elapsed time, and Update(t) moves it forward to t of its duration.
    internal abstract class CompositeState : CCFiniteTimeActionState
    {
        protected CompositeState(CCFiniteTimeAction action, CCNode target) : base(action, target) { }

        internal override float Step(float dt)
        {
            Elapsed += dt;
            return Advance(dt);
        }

        protected abstract float Advance(float dt);

        public override void Update(float time)
        {
            if (IsDone)
                return;
            if (time >= 1)
                Step(float.PositiveInfinity);
            else if (time * Duration > Elapsed)
                Step(time * Duration - Elapsed);
        }
    }

    #region Composites

    public class CCSequence : CCFiniteTimeAction
    {
        internal CCFiniteTimeAction[] Actions;

        public CCSequence(params CCFiniteTimeAction[] actions) : base(actions.Sum(a => a.Duration))
        {
            Actions = actions;
        }

        protected internal override CCActionState StartAction(CCNode target) => new SequenceState(this, target);

        public override CCFiniteTimeAction Reverse() => new CCSequence(Enumerable.Reverse(Actions).Select(a => a.Reverse()).ToArray());

        class SequenceState : CompositeState
        {
            readonly CCSequence sequence;
            int next;
            CCActionState current;

            public SequenceState(CCSequence action, CCNode target) : base(action, target) { sequence = action; }

            protected override float Advance(float dt)
            {
                while (!RootStopped)
                {
                    if (current == null)
                    {
                        if (next >= sequence.Actions.Length)
                        {
                            IsDone = true;
                            return dt;
                        }
                        current = Inner(sequence.Actions[next++]);
                    }
                    dt = current.Step(dt);
                    if (!current.IsDone)
                        return 0;
                    current = null;
                }
                return 0;
            }
        }
    }

    public class CCSpawn : CCFiniteTimeAction
    {
        internal CCFiniteTimeAction[] Actions;

        public CCSpawn(params CCFiniteTimeAction[] actions) : base(actions.Length == 0 ? 0 : actions.Max(a => a.Duration))
        {
            Actions = actions;
        }

        protected internal override CCActionState StartAction(CCNode target) => new SpawnState(this, target);

        public override CCFiniteTimeAction Reverse() => new CCSpawn(Actions.Select(a => a.Reverse()).ToArray());

        class SpawnState : CompositeState
        {
            readonly List<CCActionState> states;

            public SpawnState(CCSpawn action, CCNode target) : base(action, target)
            {
                states = action.Actions.Select(a => Inner(a)).ToList();
            }

            protected override float Advance(float dt)
            {
                float left = dt;
                foreach (CCActionState state in states)
                {
                    if (RootStopped)
                        return 0;
                    left = Math.Min(left, state.IsDone ? dt : state.Step(dt));
                }
                IsDone = states.All(s => s.IsDone);
                return IsDone ? left : 0;
            }
        }
    }

    public class CCRepeat : CCFiniteTimeAction
    {
        internal CCFiniteTimeAction InnerAction;
        internal uint Times;

        public CCRepeat(CCFiniteTimeAction action, uint times) : base(action.Duration * times)
        {
            InnerAction = action;
            Times = times;
        }

        protected internal override CCActionState StartAction(CCNode target) => new RepeatState(this, target);

        class RepeatState : CompositeState
        {
            readonly CCRepeat repeat;
            uint done;
            CCActionState current;

            public RepeatState(CCRepeat action, CCNode target) : base(action, target) { repeat = action; }

            protected override float Advance(float dt)
            {
                while (!RootStopped)
                {
                    if (current == null)
                    {
                        if (done >= repeat.Times)
                        {
                            IsDone = true;
                            return dt;
                        }
                        current = Inner(repeat.InnerAction);
                    }
                    dt = current.Step(dt);
                    if (!current.IsDone)
                        return 0;
                    current = null;
                    done++;
                }
                return 0;
            }
        }
    }

    public class CCRepeatForever : CCFiniteTimeAction
    {
        internal CCFiniteTimeAction InnerAction;

        public CCRepeatForever(CCFiniteTimeAction action) : base(float.PositiveInfinity)
        {
            InnerAction = action;
        }

        protected internal override CCActionState StartAction(CCNode target) => new RepeatForeverState(this, target);

        class RepeatForeverState : CCActionState
        {
            readonly CCRepeatForever repeat;
            CCActionState current;

            public RepeatForeverState(CCRepeatForever action, CCNode target) : base(action, target)
            {
                repeat = action;
                current = Inner(action.InnerAction);
            }

            // Never done; one step starts the inner action again at most a bounded number of times.
            internal override float Step(float dt)
            {
                // CocosSharp's repeat-forever restarts its action at most once per step, but here
                // one large dt can run it through up to 1000 times. For example, a 0.1 s action
                // stepped by 0.35 finishes three times, and its fourth run is left about 0.05 in.
                for (int runs = 0; runs < 1000 && !RootStopped; runs++)
                {
                    dt = current.Step(dt);
                    if (!current.IsDone)
                        break;
                    current = Inner(repeat.InnerAction);
                    if (dt <= 0 || float.IsInfinity(dt))
                        break;
                }
                return 0;
            }
        }
    }

    public class CCDelayTime : CCFiniteTimeAction
    {
        public CCDelayTime(float duration) : base(duration) { }

        protected internal override CCActionState StartAction(CCNode target) => new CCFiniteTimeActionState(this, target);
    }

    public class CCCallFunc : CCFiniteTimeAction
    {
        readonly Action callback;

        public CCCallFunc(Action callback) : base(0)
        {
            this.callback = callback;
        }

        protected internal override CCActionState StartAction(CCNode target) => new CallState(this, target);

        class CallState : CCFiniteTimeActionState
        {
            public CallState(CCCallFunc action, CCNode target) : base(action, target) { }

            public override void Update(float time)
            {
                if (!IsDone)
                    ((CCCallFunc)Action).callback?.Invoke();
                IsDone = true;
            }
        }
    }

    #endregion

    #region Eases

    public abstract class CCActionEase : CCFiniteTimeAction
    {
        internal CCFiniteTimeAction InnerAction;

        protected CCActionEase(CCFiniteTimeAction action) : base(action.Duration)
        {
            InnerAction = action;
        }

        internal abstract float Ease(float t);

        protected internal override CCActionState StartAction(CCNode target) => new EaseState(this, target);

        class EaseState : CCFiniteTimeActionState
        {
            readonly CCActionState inner;

            public EaseState(CCActionEase action, CCNode target) : base(action, target)
            {
                inner = Inner(action.InnerAction);
            }

            public override void Update(float time)
            {
                inner.Update(time >= 1 ? 1 : ((CCActionEase)Action).Ease(time));
            }
        }
    }

    public class CCEaseIn : CCActionEase
    {
        readonly float rate;

        public CCEaseIn(CCFiniteTimeAction action, float rate) : base(action) { this.rate = rate; }

        internal override float Ease(float t) => (float)Math.Pow(t, rate);
    }

    public class CCEaseExponentialIn : CCActionEase
    {
        public CCEaseExponentialIn(CCFiniteTimeAction action) : base(action) { }

        internal override float Ease(float t) => t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
    }

    public class CCEaseExponentialOut : CCActionEase
    {
        public CCEaseExponentialOut(CCFiniteTimeAction action) : base(action) { }

        internal override float Ease(float t) => t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
    }

    public class CCEaseBounceOut : CCActionEase
    {
        public CCEaseBounceOut(CCFiniteTimeAction action) : base(action) { }

        internal override float Ease(float t)
        {
            if (t < 1 / 2.75f)
                return 7.5625f * t * t;
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    #endregion

    #region Node actions

    // A leaf action whose state captures the node at start and sets it at each t.
    public abstract class CCNodeAction : CCFiniteTimeAction
    {
        protected CCNodeAction(float duration) : base(duration) { }

        internal abstract Action<float> Begin(CCNode target);

        protected internal override CCActionState StartAction(CCNode target) => new NodeActionState(this, target);

        class NodeActionState : CCFiniteTimeActionState
        {
            readonly Action<float> apply;

            public NodeActionState(CCNodeAction action, CCNode target) : base(action, target)
            {
                apply = action.Begin(target);
            }

            public override void Update(float time) => apply(time);
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public class CCMoveTo : CCNodeAction
    {
        readonly CCPoint end;

        public CCMoveTo(float duration, CCPoint position) : base(duration) { end = position; }

        internal override Action<float> Begin(CCNode n)
        {
            CCPoint start = n.Position;
            return t => n.Position = new CCPoint(Lerp(start.X, end.X, t), Lerp(start.Y, end.Y, t));
        }
    }

    public class CCMoveBy : CCNodeAction
    {
        readonly CCPoint delta;

        public CCMoveBy(float duration, CCPoint delta) : base(duration) { this.delta = delta; }

        internal override Action<float> Begin(CCNode n)
        {
            CCPoint start = n.Position;
            return t => n.Position = new CCPoint(start.X + delta.X * t, start.Y + delta.Y * t);
        }

        public override CCFiniteTimeAction Reverse() => new CCMoveBy(Duration, new CCPoint(-delta.X, -delta.Y));
    }

    public class CCScaleTo : CCNodeAction
    {
        readonly float endX, endY;

        public CCScaleTo(float duration, float scale) : this(duration, scale, scale) { }
        public CCScaleTo(float duration, float scaleX, float scaleY) : base(duration) { endX = scaleX; endY = scaleY; }

        internal override Action<float> Begin(CCNode n)
        {
            float sx = n.ScaleX, sy = n.ScaleY;
            return t => { n.ScaleX = Lerp(sx, endX, t); n.ScaleY = Lerp(sy, endY, t); };
        }
    }

    public class CCScaleBy : CCNodeAction
    {
        readonly float byX, byY;

        public CCScaleBy(float duration, float scale) : this(duration, scale, scale) { }
        public CCScaleBy(float duration, float scaleX, float scaleY) : base(duration) { byX = scaleX; byY = scaleY; }

        internal override Action<float> Begin(CCNode n)
        {
            float sx = n.ScaleX, sy = n.ScaleY;
            return t => { n.ScaleX = Lerp(sx, sx * byX, t); n.ScaleY = Lerp(sy, sy * byY, t); };
        }

        public override CCFiniteTimeAction Reverse() => new CCScaleBy(Duration, 1 / byX, 1 / byY);
    }

    public class CCRotateBy : CCNodeAction
    {
        readonly float angle;

        public CCRotateBy(float duration, float deltaAngle) : base(duration) { angle = deltaAngle; }

        internal override Action<float> Begin(CCNode n)
        {
            float rx = n.RotationX, ry = n.RotationY;
            return t => { n.RotationX = rx + angle * t; n.RotationY = ry + angle * t; };
        }

        public override CCFiniteTimeAction Reverse() => new CCRotateBy(Duration, -angle);
    }

    public class CCFadeIn : CCNodeAction
    {
        public CCFadeIn(float duration) : base(duration) { }

        internal override Action<float> Begin(CCNode n)
        {
            byte start = n.Opacity;
            return t => n.Opacity = (byte)Math.Round(Lerp(start, 255, t));
        }
    }

    public class CCFadeOut : CCNodeAction
    {
        public CCFadeOut(float duration) : base(duration) { }

        internal override Action<float> Begin(CCNode n)
        {
            byte start = n.Opacity;
            return t => n.Opacity = (byte)Math.Round(Lerp(start, 0, t));
        }
    }

    public class CCTintTo : CCNodeAction
    {
        readonly CCColor3B end;

        public CCTintTo(float duration, byte red, byte green, byte blue) : base(duration) { end = new CCColor3B(red, green, blue); }

        internal override Action<float> Begin(CCNode n)
        {
            CCColor3B start = n.Color;
            return t => n.Color = new CCColor3B((byte)Math.Round(Lerp(start.R, end.R, t)),
                (byte)Math.Round(Lerp(start.G, end.G, t)), (byte)Math.Round(Lerp(start.B, end.B, t)));
        }
    }

    public struct CCBezierConfig
    {
        public CCPoint ControlPoint1;
        public CCPoint ControlPoint2;
        public CCPoint EndPosition;
    }

    public class CCBezierTo : CCNodeAction
    {
        readonly CCBezierConfig config;

        public CCBezierTo(float duration, CCBezierConfig config) : base(duration) { this.config = config; }

        internal override Action<float> Begin(CCNode n)
        {
            CCPoint a = n.Position, b = config.ControlPoint1, c = config.ControlPoint2, d = config.EndPosition;
            return t =>
            {
                float u = 1 - t;
                float w0 = u * u * u, w1 = 3 * u * u * t, w2 = 3 * u * t * t, w3 = t * t * t;
                n.Position = new CCPoint(w0 * a.X + w1 * b.X + w2 * c.X + w3 * d.X, w0 * a.Y + w1 * b.Y + w2 * c.Y + w3 * d.Y);
            };
        }
    }

    public class CCAnimation
    {
        public CCAnimation(List<CCSpriteFrame> frames, float delayPerUnit)
        {
            Frames = frames;
            DelayPerUnit = delayPerUnit;
        }

        internal List<CCSpriteFrame> Frames { get; }
        internal float DelayPerUnit { get; }
    }

    public class CCAnimate : CCNodeAction
    {
        readonly CCAnimation animation;

        public CCAnimate(CCAnimation animation) : base(animation.Frames.Count * animation.DelayPerUnit) { this.animation = animation; }

        internal override Action<float> Begin(CCNode n)
        {
            return t =>
            {
                int count = animation.Frames.Count;
                if (count == 0 || !(n is CCSprite sprite))
                    return;
                CCSpriteFrame frame = animation.Frames[Math.Min(count - 1, (int)(t * count))];
                if (frame != null)
                    sprite.SpriteFrame = frame;
            };
        }
    }

    // Grid effects draw nothing here; the action only takes its time.
    public class CCWaves : CCFiniteTimeAction
    {
        public CCWaves(float duration, CCGridSize gridSize, int waves, float amplitude, bool horizontal, bool vertical) : base(duration) { }

        protected internal override CCActionState StartAction(CCNode target) => new CCFiniteTimeActionState(this, target);
    }

    #endregion
}

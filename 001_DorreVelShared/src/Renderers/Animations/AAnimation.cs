/*
 * Bundles a list of CocosSharp finite-time actions for one target node into a single composed
 * action, plays it, and reports each stage through the shared Monitor singleton. Start asks
 * listeners first with "onAnimationBeforeStart" and goes on only if that dispatch returns true. It
 * then fires "onAnimationStart", calls Run and fires "onAnimationAfterStart". Run appends a
 * callback to Finish, which counts the run, clears Running and dispatches "onAnimationFinish".
 * After chains animations: this one subscribes to another and starts itself when onAnimationFinish
 * is called with that animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Sprites;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Animations
{
    public abstract class AAnimation : AGameObject, IMonitor, IAnimation
    {
        /// <summary>
        /// Unique per instance, taken from the static counter in each constructor: the first
        /// animation built gets 1, the next 2.
        /// </summary>
        public ulong ID { get; set; }
        protected IAnimation _After;
        public CCNode Target { get; set; }
        protected static ulong _ID = 1;
        /// <summary>
        /// Steps that Run composes. Their order matters only when Sequence is true.
        /// </summary>
        public List<CCFiniteTimeAction> Actions { get; set; }
        /// <summary>
        /// The composed action from the last Run. It is null until Run finds both actions and a
        /// target.
        /// </summary>
        public CCFiniteTimeAction Spawn;
        /// <summary>
        /// Number of completed plays. Finish increments it and HasRan reads it.
        /// </summary>
        public int Ran { get; set; }
        /// <summary>
        /// Used only when Forever is false. A value of 3 wraps the steps in CCRepeat three times,
        /// and 0 plays them once.
        /// </summary>
        public uint Repeat { get; set; }
        public bool Forever { get; set; }
        public bool Sequence { get; set; }
        public bool Running { get; set; }

        /// <summary>
        /// Only this constructor registers with the AnimationManager. Target stays null, so Run
        /// plays nothing until a target is set.
        /// </summary>
        public AAnimation() : base()
        {
            this.Target = null;
            this.Actions = new List<CCFiniteTimeAction>();
            this.Ran = 0;
            this.Repeat = 0;
            this.Forever = false;
            this.Sequence = true;
            ID = AAnimation._ID++;
            AnimationManager.getInstance().Add(this);
        }

        public bool IsRunning()
        {
            return this.Running;
        }

        public bool HasRan()
        {
            if (this.Ran <= 0) return false;
            return true;
        }

        public AAnimation(CCNode target) : base()
        {
            this.Target = target;
            this.Target = target;
            this.Ran = 0;
            this.Actions = new List<CCFiniteTimeAction>();
            this.Repeat = 0;
            this.Forever = false;
            this.Sequence = true;
            ID = AAnimation._ID++;
        }

        /// <summary>
        /// Reuses the node constructor through a cast, then subscribes this animation to the
        /// sprite.
        /// </summary>
        public AAnimation(ASprite target) : this((CCNode)target)
        {
            target.Subscribe(this);
        }

        public virtual void Run()
        {
            // Running is set before the check below. When there are no actions or no target, it
            // becomes true with no Finish callback scheduled.
            this.Spawn = null;
            this.Running = true;
            if (this.Actions.Count > 0 && this.Target != null)
            {
                CCFiniteTimeAction sa = null;
                // A CCSequence plays the steps one after another, while a CCSpawn plays them all
                // at once.
                if (this.Sequence)
                {
                    sa = new CCSequence(this.Actions.ToArray());
                }
                else
                {
                    sa = new CCSpawn(this.Actions.ToArray());
                }

                // Forever takes precedence over Repeat.
                if (this.Forever)
                {
                    this.Spawn = new CCRepeatForever(sa);
                }
                else if (this.Repeat > 0)
                {
                    this.Spawn = new CCRepeat(sa, this.Repeat);
                }
                else
                {
                    this.Spawn = sa;
                }
                // Finish is chained after the whole composed action. A CCRepeatForever never
                // completes, so Finish is not reached in that case.
                CCSequence seq = new CCSequence(this.Spawn, new CCCallFunc(this.Finish));
                this.Target.RunAction(seq);
            }
        }

        public IAnimation After(IAnimation animation)
        {
            this._After = animation;
            _After.Subscribe(this);
            // Returns this rather than the awaited animation, so calls can be chained on the
            // dependent one.
            return this;
        }

        public void onAnimationFinish(IAnimation animation, CCNode target)
        {
            // Finish events from any animation other than the one given to After are ignored.
            if (animation.Equals(this._After)) this.Start();
        }

        public virtual bool Start()
        {
            // A restart is refused only while a target exists and the animation is running. With a
            // null target, Start always goes ahead.
            if (this.Target != null && this.Running)
            {
                return false;
            }
            // A fresh CCNode stands in for a null target, so listeners always receive a node.
            if (Monitor<object>.getInstance().dispatch(this, "onAnimationBeforeStart", this.Target == null ? new CCNode() : this.Target))
            {
                Monitor<object>.getInstance().dispatch(this, "onAnimationStart", this.Target == null ? new CCNode() : this.Target);
                this.Run();
                Monitor<object>.getInstance().dispatch(this, "onAnimationAfterStart", this.Target == null ? new CCNode() : this.Target);
                return true;
            }
            return false;
        }

        public virtual void Finish()
        {
            this.Ran++;
            this.Running = false;
            Monitor<object>.getInstance().dispatch(this, "onAnimationFinish", this.Target == null ? new CCNode() : this.Target);
        }

        IDisposable IMonitor.Subscribe(object observer)
        {
            // The observer is cast to IAnimation, so any other observer type throws
            // InvalidCastException.
            return Monitor<object>.getInstance().Subscribe((IAnimation)observer, this);
        }

        void IMonitor.UnSubscribe(object observer)
        {
            Monitor<object>.getInstance().UnSubscribe((IAnimation)observer, this);
        }

        void IMonitor.Dispatch(string function, object[] parameters)
        {
            Monitor<object>.getInstance().dispatch(this, function, parameters);
        }

        void IMonitor.Dispatch(string function)
        {
            // Unlike the two-argument form, this one goes through the base class's Dispatch with
            // an empty argument array.
            base.Dispatch(function, new object[]{});
        }
    }
}

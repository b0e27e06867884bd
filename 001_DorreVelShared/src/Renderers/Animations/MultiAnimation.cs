/*
 * Coordinates several IAnimation objects in ordered groups. Add stores each animation with an
 * order and group, re-sorts the list with List.Sort so the item type's own comparison sets the
 * order, and subscribes this object to the child so finishes reach onAnimationFinish. Run starts
 * the next batch chosen by _Next. Each child finish increments Ran and either starts another batch
 * or, once Ran equals the item count, calls Finish. Start lets listeners veto through
 * "onAnimationBeforeStart".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Animations;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Animations
{
    public class MultiAnimation : IAnimation, IMonitor
    {
        public List<MultiAnimationItem> Animations { get; set; }
        /// <summary>
        /// Counts child finishes since the last Finish, not plays of this object.
        /// </summary>
        protected int Ran { get; set; }
        /// <summary>
        /// Set to true once any item is added with a group above 1.
        /// </summary>
        protected bool Sequence { get; set; }

        public MultiAnimation()
        {
            this.Sequence = false;
            this.Ran = 0;
            this.Animations = new List<MultiAnimationItem>();
        }

        public bool IsRunning()
        {
            foreach (MultiAnimationItem item in this.Animations)
            {
                // True while at least one child is still running.
                if (item.Animation.IsRunning()) return true;
            }
            return false;
        }

        public bool HasRan()
        {
            foreach (MultiAnimationItem item in this.Animations)
            {
                if (item.Animation.HasRan()) return true;
            }
            return false;
        }

        public void Add(IAnimation animation, int order = 1, int group = 1)
        {
            this.Animations.Add(new MultiAnimationItem(animation, order, group));
            // Sorting after every Add keeps _Next's group scan in list order.
            this.Animations.Sort();
            if (group > 1) this.Sequence = true;
            // Subscribing here is what routes each child's finish back to onAnimationFinish.
            animation.Subscribe(this);
        }

        /// <summary>
        /// Returns the leading run of items that are neither running nor finished and share the
        /// group of the first such item. With groups 1, 1, 2 untouched, it returns both group-1
        /// items, and after they have run it returns the group-2 item.
        /// </summary>
        private List<MultiAnimationItem> _Next()
        {
            int group = -1;
            List<MultiAnimationItem> list = new List<MultiAnimationItem>();
            foreach (MultiAnimationItem item in this.Animations)
            {
                if (!item.Animation.IsRunning() && !item.Animation.HasRan())
                {
                    if (group == -1)
                    {
                        group = item.Group;
                    }
                    else if (item.Group != group)
                    {
                        // Stops at the first eligible item of another group, so only one group
                        // starts per call.
                        break;
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        public void Run()
        {
            
            List<MultiAnimationItem> list = _Next();
            if (list.Count > 0)
            {
                foreach (MultiAnimationItem item in list)
                {
                    // Each child's own Start may be vetoed by its listeners. In that case it stays
                    // unstarted and will be offered again by later calls to _Next.
                    item.Animation.Start();
                }
            }
        }

        public virtual bool Start()
        {
            if (Monitor<object>.getInstance().dispatch(this, "onAnimationBeforeStart"))
            {
                Monitor<object>.getInstance().dispatch(this, "onAnimationStart");
                this.Run();
                Monitor<object>.getInstance().dispatch(this, "onAnimationAfterStart");
                return true;
            }
            return false;
        }

        public void Finish()
        {
            this.Ran = 0;
            // Clearing drops every child. Reusing this object means adding the animations again.
            this.Animations.Clear();
            Monitor<object>.getInstance().dispatch(this, "onAnimationFinish");
        }

        public void onAnimationFinish(IAnimation animation)
        {
            // The overload without a target forwards with a null node.
            onAnimationFinish(animation, null);
        }

        public void onAnimationFinish(IAnimation animation, CCNode target)
        {
            this.Ran++;
            // With three children, the first two finishes call Run and the third calls Finish.
            // Because _Next skips only running or finished items, a finish from one member of a
            // batch while the others still run already makes the next group eligible.
            if (this.Ran == this.Animations.Count)
            {
                this.Finish();
            }
            else
            {
                this.Run();
            }
        }

        public IDisposable Subscribe(object observer)
        {
            // Passes the observer straight to the Monitor, without AAnimation's cast to
            // IAnimation.
            return Monitor<object>.getInstance().Subscribe(observer, this);
        }

        public void UnSubscribe(object observer)
        {
            Monitor<object>.getInstance().UnSubscribe(observer, this);
        }

        public void Dispatch(string function, object[] parameters)
        {
            Monitor<object>.getInstance().dispatch(this, function, parameters);
        }

        public void Dispatch(string function)
        {
            this.Dispatch(function, new object[] { });
        }
    }
}

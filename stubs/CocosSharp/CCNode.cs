// Stand-in of the CocosSharp engine: the scene-graph node, with its actions, schedules and touch listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public class CCNode
    {
        public const int TagInvalid = -1;

        List<CCNode> children = new List<CCNode>();
        internal List<CCActionState> RunningActions = new List<CCActionState>();
        internal List<ScheduledCall> Scheduled = new List<ScheduledCall>();
        internal List<CCEventListener> Listeners = new List<CCEventListener>();
        internal bool IsPaused;
        internal int ArrivalOrder;
        static int arrivals;
        CCPoint anchorPoint;
        float scaleX = 1, scaleY = 1;
        CCGameView gameView;

        public CCNode()
        {
            Visible = true;
            Opacity = 255;
            Color = CCColor3B.White;
            Tag = TagInvalid;
        }

        #region Properties

        public CCNode Parent { get; private set; }
        public int Tag { get; set; }
        public string Name { get; set; }
        public object UserData { get; set; }
        public bool Visible { get; set; }
        internal bool IsRunning { get; private set; }
        public CCColor3B Color { get; set; }
        public byte Opacity { get; set; }
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public virtual float SkewX { get; set; }
        public virtual float SkewY { get; set; }
        public virtual CCSize ContentSize { get; set; }

        public int ZOrder
        {
            get => zOrder;
            set { zOrder = value; ArrivalOrder = ++arrivals; }
        }
        int zOrder;

        public List<CCNode> Children => children;
        public int ChildrenCount => children.Count;

        public CCPoint Position { get; set; }
        public float PositionX { get => Position.X; set => Position = new CCPoint(value, Position.Y); }
        public float PositionY { get => Position.Y; set => Position = new CCPoint(Position.X, value); }

        public virtual CCPoint AnchorPoint
        {
            get => anchorPoint;
            set => anchorPoint = value;
        }
        public CCPoint AnchorPointInPoints => new CCPoint(ContentSize.Width * AnchorPoint.X, ContentSize.Height * AnchorPoint.Y);

        public virtual float Scale
        {
            get => scaleX;
            set { scaleX = value; scaleY = value; }
        }
        public virtual float ScaleX { get => scaleX; set => scaleX = value; }
        public virtual float ScaleY { get => scaleY; set => scaleY = value; }
        public CCSize ScaledContentSize => new CCSize(ContentSize.Width * ScaleX, ContentSize.Height * ScaleY);

        public CCScene Scene => Nearest<CCScene>();

        // The nearest layer at or above this node.
        public CCLayer Layer => Nearest<CCLayer>();

        T Nearest<T>() where T : CCNode
        {
            CCNode n = this;
            while (n != null && !(n is T))
                n = n.Parent;
            return n as T;
        }

        public CCGameView GameView
        {
            get => gameView ?? Parent?.GameView;
            set => gameView = value;
        }

        #endregion

        #region Geometry

        /// <summary>
        /// This stub builds the transform from position, anchor, scale and RotationX only, so
        /// SkewX, SkewY and RotationY never move or bend a node here, unlike the CocosSharp node
        /// transform, which takes them in.
        /// </summary>
        internal CCAffine NodeToParentTransform
        {
            get
            {
                double r = -RotationX * Math.PI / 180;
                float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
                var t = new CCAffine { A = cos * ScaleX, B = sin * ScaleX, C = -sin * ScaleY, D = cos * ScaleY };
                CCPoint anchor = AnchorPointInPoints;
                t.Tx = Position.X - (t.A * anchor.X + t.C * anchor.Y);
                t.Ty = Position.Y - (t.B * anchor.X + t.D * anchor.Y);
                return t;
            }
        }

        internal CCAffine NodeToWorldTransform
        {
            get
            {
                CCAffine t = NodeToParentTransform;
                for (CCNode p = Parent; p != null; p = p.Parent)
                    t = p.NodeToParentTransform.Concat(t);
                return t;
            }
        }

        public CCRect BoundingBox => NodeToParentTransform.Apply(new CCRect(0, 0, ContentSize.Width, ContentSize.Height));
        public CCRect BoundingBoxTransformedToWorld => NodeToWorldTransform.Apply(new CCRect(0, 0, ContentSize.Width, ContentSize.Height));
        public CCPoint PositionWorldspace => Parent == null ? Position : Parent.NodeToWorldTransform.Apply(Position);

        #endregion

        #region Children

        public void AddChild(CCNode child, int z = 0, int tag = TagInvalid)
        {
            child.Parent = this;
            child.ZOrder = z;
            if (tag != TagInvalid)
                child.Tag = tag;
            children.Add(child);
            if (Scene != null)
                child.Visit(n => n.AddedToScene());
            if (IsRunning)
            {
                child.OnEnter();
                child.OnEnterTransitionDidFinish();
            }
        }

        public virtual void RemoveChild(CCNode child, bool cleanup = true)
        {
            if (!children.Contains(child))
                return;
            if (child.IsRunning)
            {
                child.OnExitTransitionDidStart();
                child.OnExit();
            }
            if (cleanup)
                child.Visit(n => n.Cleanup());
            children.Remove(child);
            child.Parent = null;
        }

        public void RemoveFromParent(bool cleanup = true)
        {
            Parent?.RemoveChild(this, cleanup);
        }

        public void RemoveAllChildren(bool cleanup = true)
        {
            foreach (CCNode child in children.ToList())
                RemoveChild(child, cleanup);
        }

        internal void Cleanup()
        {
            StopAllActions();
            Scheduled.Clear();
        }

        // Runs f on this node and every descendant, parents first.
        internal void Visit(Action<CCNode> f)
        {
            f(this);
            foreach (CCNode child in children.ToList())
                child.Visit(f);
        }

        // Children in draw order: lower z-order first, then the order they were added or re-ordered.
        internal IEnumerable<CCNode> ChildrenInDrawOrder => children.OrderBy(c => c.ZOrder).ThenBy(c => c.ArrivalOrder);

        #endregion

        #region Lifecycle

        protected virtual void AddedToScene()
        {
        }

        internal void AddedToSceneByDirector() => AddedToScene();

        public virtual void OnEnter()
        {
            IsRunning = true;
            foreach (CCNode child in children.ToList())
                child.OnEnter();
        }

        public virtual void OnEnterTransitionDidFinish()
        {
            foreach (CCNode child in children.ToList())
                child.OnEnterTransitionDidFinish();
        }

        public virtual void OnExitTransitionDidStart()
        {
            foreach (CCNode child in children.ToList())
                child.OnExitTransitionDidStart();
        }

        public virtual void OnExit()
        {
            IsRunning = false;
            foreach (CCNode child in children.ToList())
                child.OnExit();
        }

        #endregion

        #region Actions and schedules

        public CCActionState RunAction(CCAction action)
        {
            CCActionState state = action.StartAction(this);
            RunningActions.Add(state);
            return state;
        }

        /// <summary>
        /// The paused argument is ignored in this stub, so the action always starts running at
        /// once, unlike CocosSharp, where an action added as paused waits until the node is
        /// resumed.
        /// </summary>
        public void AddAction(CCAction action, bool paused = false)
        {
            RunAction(action);
        }

        public void StopAction(CCActionState state)
        {
            if (state != null && RunningActions.Remove(state))
                state.Stopped = true;
        }

        public void StopAllActions()
        {
            foreach (CCActionState state in RunningActions)
                state.Stopped = true;
            RunningActions.Clear();
        }

        public void ScheduleOnce(Action<float> selector, float delay)
        {
            Scheduled.Add(new ScheduledCall { Callback = selector, Remaining = delay });
        }

        public void Pause() => IsPaused = true;

        public void Resume() => IsPaused = false;

        // Advances this node's actions and schedules by dt seconds (called by CCGameView.Step).
        internal void Tick(float dt)
        {
            if (IsPaused)
                return;
            foreach (CCActionState state in RunningActions.ToList())
            {
                if (state.Stopped)
                    continue;
                state.Step(dt);
                if (state.IsDone)
                    StopAction(state);
            }
            foreach (ScheduledCall entry in Scheduled.ToList())
            {
                entry.Remaining -= dt;
                if (entry.Remaining <= 0 && Scheduled.Remove(entry))
                    entry.Callback(dt);
            }
        }

        #endregion

        #region Touch listeners

        public void AddEventListener(CCEventListener listener, CCNode node = null)
        {
            (node ?? this).Listeners.Add(listener);
        }

        public void PauseListeners(bool recursive = false) => SetListenersPaused(true, recursive);

        public void ResumeListeners(bool recursive = false) => SetListenersPaused(false, recursive);

        void SetListenersPaused(bool paused, bool recursive)
        {
            foreach (CCEventListener listener in Listeners)
                listener.IsPaused = paused;
            if (recursive)
                foreach (CCNode child in children)
                    child.SetListenersPaused(paused, true);
        }

        public void RemoveAllListeners()
        {
            foreach (CCEventListener listener in Listeners)
                listener.IsRemoved = true;
            Listeners.Clear();
        }

        #endregion
    }

    internal class ScheduledCall
    {
        public Action<float> Callback;
        public float Remaining;
    }
}

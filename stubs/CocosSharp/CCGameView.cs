// Stand-in of the CocosSharp engine: scenes, layers, the director and the game view. Time moves only when the host
// calls CCGameView.Step, and touches come only from the host's TouchBegan/TouchMoved/TouchEnded/TouchCancelled calls.
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public class CCScene : CCNode
    {
        public CCScene(CCGameView gameView)
        {
            GameView = gameView;
            ContentSize = new CCSize(gameView.DesignResolution.Width, gameView.DesignResolution.Height);
        }

        public CCDirector Director => GameView.Director;

        public void AddLayer(CCLayer layer, int zOrder = 0, int tag = TagInvalid)
        {
            AddChild(layer, zOrder, tag);
        }
    }

    public class CCLayer : CCNode
    {
    }

    public class CCLayerColor : CCLayer
    {
        public CCLayerColor(CCColor4B color)
        {
            Color = new CCColor3B(color.R, color.G, color.B);
            Opacity = color.A;
        }
    }

    public class CCContentManager
    {
        public List<string> SearchPaths { get; set; } = new List<string>();
    }

    public class CCDirector
    {
        readonly CCGameView view;

        internal CCDirector(CCGameView view)
        {
            this.view = view;
        }

        public CCScene RunningScene { get; private set; }

        public void RunWithScene(CCScene scene) => ReplaceScene(scene);

        // The scene changes at once: the old one exits and is cleaned up, then the new one enters.
        public void ReplaceScene(CCScene scene)
        {
            CCScene old = RunningScene;
            if (old != null)
            {
                old.OnExitTransitionDidStart();
                old.OnExit();
                old.Visit(n => n.Cleanup());
            }
            view.EndTouch();
            RunningScene = scene;
            scene.GameView = scene.GameView ?? view;
            scene.AddedToSceneByDirector();
            scene.OnEnter();
            scene.OnEnterTransitionDidFinish();
        }
    }

    public class CCGameView
    {
        readonly CCEventTouch touchEvent = new CCEventTouch();
        CCTouch touch;
        List<CCEventListenerTouchOneByOne> claimed = new List<CCEventListenerTouchOneByOne>();

        public CCGameView()
        {
            Director = new CCDirector(this);
        }

        public CCDirector Director { get; }
        public CCSizeI DesignResolution { get; set; }
        public CCContentManager ContentManager { get; } = new CCContentManager();

        public void RunWithScene(CCScene scene) => Director.RunWithScene(scene);

        #region Host API

        // Advances the running scene by dt seconds: runs what is due of ScheduleOnce and moves every running action.
        public void Step(float dt)
        {
            CCScene scene = Director.RunningScene;
            if (scene == null)
                return;
            var nodes = new List<CCNode>();
            scene.Visit(nodes.Add);
            foreach (CCNode node in nodes)
            {
                if (node.Scene == Director.RunningScene)
                    node.Tick(dt);
            }
        }

        // A finger goes down at a point in scene (design-resolution) coordinates. Every touch listener of the running
        // scene's nodes is asked, top-most node first; each that claims it (OnTouchBegan true) gets the moves and the end.
        public void TouchBegan(CCPoint location)
        {
            EndTouch();
            CCScene scene = Director.RunningScene;
            if (scene == null)
                return;
            touch = new CCTouch(location);
            var nodes = new List<CCNode>();
            AddInDrawOrder(scene, nodes);
            nodes.Reverse();
            foreach (CCNode node in nodes)
            {
                foreach (var listener in node.Listeners.OfType<CCEventListenerTouchOneByOne>().ToList())
                {
                    if (listener.IsActive && listener.OnTouchBegan != null && listener.OnTouchBegan(touch, touchEvent))
                        claimed.Add(listener);
                }
            }
        }

        public void TouchMoved(CCPoint location)
        {
            if (touch == null)
                return;
            touch.Location = location;
            foreach (var listener in claimed.ToList())
            {
                if (listener.IsActive)
                    listener.OnTouchMoved?.Invoke(touch, touchEvent);
            }
        }

        public void TouchEnded(CCPoint location) => Finish(location, listener => listener.OnTouchEnded);

        // The system takes the finger's touch away (Android's ACTION_CANCEL) where it last was.
        public void TouchCancelled() => Finish(touch?.Location ?? default(CCPoint), listener => listener.OnTouchCancelled);

        void Finish(CCPoint location, System.Func<CCEventListenerTouchOneByOne, System.Action<CCTouch, CCEvent>> handler)
        {
            if (touch == null)
                return;
            touch.Location = location;
            CCTouch ended = touch;
            List<CCEventListenerTouchOneByOne> listeners = claimed;
            EndTouch();
            foreach (var listener in listeners)
            {
                if (listener.IsActive)
                    handler(listener)?.Invoke(ended, touchEvent);
            }
        }

        #endregion

        internal void EndTouch()
        {
            touch = null;
            claimed = new List<CCEventListenerTouchOneByOne>();
        }

        // Draw order: children below zero, the node, then the other children (each by z-order, then arrival).
        static void AddInDrawOrder(CCNode node, List<CCNode> list)
        {
            List<CCNode> children = node.ChildrenInDrawOrder.ToList();
            foreach (CCNode child in children.Where(c => c.ZOrder < 0))
                AddInDrawOrder(child, list);
            list.Add(node);
            foreach (CCNode child in children.Where(c => c.ZOrder >= 0))
                AddInDrawOrder(child, list);
        }
    }
}

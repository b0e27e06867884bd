using System;
using CocosSharp;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Sprites
{
    /// <summary>
    /// Sprite that reports touches to its own events and to the Monitor, and subscribes to the
    /// current theme so it can be re-skinned. IDs give each instance an identity used for equality
    /// and ordering.
    /// </summary>
    public class ASprite : CCSprite , SOLRANEX.Games.Monitor.IMonitor, IComparable
    /*
     Classe qui hérite de CCSprite
     Sprite de la libraire Cocos comportant quelques ajouts
     */
    {
        public ulong ID { get; set; }               //Déclaration du numéro de sprite

        #region Attributes

        public event ASpriteEventHandler TouchBegin;
        public event ASpriteMoveEventHandler TouchMove;
        public event ASpriteEventHandler TouchEnd;
        public event ASpriteEventHandler TouchCancel;



        protected bool isPressingThis;
        protected bool isEnabled = true;
        protected CCEventListenerTouchOneByOne touchListener;
        protected bool isHeldDown;

        /// <summary>
        /// Shared counter that is never reset, so every sprite created in the process gets a
        /// distinct ID starting at 1.
        /// </summary>
        protected static ulong _ID = 1;

        #endregion



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ASprite"/> class.
        /// </summary>
        public ASprite(string fileName, bool texture = false)
        {
            _init();
            // The flag chooses between a sprite-frame cache lookup and loading the name as a
            // texture file.
            if (!texture)
            {
                SetSpriteFrame(fileName);
            }
            else
            {
                SetImage(fileName);
            }

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ASprite"/> class.
        /// </summary>
        public ASprite() : base()
        {
            _init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ASprite"/> class.
        /// </summary>
        public ASprite(CCSpriteFrame cCSpriteFrame) : base(cCSpriteFrame)
        {
            _init();
        }

        /// <summary>
        /// Initialize the Sprite attributes.
        /// </summary>
        protected void _init()
        {
            // Centre anchor, so the position is the sprite's centre and HitTest and CenterPoint
            // agree.
            this.AnchorPoint = new CCPoint(0.5f, 0.5f);

            touchListener = new CCEventListenerTouchOneByOne
            {
                OnTouchBegan = OnTouchBegan,
                OnTouchMoved = OnTouchMoved,
                OnTouchEnded = OnTouchEnded,
                OnTouchCancelled = OnTouchCancelled
            };

            isEnabled = true;
            isPressingThis = false;
            isHeldDown = false;

            // The listener is bound to this node, so touches are delivered only while the sprite
            // is in the scene.
            AddEventListener(touchListener, this);

            ID = _ID++;

            // The theme subscription is made only if a theme exists at creation; later theme
            // changes do not reach this sprite.
            if (ThemeManager.getInstance().getTheme() != null)
                Monitor<Object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), this);
        }

        ~ASprite()
        {
            SOLRANEX.Games.Monitor.Monitor<Object>.getInstance().UnSubscribe(ThemeManager.getInstance().getTheme(), this);
        }

        #endregion



        public override float Scale
        {
            set
            {
                base.Scale = value;
            }
        }

        public override float ScaleX
        {
            get { return base.ScaleX; }
            set { base.ScaleX = value; }
        }

        public override float SkewX
        {
            get { return base.SkewX; }
            set { base.SkewX = value; }
        }

        public override float ScaleY
        {
            get { return base.ScaleY; }
            set { base.ScaleY = value; }
        }

        public override float SkewY
        {
            get { return base.SkewY; }
            set { base.SkewY = value; }
        }

        public override CCPoint AnchorPoint { set { base.AnchorPoint = value; } }



        ///<summary>
        /// Sets the sprite's image to the specified file name
        ///</summary>
        public ASprite SetImage(string image)
        {
            // Update image properties if changed
            Texture = CCTextureCache.SharedTextureCache.AddImage(image);
            // If the plain name gives no texture, it is mapped through the theme and loaded a
            // second time.
            if (!Texture.IsTextureDefined && ThemeManager.getInstance().getTheme() != null)
            {
                string path = ThemeManager.getInstance().getTheme().Map(image);
                Texture = CCTextureCache.SharedTextureCache.AddImage(path);
                if (Texture.IsTextureDefined)
                {

                }
            }
            return this;
        }

        ///<summary>
        /// Gets the center point of the ASprite's sprite node.
        /// The center point can is scaled if "scaled" is set to true.
        /// Otherwise, the center point is not scaled.
        ///</summary>
        public CCPoint CenterPoint(bool scaled = false)
        {
            if (scaled)
            {
                // Half the scaled size, for example 200 x 100 content at scale 0.5 gives (50, 25).
                return new CCPoint(ContentSize.Width * ScaleX / 2, ContentSize.Height * ScaleY / 2);
            }
            else
            {
                return new CCPoint(ContentSize.Width / 2, ContentSize.Height / 2);
            }
        }

        /// <summary>
        /// Raises the touches began event.
        /// </summary>
        ///<summary>
        /// Virtual function called once when the ASprite has detected a touch beginning.
        /// </summary>
        protected bool OnTouchBegan(CCTouch touch, CCEvent touchEvent)
        {
            if (!isEnabled)
            {
                return false;
            }
            // The outcome is true whether or not the point hits, so this sprite claims the touch
            // sequence either way; only a hit sets isPressingThis.
            if (HitTest(touch.Location))
            {
                isPressingThis = true;
                isHeldDown = true;
                if (TouchBegin != null)
                {
                    TouchBegin(this);
                }
                if (Monitor<object>.getInstance().dispatch(this, "onBeforeSpriteTouchBegin", touch, touchEvent))
                {
                    Monitor<object>.getInstance().dispatch(this, "onSpriteTouchBegin", touch, touchEvent);
                    Monitor<object>.getInstance().dispatch(this, "onAfterSpriteTouchBegin", touch, touchEvent);
                }
                HandleTouchBegan();
            }
            return (true);
        }

        /// <summary>
        /// Raises the touches moved event.
        /// </summary>
        ///<summary>
        /// Virtual function called once when the ASprite has detected a touch move event.
        /// </summary>
        protected void OnTouchMoved(CCTouch touch, CCEvent touchEvent)
        {
            // Move, end and cancel are handled only for a touch that began on this sprite.
            if (isPressingThis)
            {
                if (TouchMove != null)
                {
                    TouchMove(this, touch);
                }
                if (Monitor<object>.getInstance().dispatch(this, "onBeforeSpriteTouchMoved", touch, touchEvent))
                {
                    Monitor<object>.getInstance().dispatch(this, "onSpriteTouchMoved", touch, touchEvent);
                    Monitor<object>.getInstance().dispatch(this, "onAfterSpriteTouchMoved", touch, touchEvent);
                }
                HandleTouchMoved(touch);
            }
        }

        /// <summary>
        /// Raises the touches ended event.
        /// </summary>
        ///<summary>
        /// Virtual function called once when the ASprite has detected a touch end.
        ///</summary>
        protected void OnTouchEnded(CCTouch touch, CCEvent touchEvent)
        {
            if (isPressingThis)
            {
                // The subclass runs before the flags are cleared, so ButtonSprite still sees
                // isHeldDown as set when it decides whether a click happened.
                HandleTouchEnded();
                isPressingThis = false;
                isHeldDown = false;
                if (TouchEnd != null)
                {
                    TouchEnd(this);
                }
                if (Monitor<object>.getInstance().dispatch(this, "onBeforeSpriteTouchEnded", touch, touchEvent))
                {
                    Monitor<object>.getInstance().dispatch(this, "onSpriteTouchEnded", touch, touchEvent);
                    Monitor<object>.getInstance().dispatch(this, "onAfterSpriteTouchEnded", touch, touchEvent);
                }

            }
        }
        protected void OnTouchCancelled(CCTouch touch, CCEvent touchEvent)
        {
            if (isPressingThis)
            {
                HandleTouchCancelled();
                if (TouchCancel != null)
                {
                    TouchCancel(this);
                }
                isPressingThis = false;
                isHeldDown = false;
                Monitor<object>.getInstance().dispatch(this, "onSpriteTouchCancelled", touch, touchEvent);
            }
        }

        /// <summary>
        /// Determines whether the provided point (in world coordinates) hits the sprite's visible bounding box.
        /// </summary>
        ///<summary>
        /// Returns true if the provided point (in world coordinates) hits the sprite's visible bounding box.
        ///</summary>
        public bool HitTest(CCPoint point)
        {
            // Hidden sprites never report a hit, even when the point is inside their bounds.
            if (!Visible)
                return (false);
            return BoundingBoxTransformedToWorld.ContainsPoint(point);
        }

        /// <summary>
        /// Sets the button to enabled or disabled.
        /// If disabled, the button cannot be interacted with using touch events.
        /// </summary>
        public ASprite SetEnabled(bool isEnabled)
        {
            this.isEnabled = isEnabled;
            // The listener is also switched, unlike DisableButton, which only changes the flag.
            touchListener.IsEnabled = isEnabled;
            return this;
        }

        ///<summary>
        /// Sets the sprite frame.
        ///</summary>
        public ASprite SetSpriteFrame(string frameName)
        {

            // A direct frame name takes precedence; the theme-mapped name is tried only when the
            // direct lookup fails, and if both fail the current frame is kept.
            if (CCSpriteFrameCache.SharedSpriteFrameCache[frameName] != null)
            {
                SpriteFrame = CCSpriteFrameCache.SharedSpriteFrameCache[frameName];
            }
            else
            {
                if (ThemeManager.getInstance().getTheme() != null)
                {
                    string path = ThemeManager.getInstance().getTheme().Map(frameName);
                    if (CCSpriteFrameCache.SharedSpriteFrameCache[path] != null)
                    {
                        SpriteFrame = CCSpriteFrameCache.SharedSpriteFrameCache[path];
                    }
                }
            }
            return this;
        }

        ///<summary>
        /// Sets the width to given parameters
        ///</summary>
        public virtual ASprite SetWidth(float width)
        {
            // Sets a uniform scale, so the height scales by the same factor, for example 575 wide
            // from 230 content gives 2.5.
            Scale = width / ContentSize.Width;
            return this;
        }

        ///<summary>
        /// Sets the height to given parameters
        ///</summary>
        public virtual ASprite SetHeight(float height)
        {
            Scale = height / ContentSize.Height;
            return this;
        }

        ///<summary>
        /// Copies the sprite properties (rotation, scale, etc) to the target sprite
        ///</summary>
        public ASprite CopySpriteProperties(ASprite source)
        {
            SpriteFrame = source.SpriteFrame;
            Position = source.Position;
            this.ScaleX = source.ScaleX;
            this.ScaleY = source.ScaleY;
            RotationX = source.RotationX;
            RotationY = source.RotationY;
            Opacity = source.Opacity;
            return this;
        }

        /// <summary>
        /// Virtual function called when the ASprite has detected a touch began event. To be overridden by inherited classes.
        /// </summary>
        protected virtual void HandleTouchBegan()
        {

        }

        /// <summary>
        /// Virtual function called when the ASprite has detected a touch moved event. To be overridden by inherited classes.
        /// </summary>
        protected virtual void HandleTouchMoved(CCTouch touch)
        {

        }

        /// <summary>
        /// Virtual function called when the ASprite has detected a touch ended event. To be overridden by inherited classes.
        /// </summary>
        protected virtual void HandleTouchEnded()
        {

        }

        /// <summary>
        /// Virtual function called when the ASprite has detected a touch cancelled event. To be overridden by inherited classes.
        /// </summary>
        protected virtual void HandleTouchCancelled()
        {

        }

        /// <summary>
        /// Virtual function called when the ASprite detects that the touch has move off the it.
        /// </summary>
        protected virtual void HandleTouchDraggedOff()
        {

        }

        /// <summary>
        /// Virtual function called when the ASprite detects that the touch has move on the it after being off.
        /// </summary>
        protected virtual void HandleTouchDraggedOn()
        {

        }
        public IDisposable Subscribe(Object observer)
        {
            return SOLRANEX.Games.Monitor.Monitor<Object>.getInstance().Subscribe(observer, this);
        }

        public void UnSubscribe(Object observer)
        {
            SOLRANEX.Games.Monitor.Monitor<Object>.getInstance().UnSubscribe(observer, this);
        }

        public void Dispatch(string function, Object[] parameters)
        {

            SOLRANEX.Games.Monitor.Monitor<Object>.getInstance().dispatch(this, function, parameters);
        }

        public void Dispatch(string function)
        {
            this.Dispatch(function, new Object[] { });
        }

        public int CompareTo(object other)
        {
            if (other is ASprite)
            {
                return ID.CompareTo(((ASprite)other).ID);
            }
            else
            {
                // Non-sprites always sort as smaller than this sprite.
                return -1;
            }
        }

        public override bool Equals(Object other)
        {
            if (other is ASprite)
            {
                // Equality follows the ID only, with no matching GetHashCode override in this
                // class.
                if (ID.Equals(((ASprite)other).ID))
                {
                    return true;
                } else
                {
                    return false;
                }           
            }
            else
            {
                return false;
            }
        }
    }
}

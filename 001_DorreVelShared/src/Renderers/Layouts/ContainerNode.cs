using CocosSharp;
using System;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Layouts
{
    /// <summary>
    /// Node that grows to fit its children and can place them relative to its anchor; subscribes to
    /// theme events for as long as it lives.
    /// </summary>
    public class ContainerNode : CCNode {
        public bool VerticalInverse { get; set; }

        /// <summary>
        /// Determines if the container should reposition any 
        /// nodes that are added via AddChild
        /// </summary>
        /// <value><c>true</c> if auto position; otherwise, <c>false</c>.</value>
        public bool AutoPosition {
            get { return _AutoPosition; }
            set {
                _AutoPosition = value;
                if (value)
                    AutoPos();
            }
        }

        private bool FixedX { get; set; }
        private bool FixedY { get; set; }
        protected bool _AutoPosition = true;

        /// <summary>
        /// Shared debug colours, picked randomly once per process for all containers.
        /// </summary>
        private static Random Random = new Random();
        private static CCColor4B _Fill = 
			new CCColor4B((byte)Random.Next(0, 255), 
			(byte)Random.Next(0, 255), (byte)Random.Next(0,255));

		private static CCColor4B _Border = 
			new CCColor4B((byte)Random.Next(0, 255),
			(byte)Random.Next(0, 255), (byte)Random.Next(0,255));

		private CCRect _Shape;
		private CCDrawNode _DrawNodeOrigin;
		private CCDrawNode _DrawNodeBoundingBox;

		public bool DrawBoundingBox = false;
		public bool DrawOrigin = false;

        public ContainerNode() {
            FixedX = FixedY = false;
            AnchorPoint = new CCPoint(.5f, .5f);
            VerticalInverse = true;
            Monitor<object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), this);
        }

        /// <summary>
		/// Constructs a container with a known width and height
		/// </summary>
		/// <param name="width">Width of the container</param>
		/// <param name="height">Height of the container</param>
		public ContainerNode (float width, float height) {
			VerticalInverse = true;
            FixedX = FixedY = true;
            AnchorPoint = new CCPoint(.5f, .5f);
			if (width <= 0)
				FixedX = true;
			if (height <= 0)
				FixedY = true;
			ContentSize = new CCSize(width, height);
            Monitor<object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), this);
        }

        public ContainerNode (CCNode node) {
            FixedX = FixedY = false;
            AnchorPoint = new CCPoint(.5f, .5f);
            AddChild(node);
            VerticalInverse = true;
            Monitor<object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), this);
        }

        /// <summary>
        /// Unsubscribes from theme events when the garbage collector finalises the container.
        /// </summary>
        ~ContainerNode()
        {
            Monitor<object>.getInstance().UnSubscribe(ThemeManager.getInstance().getTheme(), this);
        }

        protected override void AddedToScene()
        {
            if (DrawBoundingBox)
            {
                _DrawBoundingBox();
            }
            if (DrawOrigin)
            {
                _DrawOrigin();
            }
        }

        /// <summary>
        /// The scale of the object
        /// </summary>
        /// <value>Determines the object's scale.</value>
        public override float Scale { 
            set {
                base.Scale = value;
                Resize();
            }
        }

        /// <summary>
        /// The point of anchor for the object. Children are placed around the anchor.
        /// </summary>
        /// <value>The CCPoint specifying the new anchor point.</value>
        /// <remarks>
        /// Makes a call to the AutoPos function. This function will reposition all children
        /// with respect to the new anchor point.
        /// </remarks>
        public override CCPoint AnchorPoint {
			set {
				base.AnchorPoint = value;
				AutoPos();
			}
		}

        public override float ScaleX {
            get {
                return base.ScaleX;
            }
            set {
                base.ScaleX = value;
                Resize();
            }
        }

        public override float SkewX {
            get {
                return base.SkewX;
            }
            set {
                base.SkewX = value;
                Resize();
            }
        }

        public override float ScaleY {
            get {
                return base.ScaleY;
            }
            set {
                base.ScaleY = value;
                Resize();
            }
        }

        public override float SkewY {
            get {
                return base.SkewY;
            }
            set {
                base.SkewY = value;
                Resize();
            }
        }

        /// <summary>
        /// Add a CCNode to the ContainerNode with ZOrder of 0
        /// </summary>
        /// <param name="node">The node to add</param>
        public virtual void AddChild (CCNode node) {
			base.AddChild(node, 0);
			Resize();
			if (_AutoPosition)
				AutoPos(node);
            if(node is Sprites.ASprite)
            {
                (node as ASprite).Subscribe(this);
            }
        }

        /// <summary>
        /// Scales the node down until it fits inside the container
        /// </summary>
        /// <param name="node">Node to scale</param>
        /// <param name="aspect">If true, the node keeps its aspect ratio; if false only the overflowing axis is scaled</param>
        public virtual void AutoScale (CCNode node, bool aspect = true) {
			while (node.ContentSize.Width * node.ScaleX > ContentSize.Width * ScaleX) {
                if(aspect)
                {
                    node.ScaleX -= .025f;
                    node.ScaleY -= .025f;
                }
                else
				    node.ScaleX -= .025f;
            }
			while (node.ContentSize.Height * node.ScaleY > ContentSize.Height * ScaleY) {
                if (aspect)
                {
                    node.ScaleX -= .025f;
                    node.ScaleY -= .025f;
                }
                else
				    node.ScaleY -= .025f;
            }
		}

        /// <summary>
		/// Automatically adjust the size of the collection to fit all of 
		/// its children. Intended for internal use, but could be useful externally
		/// </summary>
		public virtual void Resize () {
            if (!Monitor<object>.getInstance().dispatch(this, "onBeforeContainerResize"))
                return;
			// Each axis takes the largest scaled child, e.g. children 100x20 and 50x60 make at
			// least 100x60.
			foreach (CCNode child in Children) {
				if (ContentSize.Width < (child.ContentSize.Width * child.ScaleX))
					ContentSize = new CCSize(child.ContentSize.Width * child.ScaleX, ContentSize.Height);
				if (ContentSize.Height < (child.ContentSize.Height * child.ScaleY))
					ContentSize = new CCSize(ContentSize.Width, child.ContentSize.Height * child.ScaleY);
			}
            Monitor<Object>.getInstance().dispatch(this, "onAfterContainerResize");
		}

		/// <summary>
		/// The draw node is added through the base method so it does not resize or reposition the
		/// container.
		/// </summary>
		public void _DrawBoundingBox () {
			_Shape = new CCRect(0, 0, ContentSize.Width, ContentSize.Height);
			if (_DrawNodeBoundingBox != null) {
				_DrawNodeBoundingBox.RemoveFromParent();
			}
			_DrawNodeBoundingBox = new CCDrawNode();
			base.AddChild(_DrawNodeBoundingBox, 0);
			_DrawNodeBoundingBox.DrawRect(_Shape, _Fill, 1,_Border);
		}

		public void _DrawOrigin () {
			if (_DrawNodeOrigin != null) {
				_DrawNodeOrigin.RemoveFromParent();
			}
			_DrawNodeOrigin = new CCDrawNode();
			base.AddChild(_DrawNodeOrigin, 0);
			_DrawNodeOrigin.DrawSolidCircle(AnchorPointInPoints, 20, new CCColor4B(255, 255, 255));
		}

        /// <summary>
        /// Repositions all children of the container with respect to the container's anchorpoint
        /// </summary>
        public void AutoPos () {
            if (ChildrenCount > 0)
                foreach (CCNode child in Children) {
                    AutoPos(child);
                }
        }

        /// <summary>
        /// Repositions the provided CCNode with respect to the container's anchorpoint
        /// </summary>
        /// <param name="node">Node to position within container</param>
        protected virtual void AutoPos (CCNode node) {
			node.PositionX = node.PositionY = 0;
			node.PositionX += ((float)node.ContentSize.Width * node.ScaleX) * node.AnchorPoint.X;
			node.PositionY += ((float)node.ContentSize.Height * node.ScaleY) * node.AnchorPoint.Y;
        }
    }


}

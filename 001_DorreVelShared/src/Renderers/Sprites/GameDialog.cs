/*
 * Builds a dialog node from two centred vertical layouts, plus an optional close button: one
 * layout holds the content callers push, the other the three-piece background. AddBackground must
 * run after content is pushed, because it stretches the middle piece to the content height and
 * sets the dialog size. Closing goes through the Monitor's before/on/after dispatch, and the
 * dialog is removed only when the before step returns true.
 */
using System;
using CocosSharp;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Renderers.Layouts;

namespace DorreVel.Shared.Renderers.Sprites
{
	public class GameDialog : CCNode
	{
        public CCLayer Layer { get; set; }
        protected VerticalLayout _elements;
        protected VerticalLayout _backgroundElements;
        protected bool _showCloseButton;
        public ButtonSprite CloseButton;

        /// <summary>
        /// No close button here, so CloseButton stays null and the close-button steps in
        /// InitializeLayouts and AddBackground are skipped.
        /// </summary>
        public GameDialog() : base()
        {
            _showCloseButton = false;
            InitDialog();
        }

        public GameDialog(bool showCloseButton) : base()
        {
            _showCloseButton = showCloseButton;
            // The close button must be created before InitDialog, whose InitializeLayouts adds it
            // as a child.
            if (_showCloseButton) CreateCloseButton();
            InitDialog();
        }

        protected void InitDialog()
        {
            _elements = new VerticalLayout();
            _backgroundElements = new VerticalLayout();
            _elements.HorizontalAlignment = FlowLayoutAlignment.Center;
            _backgroundElements.HorizontalAlignment = FlowLayoutAlignment.Center;
            InitializeLayouts();
        }

        protected void CreateCloseButton()
        {
            CloseButton = new ButtonSprite(ThemeManager.Map("dialog/close_button"));
            CloseButton.SetWidth(96);
            // Runs after SetWidth, which records the button's default scale, so the default
            // pressed action shrinks from that scale and the release action returns to it.
            CloseButton.SetDefaultActions();
            CloseButton.Subscribe(this);
            CloseButton.ZOrder = 2;
        }

        protected void InitializeLayouts()
        {
            AddChild(_backgroundElements, 0);
            AddChild(_elements, 0);
            if (_showCloseButton) AddChild(CloseButton, 0);
        }

        public virtual void AddBackground(){
            _elements.Padding(10, 0, 10, 0);
            ASprite top = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/top")]);
            ASprite middle = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/middle")]);
            ASprite bottom = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/bottom")]);
            top.SetWidth(575);
            middle.SetWidth(575);
            // Stretches the middle piece to the content height: a content height of 300 at scale 1
            // with a 100-high middle frame gives ScaleY 3.
            middle.ScaleY = _elements.ContentSize.Height*_elements.ScaleY / middle.ContentSize.Height;
            bottom.SetWidth(575);
            _elements.Resize();
            _backgroundElements.Push(top);
            _backgroundElements.Push(middle);
            _backgroundElements.Push(bottom);
            // The width of 575 matches the SetWidth calls; the height is the sum of the three
            // scaled heights, for example 80 + 300 + 80 = 460.
            ContentSize = new CCSize(575, top.ScaledContentSize.Height+middle.ScaledContentSize.Height+bottom.ScaledContentSize.Height);

            if (_showCloseButton)
            {
                CloseButton.PositionY = top.PositionWorldspace.Y - CloseButton.ScaledContentSize.Height*0.7f;
                // After SetWidth, the top piece's scaled width is 575, so the button shifts right
                // by about 151.3.
                CloseButton.PositionX += top.ScaledContentSize.Width /3.8f;
                CloseButton.ZOrder = 15;
                CloseButton.Visible = true;
            }
        }

        public void SetBackgroundVisibility(bool isVisible){
            // Toggles each background piece, not the background layout node itself.
            foreach(CCNode node in _backgroundElements.Children){
                node.Visible = isVisible;
            }
        }

        public void Push(CCNode node){
            _elements.Push(node);
        }

        public void onButtonRelease(ButtonSprite button){
            // Only the close button closes the dialog here; releases from other subscribed buttons
            // are ignored by this method.
            if(button == CloseButton) CloseDialog();
        }

        public virtual void CloseDialog(){
            // If the before dispatch returns false, the dialog stays open and neither close event
            // is sent.
            if (Monitor<object>.getInstance().dispatch(this, "onBeforeDialogClose"))
            {
                Monitor<object>.getInstance().dispatch(this, "onDialogClose");
                Monitor<object>.getInstance().dispatch(this, "onAfterDialogClose");
                // When a Layer has been assigned, that layer is removed instead of this node.
                if (Layer != null)
                {
                    Layer.RemoveFromParent(true);
                }
                else
                {
                    RemoveFromParent(true);
                }
            }
        }
	}

}

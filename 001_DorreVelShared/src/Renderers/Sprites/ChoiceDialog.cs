/*
 * Builds a dialog with a title, a body and four labelled buttons stacked vertically, each button
 * tied to its own callback. The constructor fills the button layout through AddButton, then pushes
 * title, body and buttons into the inherited element layout. Only after that does it build the
 * background, so the close button can be placed against it.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Renderers.Layouts;

namespace DorreVel.Shared.Renderers.Sprites
{
    public class ChoiceDialog : ButtonDialog
    {
        private VerticalLayout _buttons;

        public ChoiceDialog(string titleText, string bodyText, string button1Text, System.Action callback1, string button2Text, System.Action callback2, string button3Text, System.Action callback3, string button4Text, System.Action callback4) : base()
        {
            // Both the button layout and the callback map must exist before AddButton runs,
            // because it pushes into the first and adds to the second.
            _buttons = new VerticalLayout();
            _callbacks = new Dictionary<ButtonSprite, System.Action>();
            InitLabels(titleText, bodyText);
            AddButton(button1Text, callback1);
            AddButton(button2Text, callback2);
            AddButton(button3Text, callback3);
            AddButton(button4Text, callback4);
            AddDialogElements(true);
            AddBackground();
        }
        
        public override void AddBackground(){
            _elements.Padding(10, 0, 10, 0);
            ASprite top = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/top")]);
            ASprite middle = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/middle")]);
            ASprite bottom = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("dialog/sunkentreasure/bottom")]);
            top.SetWidth(575);
            middle.SetWidth(575);
            // Unlike GameDialog.AddBackground, the middle piece gets a fixed vertical scale of 1.5
            // rather than one derived from the element layout's height, and the dialog's
            // ContentSize is left unchanged.
            middle.ScaleY = 1.5f;
            bottom.SetWidth(575);
            _elements.Resize();
            _backgroundElements.Push(top);
            _backgroundElements.Push(middle);
            _backgroundElements.Push(bottom);
            if (_showCloseButton)
            {
                // Places the close button at the background layout's anchor point: with anchor
                // (0.5, 0.5), width 575, height 400 and scale 1, it lands at PositionX + 287.5 and
                // PositionY + 200.
                CloseButton.PositionX = _backgroundElements.PositionX + _backgroundElements.ContentSize.Width * _backgroundElements.ScaleX * _backgroundElements.AnchorPoint.X;
                CloseButton.PositionY = _backgroundElements.PositionY + _backgroundElements.ContentSize.Height * _backgroundElements.ScaleY * _backgroundElements.AnchorPoint.Y;
            }
        }

        protected void AddDialogElements(bool addButtons)
        {
            _elements.Push(_Title);
            _elements.Push(_body);
            if (addButtons)
            {
                _buttons.Padding(0, 5, 0, 5);
                _elements.Push(_buttons);
            }
        }

        public void AddButton(string text, System.Action callback)
        {
                ButtonSprite button = new ButtonSprite(ThemeManager.Map("BlankButton"));
                sizeButtonForEndOfGameDialog(button);
                initializeEndOfGameButtonBehaviour(button);
                button.AddLabel(text, "Arial", 25f, CCColor3B.White);
                // Registers the dialog as observer of the button through the shared Monitor. Each
                // button is newly created, so the dictionary Add below never meets a duplicate
                // key.
                button.Subscribe(this);
                _buttons.Push(button);
                _callbacks.Add(button, callback);
        }
    }
}

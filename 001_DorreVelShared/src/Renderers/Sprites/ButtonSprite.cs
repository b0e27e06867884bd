using System;
using CocosSharp;


namespace DorreVel.Shared.Renderers.Sprites
{
    /// <summary>
    /// Sprite that plays pressed, released and clicked actions on touch and reports press, move,
    /// release and cancel to its own events and to the Monitor.
    /// </summary>
    public class ButtonSprite : ASprite
    {
        public interface ITouchListener { }

        public event TouchEventHandler TouchBeganEvent;            //événement de bouton enfoncé
        public event TouchMovedEventHandler TouchMovedEvent;       //événement de curseur déplacé
        public event TouchEventHandler TouchEndedEvent;            //événement de bouton relâché
        public event TouchEventHandler TouchCancelledEvent;        //événement de clic annulé

        //Actions à effectuer sur le sprite en cas d'événement
        private CCAction _idleAction;
        private CCActionState _idleActionState;
        private CCAction _pressedAction;
        private CCActionState _pressedActionState;
        private CCAction _releasedAction;
        private CCActionState _releasedActionState;
        private CCAction _clickedAction;
        private CCActionState _clickedActionState;
        private CCLabel _label;                                    //Label de la zone de texte
        private string _clickedSoundName = "";                     //Nom du son de clic du bouton
        private float _defaultButtonScale = 1;                     //Valeur de scale par défaut du bouton
        protected string _Name = "";                               //Nom du bouton
        /// <summary>
        /// Stored upper-cased so Equals(string) can compare names without regard to case; a null
        /// assignment is ignored and keeps the previous name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { if(value != null){
                    string nom = value;
                    _Name = nom.ToUpper();}}
        }
        public ButtonSprite()
        {
            InitButton();
        }

        /// <summary>
        /// The default scale is taken after the frame is set, so a later SetWidth or SetHeight
        /// replaces it with the resulting scale.
        /// </summary>
        public ButtonSprite(string frameName)
        {
            InitButton();
            Name = "";
            SetSpriteFrame(frameName);
            _defaultButtonScale = this.ScaleX;
        }

        ///<summary>
        /// Inits the button.
        ///</summary>
        private void InitButton()
        {
            isEnabled = true;
            isHeldDown = false;
        }

        ///<summary>
        /// Handles the touch began.
        ///</summary>
        protected override void HandleTouchBegan()
        {
            // Disabled buttons skip all visual reaction and notification, though the base class
            // still tracks the press.
            if (!isEnabled)
            {
                return;
            }
            if (_pressedAction != null)
            {
                // Running actions are stopped first so the pressed animation does not fight a
                // released or clicked one still in progress.
                StopButtonActions();
                _pressedActionState = RunAction(_pressedAction);
                RunIdleAction();
            }
            isHeldDown = true;
            if (TouchBeganEvent != null)
            {
                TouchBeganEvent(this);
            }
            // The onBefore dispatch acts as a gate: when it returns false, the main and after
            // notifications are skipped.
            if (SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeButtonPressBegin"))
            {
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onButtonPressBegin");
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterButtonPressBegin");

            }
        }

        ///<summary>
        /// Handles the touch moved.
        ///</summary>
        protected override void HandleTouchMoved(CCTouch touch)
        {
            if (!isEnabled)
            {
                return;
            }
            // Crossing the button edge while pressed toggles the held state, so a release outside
            // the button is not reported as a click.
            if (isHeldDown && !HitTest(touch.Location))
            {
                isHeldDown = false;
                HandleTouchDraggedOff();
            }
            else if (!isHeldDown && HitTest(touch.Location))
            {
                isHeldDown = true;
                HandleTouchDraggedOn();
            }
            if (TouchMovedEvent != null)
            {
                TouchMovedEvent(this, touch);
            }
            if (SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeButtonPressMove",touch))
            {
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onButtonPressMove",touch);
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterButtonPressMove",touch);
            }
        }

        ///<summary>
        /// Runs the released action.
        ///</summary>
        public void runReleasedAction(){
            if (_releasedAction != null)
            {
                RunAction(_releasedAction);
            }
        }

        ///<summary>
        /// Handles the touch ended.
        ///</summary>
        protected override void HandleTouchEnded()
        {
            if (!isEnabled)
            {
                return;
            }
            // The clicked action and the sound check run even if the finger ended outside the
            // button; only the notifications depend on isHeldDown.
            if (_clickedAction != null)
            {
                StopButtonActions();
                _clickedActionState = RunAction(_clickedAction);
                RunIdleAction();
            }
            PlayClickedSound();
            if (isHeldDown)
            {
                if (TouchEndedEvent != null)
                {
                    TouchEndedEvent(this);
                }
                if (SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeButtonRelease"))
                {
                    SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onButtonRelease");
                    SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterButtonRelease");

                }
            }
        }
        ///<summary>
        /// Returns if buttons are equals
        ///</summary>
        public override bool Equals(Object other){
            // A string compares by name without regard to case, for example "ok" equals a button
            // named "OK". Any other object falls through to the ID comparison in ASprite.
            if(other is string){
                    string nom = other as string;
               return _Name.Equals(nom.ToUpper());
                }
                return base.Equals(other);
        }
        ///<summary>
        /// Handles the touch cancelled.
        ///</summary>
        protected override void HandleTouchCancelled()
        {
            if (!isEnabled)
            {
                return;
            }
            // As a drag off the button: the released action brings back the default scale.
            HandleTouchDraggedOff();

            if(TouchCancelledEvent != null){
                TouchCancelledEvent(this);
            }
            if(SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeButtonCancel")){
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onButtonCancel");
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterButtonCancel");
            }
        }

        ///<summary>
        /// Handles the touch dragged off.
        ///</summary>
        protected override void HandleTouchDraggedOff()
        {
            if (!isEnabled)
            {
                return;
            }
            if (_releasedAction != null)
            {
                StopButtonActions();
                _releasedActionState = RunAction(_releasedAction);
                RunIdleAction();
            }
        }

        ///<summary>
        /// Handles the touch moved on.
        ///</summary>
        protected override void HandleTouchDraggedOn()
        {
            if (!isEnabled)
            {
                return;
            }
            if (_pressedAction != null)
            {
                StopButtonActions();
                _pressedActionState = RunAction(_pressedAction);
                RunIdleAction();
            }
        }

        ///<summary>
        /// Stops the button actions.
        ///</summary>
        protected void StopButtonActions()
        {
            if (_idleAction != null)
            {
                // Stopping goes through the saved action states; a state that is still null is
                // passed on as it stands.
                StopAction(_idleActionState);
            }
            if (_pressedAction != null)
            {
                StopAction(_pressedActionState);
            }
            if (_releasedAction != null)
            {
                StopAction(_releasedActionState);
            }
            if (_clickedAction != null)
            {
                StopAction(_clickedActionState);
            }
        }

        ///<summary>
        /// Sets the clicked sound name.
        ///</summary>
        public void SetClickedSound(string clickedSoundName)
        {
            _clickedSoundName = clickedSoundName;
        }

        ///<summary>
        /// Checks the clicked sound name; no sound is played.
        ///</summary>
        protected void PlayClickedSound()
        {
            if (_clickedSoundName != null && _clickedSoundName != "")
            {
            }
        }

        ///<summary>
        /// Sets the idle action.
        ///</summary>
        public void SetIdleAction(CCAction action)
        {
            _idleAction = action;
        }

        ///<summary>
        /// Sets the pressed action.
        ///</summary>
        public void SetPressedAction(CCAction action)
        {
            _pressedAction = action;
        }

        ///<summary>
        /// Sets the released action.
        ///</summary>
        public void SetReleasedAction(CCAction action)
        {
            _releasedAction = action;
        }

        ///<summary>
        /// Sets the clicked action.
        ///</summary>
        public void SetClickedAction(CCAction action)
        {
            _clickedAction = action;
        }


        ///<summary>
        /// Sets the released and clicked action.
        ///</summary>
        public void SetReleasedAndClickedAction(CCAction action)
        {
            SetReleasedAction(action);
            SetClickedAction(action);
        }

        ///<summary>
        /// Runs the idle action.
        ///</summary>
        public void RunIdleAction()
        {
            if (_idleAction != null)
            {
            }
        }

        ///<summary>
        /// Disables the button. Disabled buttons do not react to touch events.
        ///</summary>
        public void DisableButton()
        {
            isEnabled = false;
        }

        ///<summary>
        /// Enables the button.
        ///</summary>
        public void EnableButton()
        {
            isEnabled = true;
        }

        ///<summary>
        /// Sets the default scale of the button. This is the scale the button will revert to when released or cancelled
        /// Default is 1.0f.
        ///</summary>
        public void SetDefaultButtonScale(float val)
        {
            _defaultButtonScale = val;
        }

        ///<summary>
        /// Sets the width to given parameters
        ///</summary>
        public override ASprite SetWidth(float width)
        {
            base.SetWidth(width);
            // Uniform scale from SetWidth becomes the scale that released and clicked actions
            // return to.
            SetDefaultButtonScale(this.ScaleX);
            return this;
        }

        ///<summary>
        /// Sets the height to given parameters
        ///</summary>
        public override ASprite SetHeight(float height)
        {
            base.SetHeight(height);
            SetDefaultButtonScale(this.ScaleY);
            return this;
        }

        ///<summary>
        /// Sets the default actions.
        ///</summary>
        public void SetDefaultActions()
        {
            // Actions are built once from the current scale, so set the size before calling this
            // or the defaults keep the old scale.
            SetPressedAction(GetDefaultPressedAction());
            SetReleasedAction(GetDefaultReleasedAction());
            SetClickedAction(GetDefaultReleasedAction());
        }

        ///<summary>
        /// Gets the default pressed action.
        ///</summary>
        private CCFiniteTimeAction GetDefaultPressedAction()
        {
            // Shrinks to 90% over 0.1 s, for example from 0.5 to 0.45.
            return new CCScaleTo(0.1f, this.ScaleX * 0.9f);
        }

        ///<summary>
        /// Gets the default released action.
        ///</summary>
        private CCFiniteTimeAction GetDefaultReleasedAction()
        {
            return new CCScaleTo(0.1f, _defaultButtonScale);
        }

        ///<summary>
        /// Gets the default clicked action.
        ///</summary>
        private CCFiniteTimeAction GetDefaultClickedAction()
        {
            return new CCScaleTo(0.1f, _defaultButtonScale);
        }

        ///<summary>
        /// Adds the label.
        ///</summary>
        public void AddLabel(string text, string fontName, float size, CCColor3B color)
        {
            // The label is centred on the unscaled content size, since child positions are in the
            // button's local space.
            _label = new CCLabel(text, fontName, size, CCLabelFormat.SystemFont);
            _label.Color = color;
            _label.AnchorPoint = CCPoint.AnchorMiddle;
            // Inherits the button's scale as a child.
            _label.PositionX = ContentSize.Width / 2;
            _label.PositionY = ContentSize.Height / 2;

            AddChild(_label, 0);
        }

        ///<summary>
        /// Sets the frame actions.
        ///</summary>
        public void SetFrameActions(string pressedFrame, string releasedFrame)
        {
            // Each frame swap is wrapped in its own call action, so the released and clicked
            // actions are separate instances.
            SetPressedAction(ChangeSpriteFrame(pressedFrame));
            SetReleasedAction(ChangeSpriteFrame(releasedFrame));
            SetClickedAction(ChangeSpriteFrame(releasedFrame));
        }

        ///<summary>
        /// Changes the sprite frame.
        ///</summary>
        private CCAction ChangeSpriteFrame(string frameName)
        {
            return new CCCallFunc(() => SetSpriteFrame(frameName));
        }

    }
}

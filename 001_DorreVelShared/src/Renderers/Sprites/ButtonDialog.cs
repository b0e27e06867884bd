/*
 * Builds a dialog from a title label, body labels and a row or column of ButtonSprite buttons,
 * stacked into the GameDialog element layouts. Each constructor that adds buttons first picks the
 * button layout kh, because AddButton pushes every new button into it and records the button with
 * its callback in _callbacks. Each button subscribes this dialog, so a release reaches
 * onButtonRelease, which looks the button up and runs its callback. Once the buttons exist, one of
 * the Add*Elements methods pushes the title, the body and kh into _elements, and AddBackground
 * runs last.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using Microsoft.Xna.Framework;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Sprites
{
	public class ButtonDialog : GameDialog
	{
		/// <summary>
		/// Maps each button sprite to the action its release runs. CloseDialog also reads it, so
		/// the order in which buttons are added matters.
		/// </summary>
		public IDictionary<ButtonSprite,Action> _callbacks { get; set; }

		protected CCLabel _Title;
		protected List<CCLabel> _Body;
		protected float _ButtonSpacing = 5;

		/// <summary>
		/// Set only when the config constructor receives at least one ButtonConfig. AddElements
		/// pushes the button layout only when it is true.
		/// </summary>
		private bool _HasButtons = false;

		protected CCLabel _body;
		protected CCLabel _body2;
		protected CCLabel _body3;

        /// <summary>
        /// Holds the buttons: a VerticalLayout when VerticalButtons is set, otherwise a
        /// HorizontalLayout. It must be assigned before AddButton runs, since AddButton pushes into
        /// it.
        /// </summary>
        protected FlowLayout kh;


        public bool VerticalButtons = false;

		public ButtonDialog () {
			_Body = new List<CCLabel>();
			_callbacks = new Dictionary<ButtonSprite, Action>();
		}

		public ButtonDialog (bool close) : base (close) {
			_callbacks = new Dictionary<ButtonSprite, Action>();
		}

		/// <summary>
		/// Two-button dialog with a single body label. With vertical buttons, a blank node 2% of
		/// the full screen height tall is pushed between the two buttons as spacing.
		/// </summary>
		public ButtonDialog (string titleText, string bodyText, string button1Text, Action callback1, string button2Text, Action callback2, bool verticalButtons = false) {
            if (verticalButtons)
            {
                VerticalButtons = true;
                kh = new VerticalLayout();
            }
            else
            {
                kh = new HorizontalLayout();
            }

            _callbacks = new Dictionary<ButtonSprite, Action>();

            InitLabels(titleText,bodyText);
            AddButton(button1Text,callback1);
            if (verticalButtons)// add vertical spacing
            {
                CCNode spacingNode = new CCNode();
                spacingNode.ContentSize = new CCSize(0f, (float)(ScreenConfig.FullHeight * 0.02f));
                kh.Push(spacingNode);
            }
            AddButton(button2Text,callback2);

			// Buttons are always added in this constructor, so kh is pushed without checking
			// _HasButtons.
			AddDialogElements(true);
			AddBackground();

		}

		/// <summary>
		/// this() creates _Body and _callbacks before anything is added to them. VerticalButtons is
		/// set before AddButton runs, so the right frame and sizing are chosen.
		/// </summary>
		public ButtonDialog (LabelConfig titleConfig, List<LabelConfig> bodyConfigs = null, List<ButtonConfig> buttonConfigs = null, bool verticalButtons = false, float buttonSpacing = 5) : this() {
            _ButtonSpacing = buttonSpacing;
			VerticalButtons = verticalButtons;
			if (verticalButtons) {
				kh = new VerticalLayout {
					HorizontalAlignment = FlowLayoutAlignment.Center
				};
			}
			else {
				kh = new HorizontalLayout();
			}
			


			//Title
			_Title = titleConfig.GenerateLabel();

            
            

			//Body
			if (bodyConfigs != null) {
				foreach (LabelConfig element in bodyConfigs) {
					CCLabel newLabel = element.GenerateLabel();
					_Body.Add(newLabel);
				}
			}

			//Buttons
			if (buttonConfigs != null) {
				foreach (ButtonConfig element in buttonConfigs) {
					AddButton(element.Text, element.Action);
					_HasButtons = true;
				}
			}

            // Runs once, 0.125 seconds after construction, and grows the title label's height by
            // 50 while keeping its width.
            ScheduleOnce((arg) =>
            {
                _Title.Dimensions = new CCSize(_Title.Dimensions.Width, _Title.Dimensions.Height + 50);
            }, 0.125f);

			AddElements();
			AddBackground();
		}

		/// <summary>
		/// Replaces both element layouts with new centered vertical layouts, then runs
		/// InitializeLayouts. Anything pushed earlier stays in the replaced layout objects.
		/// </summary>
		public void InitDialog () {
			_elements = new VerticalLayout();
			_backgroundElements = new VerticalLayout();

			_elements.HorizontalAlignment = FlowLayoutAlignment.Center;
			_backgroundElements.HorizontalAlignment = FlowLayoutAlignment.Center;

			InitializeLayouts();

		}

		protected List<CCLabel> InitMultiLabels(List<string>stringList){
			//create and return multilabels for body
			List<CCLabel> labels = new List<CCLabel>();
			foreach (string str in stringList) {
				CCLabel aLabel = InitBodyLabel (str,1);
				labels.Add (aLabel);
			}
			return labels;
		}

		/// <summary>
		/// Title labels use 40-point Arial and body labels 25-point Arial. Both helpers fix the
		/// width at 400 and keep the label's measured height.
		/// </summary>
		protected CCLabel InitTitleLabel (string text) {
			CCLabel _label = new CCLabel(text, "Arial", 40, CCLabelFormat.SystemFont);
			_label.Dimensions = new CCSize(400, _label.Dimensions.Height);
			_label.Color = CCColor3B.DarkGray;
			_label.HorizontalAlignment = CCTextAlignment.Center;
			return _label;
		}

		protected CCLabel InitBodyLabel (string text,int config) {
			CCLabel _label = new CCLabel(text, "Arial", 25, CCLabelFormat.SystemFont);
			_label.Dimensions = new CCSize(400, _label.Dimensions.Height);
			_label.Color = CCColor3B.DarkGray;
			_label.HorizontalAlignment = CCTextAlignment.Center;
			return _label;
		}
     

		protected void InitLabels (string titleText, string bodyText) {
			//Title
			_Title = InitTitleLabel(titleText);

			_body = InitBodyLabel (bodyText,1);
		}
       
		/// <summary>
		/// The names ReturnHome, PlayNew and PlayNext become image buttons: the name itself is
		/// mapped to a frame, no text label is added, link sizing is used, and the method returns
		/// early. Any other text gets a blank frame (the big frame when vertical), dialog sizing
		/// and a white 25-point label.
		/// </summary>
		public void AddButton (string text, Action callback) {
            ButtonSprite button;
            if(text == "ReturnHome" || text == "PlayNew" || text == "PlayNext")
            {
                button = new ButtonSprite(ThemeManager.Map(text));
                button.Name = text;
                sizeLinkButtonForEndOfGameDialog(button);
                initializeEndOfGameLinkButtonBehaviour(button, text);
                button.Subscribe(this);
                kh.Push(button);
                _callbacks.Add(button, callback);
                return;
            }
            else if (VerticalButtons)
            {
                button = new ButtonSprite(ThemeManager.Map("dialog/big_button"));
            }
            else
            {
                button = new ButtonSprite(ThemeManager.Map("BlankButton"));
            }
                sizeButtonForEndOfGameDialog(button);
                initializeEndOfGameButtonBehaviour(button);
                button.AddLabel(text, "Arial", 25, CCColor3B.White);
                button.Subscribe(this);

                kh.Push(button);
                _callbacks.Add(button, callback);
            
		}

        
  
        
		protected void AddElements () {
			_elements.Push(_Title);
			foreach (CCLabel label in _Body) {
				_elements.Push(label);
			}
			// The two Padding calls put _ButtonSpacing into opposite argument pairs for vertical
			// and horizontal layouts.
			if (_HasButtons) {
				if(VerticalButtons)
					kh.Padding(_ButtonSpacing,0,_ButtonSpacing, 0);
				else
					kh.Padding(0, _ButtonSpacing, 0, _ButtonSpacing);							
				_elements.Push(kh);
			}
		}

		/// <summary>
		/// Works like AddElements, but takes a caller-supplied label list, such as one from
		/// InitMultiLabels, and an explicit flag for whether to add the buttons.
		/// </summary>
		protected void AddMultiElements(bool addButtons, List<CCLabel> labels){
			_elements.Push(_Title);
			foreach (CCLabel label in labels) {
				_elements.Push(label);
			}
			if (addButtons) {
				if(VerticalButtons)
					kh.Padding(_ButtonSpacing,0,_ButtonSpacing, 0);
				else
					kh.Padding(0, _ButtonSpacing, 0, _ButtonSpacing);							
				_elements.Push(kh);
			}
		}

		protected void AddDialogElements (bool addButtons) {
			_elements.Push(_Title);
			_elements.Push(_body);
			if (addButtons) {
				if(VerticalButtons)
					kh.Padding(_ButtonSpacing,0,_ButtonSpacing, 0);
				else
					kh.Padding(0, _ButtonSpacing, 0, _ButtonSpacing);							
				_elements.Push(kh);
			}
		}

        /// <summary>
        /// Vertical: the width becomes 40% of the current width. Because sizeRatio is built from
        /// that new width, newHeight equals the current height, which is then halved, so a 500x120
        /// button becomes 200x60. Horizontal: the width is a third of ScreenConfig.Width minus a
        /// fifteenth of that third, and the height keeps the aspect ratio. With a screen width of
        /// 900 and a 200x50 button, that gives 300 - 20 = 280 wide by 70 high.
        /// </summary>
        public virtual void sizeButtonForEndOfGameDialog(ButtonSprite button)
        {
            float initWidth;
            float newWidth;
            float newHeight;
            if (VerticalButtons)
            {
                initWidth = button.ContentSize.Width * .4f;
                float sizeRatio = initWidth / button.ContentSize.Height;
                newWidth = initWidth;
                newHeight = newWidth / sizeRatio;
                newHeight = newHeight / 2;
            }
            else
            {
                initWidth = (float)(ScreenConfig.Width / 3);
                initWidth = initWidth - (initWidth / 15);
                float sizeRatio = button.ContentSize.Width / button.ContentSize.Height;
                newWidth = initWidth;
                newHeight = newWidth / sizeRatio;
            }

            button.ContentSize = new CCSize(newWidth, newHeight);
        }

        /// <summary>
        /// Follows the same scheme with larger shares. Vertical keeps 60% of both the width and the
        /// height. Horizontal uses a quarter of ScreenConfig.Width minus a fifteenth, so 900 gives
        /// 225 - 15 = 210, with the height following the aspect ratio.
        /// </summary>
        public virtual void sizeLinkButtonForEndOfGameDialog(ButtonSprite button)
        {
            float initWidth;
            float newWidth;
            float newHeight;
            if (VerticalButtons)
            {
                initWidth = button.ContentSize.Width * .6f;
                float sizeRatio = initWidth / button.ContentSize.Height;
                newWidth = initWidth;
                newHeight = newWidth / sizeRatio;
                newHeight *= .6f;
            }
            else
            {
                initWidth = (float)(ScreenConfig.Width / 4);
                initWidth = initWidth - (initWidth / 15);
                float sizeRatio = button.ContentSize.Width / button.ContentSize.Height;
                newWidth = initWidth;
                newHeight = newWidth / sizeRatio;
            }

            button.ContentSize = new CCSize(newWidth, newHeight);
        }

        /// <summary>
        /// Buttons that are not registered in _callbacks are ignored.
        /// </summary>
        public void onButtonRelease (ButtonSprite button) {
            if(_callbacks.ContainsKey(button))
                _callbacks[button].Invoke();
		}

		/// <summary>
		/// Closing runs the last callback in _callbacks.Values order before the base close. A
		/// dialog without buttons just closes.
		/// </summary>
		public override void CloseDialog () {
			List<Action> cbs = new List<Action>(_callbacks.Values);
			if (cbs.Count >= 1) {
				cbs[cbs.Count-1].Invoke();
			}
			base.CloseDialog();
		}

        /// <summary>
        /// Swaps to the pressed frame on press and back to the normal frame on click or release.
        /// The dialog sizing is rerun after every swap, so the button keeps its computed size.
        /// </summary>
        public void initializeEndOfGameButtonBehaviour(ButtonSprite button)
        {
            if (VerticalButtons)
            {
                button.SetPressedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("dialog/big_button/pressed")); sizeButtonForEndOfGameDialog(button); }));
                button.SetClickedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("dialog/big_button")); sizeButtonForEndOfGameDialog(button); }));
                button.SetReleasedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("dialog/big_button")); sizeButtonForEndOfGameDialog(button); }));


            }
            else
            {
                button.SetPressedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("BlankButtonPressed")); sizeButtonForEndOfGameDialog(button); }));
                button.SetClickedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("BlankButton")); sizeButtonForEndOfGameDialog(button); }));
                button.SetReleasedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map("BlankButton")); sizeButtonForEndOfGameDialog(button); }));
            }
        }

        /// <summary>
        /// Link buttons show the frame mapped from the name plus "_u" while pressed and on click,
        /// and return to the plain name's frame on release.
        /// </summary>
        public void initializeEndOfGameLinkButtonBehaviour(ButtonSprite button, string text)
        {
            button.SetPressedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map(text+"_u")); sizeLinkButtonForEndOfGameDialog(button); }));
            button.SetClickedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map(text+"_u")); sizeLinkButtonForEndOfGameDialog(button); }));
            button.SetReleasedAction(new CCCallFunc(() => { button.SetSpriteFrame(ThemeManager.Map(text)); sizeLinkButtonForEndOfGameDialog(button); }));
        }
    }
}

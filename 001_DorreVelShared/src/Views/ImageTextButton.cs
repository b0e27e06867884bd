/*
 * Builds a tappable button from an image filling the whole area, with a bold caption laid over it
 * and inset horizontally by a fraction set through HoriontalPadding. A tap plays a short
 * shrink-and-restore animation around executing the bound Command. The _Clickable flag, checked by
 * the recognizer's can-execute delegate, blocks further taps until the animation and a half-second
 * pause are over. The resting scale is held in _Scale, which resize changes and the tap animation
 * returns to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace DorreVel.Shared.Views
{
	public class ImageTextButton : ContentView
	{
        #region Properties

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(Command), typeof(ImageTextButton), default(MenuButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ImageTextButton), default(object));
        /// <summary>
        /// Changing the padding rebuilds the label's placement through UpdatePadding.
        /// </summary>
        public static readonly BindableProperty HorizontalPaddingProperty = BindableProperty.Create("HorizontalPadding", typeof(double), typeof(ImageTextButton), default(double),
            propertyChanged: (bindable, oldValue, newValue) => ((ImageTextButton)bindable).UpdatePadding());
        /// <summary>
        /// Source and Text reach the image and label only through these callbacks. The constructor
        /// reads them while they still hold their defaults.
        /// </summary>
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(string), typeof(ImageTextButton), default(string),
    propertyChanged: (bindable, oldValue, newValue) => ((ImageTextButton)bindable)._Image.Source = newValue as string);
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(ImageTextButton), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((ImageTextButton)bindable)._Label.Text = newValue as string);

        /// <summary>
        /// False from the start of a tap until 500 ms after the restore animation. CanExecute
        /// returns it to the tap recognizer.
        /// </summary>
        private bool _Clickable { get; set; }
         public Command Command
        {
            get => (Command)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
        public double HoriontalPadding
        {
            get => (double)GetValue(HorizontalPaddingProperty);
            set => SetValue(HorizontalPaddingProperty, value);
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #endregion

        #region Controls

        private RelativeLayout _Layout;
        private Image _Image;
        private Label _Label;
        /// <summary>
        /// Resting scale of the whole view, where 1 means unscaled. The tap animation shrinks to
        /// 0.1 below this value and then returns to it.
        /// </summary>
        public float _Scale;


		#endregion

		#region Constructors

		public ImageTextButton()
		{
            _Clickable = true;
            _Scale = 1f;
			_Layout = new RelativeLayout();

            _Image = new Image()
            {
                Aspect = Aspect.AspectFit,
                Source = Source
            };

            _Label = new Label()
            {
                Text = Text,
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("603427")
            };

            // The image is added before the label, and the label is added later in UpdatePadding,
            // so the label is drawn over the image.
            _Layout.Children.Add(_Image,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Width; }),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Height; }));

            UpdatePadding();

			var tgr = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
				Command = new Command(async () =>
				{
					// Cleared before the first await, so a second tap during the animation finds
					// CanExecute false and the recognizer ignores it. Example: with _Scale 1 the
					// view shrinks to 0.9 over 50 ms, the command runs, the view grows back over
					// 50 ms, and taps resume about 600 ms after the first one.
					_Clickable = false;
					await this.ScaleTo(_Scale - 0.1f, 50);
					if (Command != null && Command.CanExecute(CommandParameter))
					{
						Command.Execute(CommandParameter);
					}
					await this.ScaleTo(_Scale, 50);
                    await Task.Delay(500);
                    _Clickable = true;
				},
				CanExecute)
			};
			GestureRecognizers.Add(tgr);
			
			Content = _Layout;

		}

        #endregion

        #region Events
        protected bool CanExecute()
        {
            return _Clickable;
        }
        private void UpdatePadding()
        {
            // Removing and re-adding the label makes it lay out again under the new padding. The
            // Contains check lets the first call, from the constructor, run before the label is a
            // child.
            if (_Layout.Children.Contains(_Label))
            {
                _Layout.Children.Remove(_Label);
            }
            // The label is inset on each side by half the padding fraction of the width. With
            // width 200 and HoriontalPadding 0.2, x is 100 * 0.2 = 20 and the width is 200 - 40 =
            // 160, which leaves 20 on the right as well. The default of 0 lets the label span the
            // full width.
            _Layout.Children.Add(_Label,
                Constraint.RelativeToParent((RelativeLayout p) => { return ((p.Width / 2) * HoriontalPadding); }),
                Constraint.Constant(0),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Width - (p.Width * HoriontalPadding); }),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Height; }));
                
        }
        /// <summary>
        /// Sets the new resting scale and animates to it over 250 ms without awaiting, so the call
        /// returns while the animation is still running. Later taps shrink from this scale and
        /// return to it.
        /// </summary>
        public void resize(float newSize)
        {
            _Scale = newSize;
            this.ScaleTo(_Scale, 250);
            _Image.Aspect = Aspect.AspectFit;
        }

        #endregion
    }

}

/*
 * Draws a tappable caption with a thin underline beneath it, both in the link color. The bindable
 * properties pass their values into child views: Text goes to the label, and Command and
 * CommandParameter go to one tap recognizer on the whole view, so a tap runs the bound command.
 * The same tap also fires a handler that recolors the label and underline with the visited color.
 */
using SOLRANEX.Forms.Controls;
using Xamarin.Forms;

namespace SOLRANEX.App.Shared.Views
{
    public class HyperlinkText : ContentView
    {
        #region Fields
        private static readonly Color HyperlinkColor = Color.FromHex("0077CC");
        private static readonly Color HyperlinkColorVisited = Color.FromHex("0077CC");

        // The main child
        private Grid _Layout;

        // The content children
        private ExLabel _Label;
        private BoxView _BoxView;

        // The gesture recognizer
        private TapGestureRecognizer _TapGestureRecognizer;
        #endregion

        #region Properties: BindableProperty
        /// <summary>
        /// The change callback pushes each new command into the tap recognizer; without it a bound
        /// command would never run when the view is tapped.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(Command), typeof(HyperlinkText), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => ((HyperlinkText)bindable)._OnCommandPropertyChanged((Command)oldValue, (Command)newValue));

        /// <summary>
        /// Keeps the recognizer's parameter in step, so the command receives the bound value when
        /// it runs.
        /// </summary>
        public static readonly BindableProperty CommandParamenterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(HyperlinkText), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => ((HyperlinkText)bindable)._OnCommandParameterPropertyChanged(oldValue, newValue));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HyperlinkText), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => ((HyperlinkText)bindable)._OnTextPropertyChanged((string)oldValue, (string)newValue));
        #endregion

        #region Properties: .NET
        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParamenterProperty); }
            set { SetValue(CommandParamenterProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion

        #region Constructors
        public HyperlinkText()
        {
            // Gesture recognizer
            _TapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            _TapGestureRecognizer.Tapped += _TapGestureRecognizer_Tapped;
            // The recognizer is attached to this view rather than to the label, so a tap anywhere
            // in the grid counts, including on the underline row.
            GestureRecognizers.Add(_TapGestureRecognizer);

            // Layout
            _Layout = new Grid
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                    },
                RowSpacing = 1,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                    }
            };

            // Caption
            _Label = new ExLabel
            {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExLabel)),
                FontFamily = "Tahoma",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = HyperlinkColor
            };
            // The box sits in row 1, whose absolute height of 1 makes it a one-unit line. The auto
            // column sizes it to the label's width, and a RowSpacing of 1 leaves a gap below the
            // text.
            _BoxView = new BoxView { Color = HyperlinkColor };

            // Add
            _Layout.Children.Add(_Label, 0, 0);
            _Layout.Children.Add(_BoxView, 0, 1);
            this.Content = _Layout;
        }
        #endregion

        #region Event handlers
        void _OnCommandPropertyChanged(Command oldValue, Command newValue)
        {
            // Setting a null command removes it from the recognizer, so a tap then only recolors
            // the view.
            _TapGestureRecognizer.Command = newValue;
        }

        void _OnCommandParameterPropertyChanged(object oldValue, object newValue)
        {
            _TapGestureRecognizer.CommandParameter = newValue;
        }

        void _OnTextPropertyChanged(string oldValue, string newValue)
        {
            // Only the label holds the text; the auto-width column then resizes the underline to
            // match the new caption.
            _Label.Text = newValue;
        }

        void _TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Runs on every tap, alongside the recognizer's command. Nothing resets these colors,
            // so they stay for the life of the view.
            _Label.TextColor = HyperlinkColorVisited;
            _BoxView.Color = HyperlinkColorVisited;
        }
        #endregion
    }
}

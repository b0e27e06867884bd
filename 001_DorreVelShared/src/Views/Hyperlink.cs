/*
 * Draws an underlined, centered text link and forwards its bindable Command, CommandParameter and
 * Text values to an inner tap recognizer and label. Property-changed callbacks copy each new value
 * straight into the child control, so values set after construction take effect immediately. A tap
 * runs the bound command through the recognizer and also raises Tapped, which recolors the text
 * and underline with the visited color.
 */
using System;

using Xamarin.Forms;

using SOLRANEX.Forms.Controls;

namespace DorreVel.Shared.Views
{
    public class Hyperlink : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// These callbacks are the only path by which a value reaches the inner controls, since the
        /// constructor does not copy any of these properties.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(Command), typeof(Hyperlink), default(object),
            propertyChanged: (bindable, oldValue, newValue) => ((Hyperlink)bindable)._OnCommandPropertyChanged((Command)oldValue, (Command)newValue));

        public static readonly BindableProperty CommandParamenterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(Hyperlink), default(object),
            propertyChanged: (bindable, oldValue, newValue) => ((Hyperlink)bindable)._OnCommandParameterPropertyChanged(oldValue, newValue));

        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Hyperlink), default(object),
            propertyChanged: (bindable, oldValue, newValue) => ((Hyperlink)bindable)._OnTextPropertyChanged((string)oldValue, (string)newValue));

        #endregion

        #region Properties

        public Command Command
        {
            get => (Command)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParamenterProperty);
            set => SetValue(CommandParamenterProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #endregion

        #region Controls

        private Grid _Layout;
        private ExLabel _Label;
        private BoxView _BoxView;
        private TapGestureRecognizer _TapGestureRecognizer;

        #endregion

        #region Constructors

        public Hyperlink()
        {
            _TapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };

            // Tapped fires on the same tap that runs the recognizer's Command, so the recolor
            // happens alongside the command.
            _TapGestureRecognizer.Tapped += _TapGestureRecognizer_Tapped;

            GestureRecognizers.Add(_TapGestureRecognizer);

            // Star, Auto, Star columns center the middle column and size it to the text. The label
            // and underline share that column, so the line is exactly as wide as the text. The
            // second row is one unit tall to hold the underline, and RowSpacing 1 leaves a
            // one-unit gap between text and line.
            _Layout = new Grid()
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                RowSpacing = 1,
                RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                    }
            };

            // HyperlinkColor is a static field declared later in the class, but static
            // initializers run before any instance constructor, so it is already set here.
            _Label = new ExLabel()
            {
                BackgroundColor = Color.Transparent,
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(ExLabel)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = HyperlinkColor
            };

            _BoxView = new BoxView()
            {
                Color = HyperlinkColor
            };

            _Layout.Children.Add(_Label, 1, 0);
            _Layout.Children.Add(_BoxView, 1, 1);

            Content = _Layout;
        }

        #endregion

        #region Properties

        private static readonly Color HyperlinkColor = Color.FromHex("0077CC");
        private static readonly Color HyperlinkColorVisited = Color.FromHex("0077CC");

        #endregion

        #region Events

        void _OnCommandPropertyChanged(Command oldValue, Command newValue)
        {
            // Replacing the recognizer's Command swaps which command a tap runs. With a null
            // value, a tap only triggers the recolor through Tapped.
            _TapGestureRecognizer.Command = newValue;
        }

        void _OnCommandParameterPropertyChanged(object oldValue, object newValue)
        {
            _TapGestureRecognizer.CommandParameter = newValue;
        }

        void _OnTextPropertyChanged(string oldValue, string newValue)
        {
            // Text is only pushed into the label here, because the label is not bound to this
            // view's property.
            _Label.Text = newValue;
        }

        void _TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _Label.TextColor = HyperlinkColorVisited;
            _BoxView.Color = HyperlinkColorVisited;
        }

        #endregion
    }
}

/*
 * Builds a menu tile with an image in the top two thirds and a bold caption in the bottom third,
 * both sized relative to the tile. Bindable Source, Text and FontSize values are pushed into the
 * inner image and label through property-changed callbacks. A tap plays a quick shrink-and-restore
 * animation around running the bound Command. Afterwards, the _Clickable flag, read by the
 * recognizer's can-execute delegate, keeps the tile from responding for 5.5 seconds. The private
 * updateCommand method builds a tap command without that delay.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace DorreVel.Shared.Views
{
    public class MenuButton : ContentView
    {
        #region Bindable Properties

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(Command), typeof(MenuButton), default(MenuButton));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(MenuButton), default(object));
        /// <summary>
        /// The default is the platform's small named size for a label.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(MenuButton), Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            propertyChanged: (bindable, oldValue, newValue) => ((MenuButton)bindable)._Label.FontSize = (double)newValue);
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(string), typeof(MenuButton), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((MenuButton)bindable)._Image.Source = newValue as string);
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(MenuButton), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((MenuButton)bindable)._Label.Text = newValue as string);

        /// <summary>
        /// Set false at the start of a tap and back to true only after the animation and the 5500
        /// ms wait. CanExecute returns it to the tap recognizer.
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

        /// <summary>
        /// The font size of the text bellow the image in the button.
        /// </summary>
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// The image to be shown in the button.
        /// </summary>
        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// The text to be shown bellow the image in the button.
        /// </summary>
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
        /// Held in a field so that updateCommand can replace its Command later.
        /// </summary>
        private TapGestureRecognizer _tgr; 

        #endregion

        #region Constructors

        public MenuButton()
        {
            _Clickable = true;
            _Layout = new RelativeLayout();

            _Image = new Image()
            {
                Source = Source,
                Aspect = Aspect.AspectFit
            };

            // FontSize is read here because propertyChanged does not fire for the default value.
            // Without this line the label would keep its own size instead of the small named size.
            _Label = new Label()
            {
                Text = Text,
                FontFamily = "Tahoma",
                FontSize = FontSize,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = AppConfig.MenuTextColor
            };

            // Heights use 0.666 and 0.333 of the tile. With a tile 150 high, the image takes the
            // top 99.9 units and the label starts at 99.9 and is 49.95 tall, which leaves 0.15
            // units at the bottom uncovered.
            _Layout.Children.Add(_Image, //x,y,w,h
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Width; }),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Height * 0.666f; }));

            _Layout.Children.Add(_Label,
                Constraint.Constant(0),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Height * 0.666f; }),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Width; }),
                Constraint.RelativeToParent((RelativeLayout p) => { return p.Height * 0.333f; }));

            _tgr = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(async () =>
                {
                    // Cleared before the first await, so repeated taps during the animation and
                    // wait fail the recognizer's can-execute check and do nothing.
                    _Clickable = false;
                    await this.ScaleTo(0.9, 50);
                    if (Command != null && Command.CanExecute(CommandParameter))
                    {
                        Command.Execute(CommandParameter);

                    }
                    await this.ScaleTo(1, 50);
                    // Taps are blocked for about 5.6 seconds in all: a 50 ms shrink, a 50 ms
                    // restore, then 5500 ms.
                    await Task.Delay(5500);
                    _Clickable = true;
                },
                CanExecute)
            };
            GestureRecognizers.Add(_tgr);

            Content = _Layout; 

        }

        /// <summary>
        /// Builds a replacement tap command with the same shrink, execute and restore sequence, but
        /// with no can-execute delegate and no change to _Clickable. Once it is installed, the tile
        /// responds to every tap.
        /// </summary>
        private void updateCommand()
        {
            _tgr.Command = new Command(async () =>
            {
                await this.ScaleTo(0.9, 50);
                if (Command != null && Command.CanExecute(CommandParameter))
                {
                    Command.Execute(CommandParameter);
                }
                await this.ScaleTo(1, 50);
            });
        }

        #endregion

        #region Events
        /// <summary>
        /// Determines if the button can be clicked again. After pressing a button we must wait a few seconds before reenabling that button
        /// </summary>
        /// <returns></returns>
        protected bool CanExecute() 
        {
            return _Clickable;
        }

        #endregion

    }
}

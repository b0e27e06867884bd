/*
 * Builds a header bar: a grid with three columns holding one title label and one action button.
 * The two outer columns share the leftover width equally, and the middle column sizes to its
 * content. Alignment picks the button's column, and IsHomeScreen picks the title's cell and size.
 * For each of these two properties, the changing callback takes the view out of the grid and the
 * changed callback adds it back using the new value. Title, TitleColor and BtnText are copied onto
 * the label and button as they change, and a tap on the button is passed to the bindable Command.
 */
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using System;
using Xamarin.Forms;

namespace DorreVel.Shared.Views
{
    public class TopBar : ContentView
    {
        StackLayout _Layout;
        Grid _GridLayout;
        ExLabel _Title;
        ExButton _Button;

        /// <summary>
        /// One style instance, built once in the static constructor and given to the button of
        /// every TopBar.
        /// </summary>
        public static readonly Style ButtonStyle;

        /// <summary>
        /// The default, End, puts the button in the right column. Example: changing End to Start
        /// first runs RemoveButton, then AddButton reads Start and puts the button in column 0.
        /// </summary>
        public static readonly BindableProperty AlignmentProperty =
          BindableProperty.Create(nameof(Alignment), typeof(TextAlignment), typeof(TopBar), TextAlignment.End, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
          {
              (bindable as TopBar).AddButton();
          }, (bindable, oldValue, newValue) =>
          {
              (bindable as TopBar).RemoveButton();
          }, null);

        /// <summary>
        /// Only a non-null string reaches the button. This property has no changing callback, so
        /// setting BtnText to null leaves the button showing its previous text.
        /// </summary>
        public static readonly BindableProperty BtnTextProperty =
            BindableProperty.Create(nameof(BtnText), typeof(string), typeof(TopBar), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                if (newValue != null && newValue is string)
                {
                    (bindable as TopBar)._Button.Text = newValue as string;
                }
            });

        /// <summary>
        /// Read only by the button's tap handler in the constructor, together with
        /// CommandParameter.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(Command), typeof(TopBar), null, BindingMode.OneWay, null, null, null, null, null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TopBar), null, BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// Uses the same remove-then-add pattern as Alignment. Example: false to true removes the
        /// label from column 1 and adds it back spanning columns 0 and 1, with Medium text instead
        /// of Large.
        /// </summary>
        public static readonly BindableProperty IsHomeScreenProperty =
            BindableProperty.Create(nameof(IsHomeScreen), typeof(bool), typeof(TopBar), false, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                (bindable as TopBar).AddTitle();
            }, (bindable, oldValue, newValue) =>
            {
                (bindable as TopBar).RemoveTitle();
            }, null);

        /// <summary>
        /// The changing callback blanks the label first, so setting Title to null leaves it empty
        /// instead of keeping the old text. A non-null string then replaces the blank.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TopBar), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                if (newValue != null && newValue is string)
                {
                    (bindable as TopBar)._Title.Text = newValue as string;
                }
            }, (bindable, oldValue, newValue) =>
            {
                (bindable as TopBar)._Title.Text = string.Empty;
            }, null);

        /// <summary>
        /// Only an actual change of TitleColor recolours the label. Until then it keeps
        /// AppConfig.MenuTextColor from the constructor, not this default.
        /// </summary>
        public static readonly BindableProperty TitleColorProperty =
            BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(TopBar), Color.FromHex("603427"), BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
            {
                if (newValue != null && newValue is Color)
                {
                    (bindable as TopBar)._Title.TextColor = (Color)newValue;
                }
            }, null, null, null);

        public TopBar()
        {
            // Built from the default values (Title null, IsHomeScreen false), so the label starts
            // centred at Large size. AddTitle sets these same two values again.
            _Title = new ExLabel()
            {
                Text = Title,
                TextColor = AppConfig.MenuTextColor,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = IsHomeScreen ? TextAlignment.Start : TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            _Button = new ExButton()
            {
                Style = ButtonStyle,
                VerticalOptions = LayoutOptions.Start,
                Command = new Command(() =>
                {
                    // The button stays disabled while the bound command runs and is re-enabled
                    // when Execute returns. If Execute throws, the re-enabling line is not
                    // reached.
                    _Button.IsEnabled = false;

                    // If no Command is bound, or CanExecute is false for the current
                    // CommandParameter, a tap only toggles IsEnabled.
                    if (Command != null && Command.CanExecute(CommandParameter))
                    {
                        Command.Execute(CommandParameter);
                    }
                    _Button.IsEnabled = true;
                })
            };

            _GridLayout = new Grid();
            // Gives the columns star, auto, star. Example: a 300-wide bar with a 100-wide middle
            // view leaves 100 for each side column.
            _GridLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            _GridLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            _GridLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // The grid must already exist here. Both calls place views from the current property
            // values, which are still the defaults, so the button goes to column 2 and the title
            // to column 1.
            AddButton();
            AddTitle();

            _Layout = new StackLayout()
            {
                Children = { _GridLayout }
            };

            Content = _Layout;
        }

        public TextAlignment Alignment
        {
            get
            {
                return (TextAlignment)GetValue(AlignmentProperty);
            }
            set
            {
                SetValue(AlignmentProperty, value);
            }
        }

        public Command Command
        {
            get
            {
                return (Command)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        public bool IsHomeScreen
        {
            get
            {
                return (bool)GetValue(IsHomeScreenProperty);
            }
            set
            {
                SetValue(IsHomeScreenProperty, value);
            }
        }

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        public Color TitleColor
        {
            get
            {
                return (Color)GetValue(TitleColorProperty);
            }
            set
            {
                SetValue(TitleColorProperty, value);
            }
        }

        public string BtnText
        {
            get
            {
                return (string)GetValue(BtnTextProperty);
            }
            set
            {
                SetValue(BtnTextProperty, value);
            }
        }

        private void AddButton()
        {
            // Maps alignment to a column: Center goes to 1, Start to 0, and any other value,
            // including the default End, to 2.
            switch (Alignment)
            {
                case TextAlignment.Center:
                    // Column 1 is also where the title sits when IsHomeScreen is false, so both
                    // views share that cell.
                    _Button.HorizontalOptions = LayoutOptions.Center;
                    _GridLayout.Children.Add(_Button, 1, 0);
                    break;
                case TextAlignment.Start:
                    _Button.HorizontalOptions = LayoutOptions.Start;
                    _GridLayout.Children.Add(_Button, 0, 0);
                    break;
                default:
                    _Button.HorizontalOptions = LayoutOptions.End;
                    _GridLayout.Children.Add(_Button, 2, 0);
                    break;
            }
        }

        private void AddTitle()
        {
            _Title.HorizontalTextAlignment = IsHomeScreen ? TextAlignment.Start : TextAlignment.Center;
            _Title.FontSize = IsHomeScreen ? Device.GetNamedSize(NamedSize.Medium, typeof(Label)) : Device.GetNamedSize(NamedSize.Large, typeof(Label));

            // On the home screen the title spans columns 0 and 1 (left 0 to right 2, row 0 to 1)
            // and is left-aligned. Otherwise it sits alone in the middle, auto-sized column.
            if (IsHomeScreen)
            {
                _GridLayout.Children.Add(_Title, 0, 2, 0, 1);
            }
            else
            {
                _GridLayout.Children.Add(_Title, 1, 0);
            }
        }

        private void RemoveButton()
        {
            // The Contains check lets a changing callback run safely when the view is not
            // currently in the grid.
            if (_GridLayout.Children.Contains(_Button))
            {
                _GridLayout.Children.Remove(_Button);
            }
        }

        private void RemoveTitle()
        {
            if (_GridLayout.Children.Contains(_Title))
            {
                _GridLayout.Children.Remove(_Title);
            }
        }

        /// <summary>
        /// Runs once, before the first TopBar is constructed, so the instance constructor's Style =
        /// ButtonStyle always sees a finished style.
        /// </summary>
        static TopBar()
        {
            ButtonStyle = new Style(typeof(ExButton))
            {
                Setters =
                {
                    new Setter
                    {
                        // Together these setters give a square button in the top bar's colour,
                        // with bold white Tahoma text at the Medium named size.
                        Property = Button.BackgroundColorProperty,
                        Value = AppConfig.TopBarColor
                    },
                    new Setter
                    {
                        Property = Button.BorderRadiusProperty,
                        Value = 0
                    },
                    new Setter
                    {
                        Property = Button.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                    new Setter
                    {
                        Property = Button.FontFamilyProperty,
                        Value = "Tahoma"
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Medium, typeof(Button))
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = Color.White
                    }
                }
            };
        }
    }
}

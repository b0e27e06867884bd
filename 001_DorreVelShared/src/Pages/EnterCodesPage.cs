/*
 * Builds the code-entry screen in code. It has a game-number field and an entry-code field bound
 * to EnterCodeViewModel, a Submit button, a Play Game panel, explanatory text, an eligible-games
 * link and a ticket image, all wrapped in a scrolling loading view. Most state lives in the view
 * model through bindings set up in the constructor. The two text-changed handlers and the shared
 * focus handler also set the Play and Submit buttons' IsEnabled directly, from the current text
 * lengths and focus. The code handler upper-cases input and trims it to ten characters, and the
 * game handler trims to three, which are the lengths CheckSubmitFocus requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.App.Shared.Styles;
using DorreVel.Shared.Pages;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;

using SOLRANEX.App.Shared.Views;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;

namespace DorreVel.Shared.Pages
{
    // ReSharper disable once InconsistentNaming
    public class EnterCodesPage : DropdownPage
    {
        /// <summary>
        /// Shared width request for the Play Game and Submit buttons so the two stacked buttons
        /// line up at the same width.
        /// </summary>
        private const double ButtonWidth = 125;

        private StackLayout _ButtonGroup;
        private ExEntry _EightDigitCodeEntry;
        private Label _EightDigitCodeLabel;
        private StackLayout _FormLayout;
        private ExEntry _GameNumberEntry;
        private Label _GameNumberLabel;
        private Label _GamesAvailable;
        private RelativeLayout _Layout;
        private LoadingView _LoadingView;
        private ExButton _PlayNow;
        private Grid _PlayNowGrid;
        private ExButton _SubmitBtn;
        private TopBar _TopBar;
        private ExButton _ViewImageBtn;
        private Image _TicketImage;
        private Label _EntryCodetext1Label;
        private Hyperlink _EligibleGame;
        private Label _EntryCodetext2Label;

        public EnterCodesPage()
        {
            // By Default, we want to hide the NavBar since we're doing it manually.
            NavigationPage.SetHasNavigationBar(this, false);

            // Child views inherit this context once they sit under the page, so every SetBinding
            // below, whether by lambda or by property name, resolves against this one
            // EnterCodeViewModel instance.
            BindingContext = new EnterCodeViewModel();
            Style = AppConfig.GeneralPageStyle;

            _TopBar = new TopBar
            {
                Alignment = TextAlignment.Start,
                BtnText = AppConfig.BackButtonText,
                CommandParameter = "Back",
                Title = "Enter Codes"
            };
            // The top bar, the Play button and the eligible-games link all invoke the same view
            // model Command. They are told apart only by their CommandParameter: "Back", "Play" or
            // "EligibleGame".
            _TopBar.SetBinding(TopBar.CommandProperty, (EnterCodeViewModel vm) => vm.Command);

            _Layout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            _GameNumberLabel = new Label
            {
                Text = "Game Number:",
                TextColor = AppConfig.TextColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "###" mask and the numeric keyboard limit what can be typed here, and
            // _GameEntryTextChanged separately caps the text at three characters.
            _GameNumberEntry = new EntryWithBorder
            {
                BackgroundColor = Color.White,
                FormatMask = "###",
                Keyboard = Keyboard.Numeric,
                TextColor = AppConfig.TextColor,
                Placeholder = "Game #",
                ShouldReactToTextChanges = false,
                BorderErrorColor = Color.Red
            };
            _GameNumberEntry.SetBinding(Entry.TextProperty, (EnterCodeViewModel vm) => vm.GameNumber);
            _GameNumberEntry.SetBinding(IsEnabledProperty, nameof(EnterCodeViewModel.GameEnabled));
            _GameNumberEntry.SetBinding(BackgroundColorProperty, nameof(EnterCodeViewModel.GameBG));
            // The red border shows while the view model's BorderGameError is true, letting the
            // view model flag a bad game number without touching the view.
            _GameNumberEntry.SetBinding(EntryWithBorder.IsBorderErrorVisibleProperty, nameof(EnterCodeViewModel.BorderGameError));

            _EightDigitCodeLabel = new Label
            {
                Text = "Entry Code:",
                TextColor = AppConfig.TextColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The mask allows ten characters. This matches the trim limit in _CodeEntryTextChanged
            // and the exact length CheckSubmitFocus demands before Submit is enabled.
            _EightDigitCodeEntry = new EntryWithBorder
            {
                FormatMask = "CCCCCCCCCC",
                Keyboard = Keyboard.Plain,
                Placeholder = "Entry Code",
                TextColor = AppConfig.TextColor,
                ShouldReactToTextChanges = false,
                BorderErrorColor = Color.Red
            };			
			// The attached behaviour runs on this entry in addition to the page's own TextChanged
			// handler wired further down.
			_EightDigitCodeEntry.Behaviors.Add(new EntryWithBorderBehaviour());
            _EightDigitCodeEntry.SetBinding(EntryWithBorder.IsBorderErrorVisibleProperty, nameof(EnterCodeViewModel.BorderError));
            _EightDigitCodeEntry.SetBinding(Entry.TextProperty, (EnterCodeViewModel vm) => vm.EntryCode);		
            _EightDigitCodeEntry.SetBinding(IsEnabledProperty, nameof(EnterCodeViewModel.EntryEnabled));
            _EightDigitCodeEntry.SetBinding(BackgroundColorProperty, nameof(EnterCodeViewModel.EntryBG));

            // Focus gain and loss both go to one handler because CheckPlayFocus reads IsFocused,
            // so the Play button must be re-evaluated on either transition.
            _GameNumberEntry.Focused += _EntryFocused;
            _GameNumberEntry.Unfocused += _EntryFocused;
            _GameNumberEntry.TextChanged += _GameEntryTextChanged;

            _EightDigitCodeEntry.Focused += _EntryFocused;
            _EightDigitCodeEntry.Unfocused += _EntryFocused;
            _EightDigitCodeEntry.TextChanged += _CodeEntryTextChanged;

            // The grid starts hidden, and its visibility is then driven by PlayNowVisible. Row 0
            // holds the Play button and row 1 holds the games-left label beneath it.
            _PlayNowGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition() },
                IsVisible = false,
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition()
                }
            };
            _PlayNowGrid.SetBinding(IsVisibleProperty, (EnterCodeViewModel vm) => vm.PlayNowVisible);

            _PlayNow = new ExButton
            {
                CommandParameter = "Play",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = AppConfig.MenuButtonStyle,
                Text = " Play Game ",
                WidthRequest = ButtonWidth
            };
            _PlayNow.SetBinding(Button.CommandProperty, (EnterCodeViewModel vm) => vm.Command);

            _GamesAvailable = new Label
            {
                TextColor = AppConfig.TextColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The label shows whatever text the view model builds in PrizeGamesLeftText; the page
            // does no formatting of its own.
            _GamesAvailable.SetBinding(Label.TextProperty, (EnterCodeViewModel vm) => vm.PrizeGamesLeftText);

            _PlayNowGrid.Children.Add(_PlayNow, 0, 0);
            _PlayNowGrid.Children.Add(_GamesAvailable, 0, 1);

            var SubmitGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition() },
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions = { new RowDefinition() }
            };
            _SubmitBtn = new ExButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = AppConfig.MenuButtonStyle,
                Text = " Submit ",
                WidthRequest = ButtonWidth,
                BackgroundColor = Color.FromHex("2CC12C")
            };
            // Submit runs EntryCommand with no parameter, separate from the shared Command. Its
            // IsEnabled is bound to SubmitEnabled but is also assigned directly in both text
            // handlers.
            _SubmitBtn.SetBinding(Button.CommandProperty, nameof(EnterCodeViewModel.EntryCommand));
            _SubmitBtn.SetBinding(IsEnabledProperty, nameof(EnterCodeViewModel.SubmitEnabled));            
            SubmitGrid.Children.Add(_SubmitBtn, 0, 0);

            _ButtonGroup = new StackLayout
            {
                Children = {
                    SubmitGrid,
                     _PlayNowGrid
                },
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };
            int e1_p_d = 5;
            // The Auto column sizes to the wider of the two labels, so both entries start at the
            // same position and the Star column gives them the remaining width.
            var InputGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                },
                RowSpacing = e1_p_d
            };
            InputGrid.Children.Add(_GameNumberLabel, 0, 0);
            InputGrid.Children.Add(_GameNumberEntry, 1, 0);

            InputGrid.Children.Add(_EightDigitCodeLabel, 0, 1);
            InputGrid.Children.Add(_EightDigitCodeEntry, 1, 1);

            _EntryCodetext1Label = new Label
            {
                Text = "You must have a non-winning Cashword Instant Ticket to Play for Prizes.",
                TextColor = AppConfig.TextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
            };
            _EligibleGame = new Hyperlink
            {
                CommandParameter = "EligibleGame",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "View Eligible Games"
            };
            // This is bound by the string path "Command", which is the same view model property
            // the other buttons bind through lambdas.
            _EligibleGame.SetBinding(Hyperlink.CommandProperty, "Command");
            _EntryCodetext2Label = new Label
            {
                Text =
                    "Enter the Entry Code and 3-Digit Game Number on your ticket below. To prevent your account from being locked, please double check your entries for accuracy and confirm you are only entering non-winning tickets.",
                TextColor = AppConfig.TextColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
            };
            StackLayout WinningTicketGrid = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _EntryCodetext1Label,
                    _EligibleGame,
                }
            };

            string imageURL = "";
            imageURL = "https://assets.example/images/uploads/promotions/ticket_3.png";
            // The image is fetched from a remote URI and cached for one day, since TimeSpan(1, 0,
            // 0, 0) is one day, zero hours, minutes and seconds.
            _TicketImage = new Image
            {
                WidthRequest = 180,
                Source = new UriImageSource
                {
                    CacheValidity = new TimeSpan(1, 0, 0, 0),
                    CachingEnabled = true,
                    Uri = new Uri(imageURL)
                },
            };
           
            // The heading holds only the top bar. It is placed above the form inside the scrolling
            // stack further down.
            var Heading = new StackLayout
            {
                Children =
                {
                    _TopBar
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = AppConfig.DefaultPadding,
                Spacing = e1_p_d
            };
            // Child order here is the on-screen order from top to bottom: intro text and link,
            // instructions, the two inputs, the buttons, then the ticket image.
            _FormLayout = new StackLayout
            {
                Margin = new Thickness(5, 10, 5, 10),
                Children =
                {
                    WinningTicketGrid,
                    _EntryCodetext2Label,
                    InputGrid,
                    _ButtonGroup,
                    _TicketImage
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30, 0),
                Spacing = e1_p_d,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            _Layout.Children.Add(
                _FormLayout,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            /*~~~~~~~~~~~~~~~~~~~~~~~~~ Formatting ~~~~~~~~~~~~~~~~~*/
            _LoadingView = new LoadingView()
            {
                Content = new ScrollView()
                {
                    Content = new StackLayout()
                    {
                        Children =
                        {
                            Heading,
                            _FormLayout
                        }
                    }
                },
                Style = AppConfig.LoadingViewStyle
            };
            // The loading view shows its loading state while IsLoading is true. The heading and
            // form sit inside a ScrollView so the long text and image can scroll on short screens.
            _LoadingView.SetBinding(LoadingView.IsLoadingProperty, nameof(EnterCodeViewModel.IsLoading));

            // The page's content is the loading view, so the heading and form are shown through
            // its scroll view.
            Content = _LoadingView;
        }
        /// <summary>
        /// Returns true only when neither entry has focus and both are empty, with a null Text
        /// counting as length 0. Example: game "12" and code empty gives 2 + 0 = 2, which is not 0,
        /// so Play is disabled as soon as anything is typed.
        /// </summary>
        bool CheckPlayFocus()
        {
            int ecLength = _EightDigitCodeEntry.Text == null ? 0 : _EightDigitCodeEntry.Text.Length;
            int gnLength = _GameNumberEntry.Text == null ? 0 : _GameNumberEntry.Text.Length;
            return !_GameNumberEntry.IsFocused && !_EightDigitCodeEntry.IsFocused && ecLength + gnLength == 0;
        }
        /// <summary>
        /// Checks length only, not content. It is true only for exactly 10 code characters and 3
        /// game characters. Example: 10 and 2 gives false, while 10 and 3 gives true.
        /// </summary>
        bool CheckSubmitFocus()
        {
            int ecLength = _EightDigitCodeEntry.Text == null ? 0 : _EightDigitCodeEntry.Text.Length;
            int gnLength = _GameNumberEntry.Text == null ? 0 : _GameNumberEntry.Text.Length;
            return ecLength == 10 && gnLength == 3;
        }
        /// <summary>
        /// The buttons are recomputed first, from the Text at that moment, and only then is the
        /// value normalised. The re-raised event from the assignment below recomputes them again on
        /// the final text.
        /// </summary>
        void _CodeEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            _PlayNow.IsEnabled = CheckPlayFocus();
            _SubmitBtn.IsEnabled = CheckSubmitFocus();           
            var entry = sender as Entry;
            // The guard skips the rewrite when the new text is null, so ToUpper is never called on
            // a null value.
            if (entry != null && e.NewTextValue != null)
            {
                var val = entry.Text.ToUpper();
                if (val.Length > 10)
                {
                    // Only the last character is dropped per pass. Assigning Text raises
                    // TextChanged again when the value differs, so longer input shrinks one step
                    // at a time. Example: 12 characters become 11, then 10. Then reassigning the
                    // same string raises no further event and the recursion stops.
                    val = val.Remove(val.Length - 1);
                }
                // Assigning here also applies the upper-casing. Typing "ab" re-raises the event
                // once with "AB", which then assigns an equal string and ends.
                entry.Text = val;
            }
        }
        void _GameEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            _PlayNow.IsEnabled = CheckPlayFocus();
            _SubmitBtn.IsEnabled = CheckSubmitFocus();

            var entry = sender as Entry;
            if (entry != null && e.NewTextValue != null)
            {
                // Digits are unchanged by ToUpper. It only affects letters that get past the
                // numeric keyboard and mask.
                var val = entry.Text.ToUpper();
                if (val.Length > 3)
                {
                    // The same one-character-per-pass trim as the code field, with a limit of
                    // three. Example: 5 characters become 4, then 3.
                    val = val.Remove(val.Length - 1);
                }
                entry.Text = val;
            }
        }
        /// <summary>
        /// Only Play is re-evaluated here. Submit depends solely on text lengths, which a focus
        /// change does not alter, so the text handlers cover it.
        /// </summary>
        void _EntryFocused(object sender, FocusEventArgs e)
        {
            _PlayNow.IsEnabled = CheckPlayFocus();
        }
    }
}

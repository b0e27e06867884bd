/*
 * Builds a one-screen page in code with a top bar, a description, an image ad, a play button and a
 * disclaimer stacked top to bottom. The top bar's back command pops the navigation stack. The ad's
 * image source, loading indicator and tap command, and the play button's command, are bound by
 * property name to a view model the page creates itself. The page holds no behaviour of its own
 * beyond that back command.
 */
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using DorreVel.Shared.Views;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.Forms.Templates.Inputs;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
    class BuyOnlinePage : ExPage
    {
        #region Fields
        private TopBar _TopBar;
        private StackLayout _Layout;
        private ExLabel _Description, _Disclaimer;
        private ExButton _LetsPlayButton;
        private ImageAd _Ad;
        #endregion
        #region Constructor
        public BuyOnlinePage()
        {
            // The page supplies its own TopBar with a back button, so the built-in navigation bar
            // is hidden to avoid showing two headers.
            NavigationPage.SetHasNavigationBar(this, false);
            // Every SetBinding below resolves against this view model instance, which is created
            // per page and not shared.
            BindingContext = new ViewModels.BuyOnlinePageViewModel();
            BackgroundColor = AppConfig.MenuBackgroundColor;
            _Layout = new StackLayout()
            {
                Padding = AppConfig.DefaultPadding
            };

            _TopBar = new TopBar()
            {
                Alignment = TextAlignment.Start,
                Title = "Buy Online ",
                BtnText = AppConfig.BackButtonText,
                Command = new Command(async () => { await Navigation.PopAsync(); }),
                MinimumHeightRequest = ScreenConfig.FullHeight / 12
            };

            _Description = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = "Play Instants, Keno, Big Jackpot Games and more for the chance to win cash instantly at northfieldgames.example.",
                TextColor = AppConfig.MenuTextColor
            };

            _Disclaimer = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = "You will be redirected to Northfield Games’s Mobile Website.",
                TextColor = AppConfig.MenuTextColor
            };
            _LetsPlayButton = new ExButton
            {
                Text = " Let's Play ",
                FontFamily = "Tahoma",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BorderRadius = 0,
                BackgroundColor = Color.FromHex("#FFD51D"),
                TextColor = Color.FromHex("#3F3F3F"),
                FontAttributes = FontAttributes.Bold
            };
            // nameof keeps this binding path in step with the view model's property name, so a
            // rename that misses it fails to compile.
            _LetsPlayButton.SetBinding(Button.CommandProperty, nameof(ViewModels.BuyOnlinePageViewModel.LetsPlayCommand));

            _Ad = new ImageAd()
            {
                IndicatorColor = AppConfig.TopBarColor,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Start
            };

            // Source, loading state and tap command all come from the view model, so the ad can
            // show a loading indicator until AdInfo arrives.
            _Ad.SetBinding(ImageAd.SourceProperty, nameof(ViewModels.BuyOnlinePageViewModel.AdInfo));
            _Ad.SetBinding(ImageAd.IsLoadingProperty, nameof(ViewModels.BuyOnlinePageViewModel.IsAdLoading));
            _Ad.SetBinding(ImageAd.CommandProperty, nameof(ViewModels.BuyOnlinePageViewModel.AdClickCommand));

            // The order of these Add calls is the on-screen order: the ad sits between the
            // description and the button, and the disclaimer comes last.
            _Layout.Children.Add(_TopBar);
            _Layout.Children.Add(_Description);
            _Layout.Children.Add(_Ad);
            _Layout.Children.Add(_LetsPlayButton);
            _Layout.Children.Add(_Disclaimer);

            Content = _Layout;
        }
        #endregion
    }
}

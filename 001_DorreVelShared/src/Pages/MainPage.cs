/*
 * Builds the app's home screen in code, laying out a background, top bar, logo, three-button menu,
 * sound toggles, a version badge and a banner ad inside one RelativeLayout whose constraints are
 * mostly computed from the parent's width and height. Every interactive control binds to a
 * MainPageViewModel set as the BindingContext. The top bar and menu buttons share PageCommand and
 * are told apart only by their CommandParameter strings, and the two audio images share
 * ToggleSoundCommand the same way. OnAppearing re-enables the top bar whenever the page shows, and
 * on Android the back button sends a "Minimize" message instead of navigating back.
 */
using System;
using System.Windows.Input;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using SOLRANEX.Core.IOC;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.Templates.Inputs;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.Forms.Services.Layout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace DorreVel.Shared.Pages
{
    public class MainPage : ExPage
    {
        private ImageAd _Ad;
        private Image _BackgroundImage;
        private const double AudioBtnSize = 40;
        private ExButton _BuyBtn;
        /// <summary>
        /// The menu grid's height is this value times its child count, so three buttons give a
        /// 150-unit-tall menu.
        /// </summary>
        private const double GameBtnHeight = 50;
        private const double GameBtnWidth = 300;
        private const double GeneralMargin = 10;
        private RelativeLayout _Layout;
        private Image _Logo;
        private ExImage _MusicBtn;
        private string _MusicFilename;
        private ExButton _PrizeBtn;
        private ExImage _SfxBtn;
        private string _SfxFilename;
        private TopBar _TopBar;
        private ExButton _TryBtn;
        /// <summary>
        /// Despite the name, this is subtracted from half the parent width to place the menu; being
        /// half of GameBtnWidth, it centers the 300-wide menu horizontally.
        /// </summary>
        private const double AppVersionWidth = 150;
        private string _AppVersion;


        public MainPage()
        {
            #region Setup VM
            var _LayoutService = Resolver.Resolve<ILayoutService>();
            
            // The navigation bar is hidden so the custom TopBar acts as the page header.
            NavigationPage.SetHasNavigationBar(this, false);
            // Every generic SetBinding call below resolves its lambda path against this view model
            // instance.
            BindingContext = new MainPageViewModel();
            #endregion

            #region RelativeLayout
            _Layout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            #endregion

            #region Background
            _BackgroundImage = new Image
            {
                Source = "Underwater_Background.png",
                Aspect = Aspect.AspectFill
            };
            // Added first, so it draws beneath all later children, and it is sized to cover the
            // whole parent.
            _Layout.Children.Add(_BackgroundImage, Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));


            #endregion

            #region TopBar
            _TopBar = new TopBar
            {
                BtnText = Device.OnPlatform(" MENU ", "MENU", "MENU"),
                CommandParameter = "Menu",
                IsHomeScreen = true,
                TitleColor = Color.White
            };
            
            // The title text comes from the view model's Name, and a top-bar tap runs the same
            // PageCommand as the menu buttons, with "Menu" as its parameter.
            _TopBar.SetBinding<MainPageViewModel>(TopBar.TitleProperty, vm => vm.Name);
            _TopBar.SetBinding<MainPageViewModel>(TopBar.CommandProperty, vm => vm.PageCommand);

            
            #endregion

            #region Logo
            _Logo = new Image()
            {
                Aspect = Aspect.AspectFit,
                Source = "cashword_logo.png",
                Scale = 1.25f
            };
            
            // Scale is applied after layout, so tablets get a visibly larger logo without changing
            // the constraint box set for it below.
            if(Device.Idiom == TargetIdiom.Tablet)
            {
                _Logo.Scale = 1.75f;
            }
            
            #endregion

            #region Menu buttons
            // PageCommand receives "Play4Prizes", "TryIt" or "BuyOnline" from these buttons and
            // must branch on those exact strings.
            _PrizeBtn = new ExButton
            {
                CommandParameter = "Play4Prizes",
                Style = AppConfig.MenuButtonStyle,
                BackgroundColor = AppConfig.TopBarColor,
                TextColor = Color.FromHex("FFF"),
                Text = "Play For Prizes"
            };
            _PrizeBtn.SetBinding<MainPageViewModel>(ExButton.CommandProperty, vm => vm.PageCommand);

            _TryBtn = new ExButton
            {
                CommandParameter = "TryIt",
                Style = AppConfig.MenuButtonStyle,
                BackgroundColor = AppConfig.TopBarColor,
                TextColor = Color.FromHex("FFF"),
                Text = "Try It"
            };
            _TryBtn.SetBinding<MainPageViewModel>(ExButton.CommandProperty, vm => vm.PageCommand);

            // Uses the alternate style and sets no colors of its own, so its look comes entirely
            // from that style.
            _BuyBtn = new ExButton
            {
                CommandParameter = "BuyOnline",
                Style = AppConfig.MenuAltButtonStyle,
                Text = "Buy Online"
            };
            _BuyBtn.SetBinding<MainPageViewModel>(ExButton.CommandProperty, vm => vm.PageCommand);
            #endregion

            #region Audio buttons
            // The view model supplies the icon and the toggle command; the "Sfx" and "Music"
            // parameters tell ToggleSoundCommand which sound to switch.
            _SfxBtn = new ExImage{CommandParameter = "Sfx"};
                
            _SfxBtn.SetBinding<MainPageViewModel>(ExImage.SourceProperty, vm => vm.SfxImageSource);
            _SfxBtn.SetBinding<MainPageViewModel>(ExImage.CommandProperty, vm => vm.ToggleSoundCommand);
            
            _MusicBtn = new ExImage{CommandParameter = "Music"};

            _MusicBtn.SetBinding<MainPageViewModel>(ExImage.SourceProperty, vm => vm.MusicImageSource);
            _MusicBtn.SetBinding<MainPageViewModel>(ExImage.CommandProperty, vm => vm.ToggleSoundCommand);

            #endregion

            #region Ad
            _Ad = new ImageAd
            {
                IndicatorColor = Color.White,
                Aspect = Aspect.Fill,
            };
            // The ad shows a loading indicator while IsAdLoading is true and sends taps to
            // AdClickCommand.
            _Ad.SetBinding<MainPageViewModel>(ImageAd.SourceProperty, vm => vm.AdInfo);
            _Ad.SetBinding<MainPageViewModel>(ImageAd.IsLoadingProperty,vm => vm.IsAdLoading);
            _Ad.SetBinding<MainPageViewModel>(ImageAd.CommandProperty, vm => vm.AdClickCommand);
            #endregion

            #region Layout
            // The bar spans the parent minus a 10-unit margin on each side, and later children
            // draw over the part of it they overlap.
            _Layout.Children.Add(_TopBar, Constraint.Constant(GeneralMargin),
                Constraint.Constant(GeneralMargin),
                Constraint.RelativeToParent(p => p.Width - 20),
                Constraint.RelativeToParent(p => p.Height - 20
                ));

            // For a 1080-wide parent the logo box runs from x 270 to 810, centered horizontally
            // and starting a sixth of the way down.
            _Layout.Children.Add(_Logo, Constraint.RelativeToParent(p => p.Width / 4),
                Constraint.RelativeToParent(p => p.Height / 6),
                Constraint.RelativeToParent(p => p.Width / 2),
                Constraint.RelativeToParent(p => p.Height / 4));

            // Three equal star rows split the 150-unit height the layout gives this grid, so each
            // button row is 50 tall.
            var _MenuLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star)}
                }
            };
            _MenuLayout.Children.Add(_PrizeBtn, 0, 0);
            _MenuLayout.Children.Add(_TryBtn, 0, 1);
            _MenuLayout.Children.Add(_BuyBtn, 0, 2);

            // With a 1080-wide parent, x is 540 - 150 = 390, so the 300-wide menu spans 390 to 690
            // and its top sits at half the parent height.
            _Layout.Children.Add(
                _MenuLayout,
                Constraint.RelativeToParent(p => p.Width / 2 - AppVersionWidth),
                Constraint.RelativeToParent(p => p.Height / 2),
                Constraint.Constant(GameBtnWidth),
                Constraint.Constant(GameBtnHeight * _MenuLayout.Children.Count)
            );

            // Two fixed 40-unit columns hold the audio icons side by side, and the star column
            // takes the remaining width.
            var _AudioLayout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(AudioBtnSize)},
                    new ColumnDefinition{Width = new GridLength(AudioBtnSize)},
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}

                },
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(AudioBtnSize)}
                }
            };
            _AudioLayout.Children.Add(_SfxBtn, 0, 0);
            _AudioLayout.Children.Add(_MusicBtn, 1, 0);

            var BuildLabel = new Label
            {
                Text = $"App Version: {Xamarin.Essentials.VersionTracking.CurrentVersion}",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            // The label is re-measured against the current parent size each time the constraints
            // are evaluated, so the badge tracks the text's real width.
            Func<RelativeLayout, double> getBuildLabelWidth = parent =>
                BuildLabel.Measure(parent.Width, parent.Height).Request.Width;

            var AppVersion = new Frame
            {
                CornerRadius = 5f,
                Padding = new Thickness(5, 0),
                BackgroundColor = Color.FromHex("b17cbd"),
                Content = BuildLabel
            };

            // X leaves 10% of the label width as slack for the frame's 5-unit side padding. Y
            // simplifies to Height minus banner height minus 40; for a 1080 by 1920 parent that is
            // 1920 - 250 - 40 = 1630, 10 units below the audio row.
            _Layout.Children.Add(AppVersion, Constraint.RelativeToParent(p => p.Width - getBuildLabelWidth(p) * 1.1),
                Constraint.RelativeToParent(p => p.Height - (p.Width * 0.23148148148148148) - GeneralMargin -
                                                 AudioBtnSize + GeneralMargin))
                ;
            _Layout.Children.Add(
                _AudioLayout,
                Constraint.Constant(GeneralMargin),
                Constraint.RelativeToParent(p => p.Height - (p.Width * 0.23148148148148148) - GeneralMargin -
                                                 AudioBtnSize),
                Constraint.RelativeToParent(p => p.Width - 20),
                Constraint.Constant(GameBtnWidth)
            );

            // The banner is full width, its height is a fixed fraction of that width, and it sits
            // flush with the bottom; a 1080-wide parent gives a 250-tall ad.
            _Layout.Children.Add(_Ad, Constraint.Constant(0),
                Constraint.RelativeToParent(p => (p.Height - (p.Width * 0.23148148148148148))),
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Width * 0.23148148148148148)
            );

            #endregion


            // Everything is hosted in the single RelativeLayout, so these constraints alone decide
            // where each control sits.
            Content = _Layout;
        }

        protected override void OnAppearing()
        {
            // The base call comes first so ExPage's own appearing logic runs before the top bar is
            // re-enabled.
            base.OnAppearing();

            // This fixes an issue with the TOPBAR not able to be pressed after jumping back from another top level page (navpage) such as Sponsor,Grand Prize, etc
            // Back --> Play For Prizes --> Sponsors --> Back --> hit a button in the topbar, this get fixed and all buttons in topbar work again. 
            if (_TopBar != null)
            {
                _TopBar.IsEnabled = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so on Android the page is not popped and
            // the "Minimize" message goes to whatever subscribes to it.
            if (Device.OS == TargetPlatform.Android)
            {
                MessagingCenter.Send("App", "Minimize");
                return true;
            }

            // Other platforms keep the default back-button handling.
            return base.OnBackButtonPressed();
        }
    }
}

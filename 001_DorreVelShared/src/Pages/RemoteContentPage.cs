/*
 * Builds a page that shows remote web content below a top bar with a back button. The constructor
 * composes a URL from the "BaseUrl" application setting and gives it to a RemoteContentViewModel
 * as Source. It binds the web view and loading overlay to that view model, so loading state,
 * script requests and navigation events go through it. A hidden network-error panel offers a
 * Refresh button that runs LoadPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreVel.Shared.ViewModels;
using SOLRANEX.Forms.MVVM.Pages;
using DorreVel.Shared.Views;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Application;
using Xamarin.Forms.Internals;
using SOLRANEX.Core.Services.Data;
using SOLRANEX.Forms;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using DorreVel.Shared.Audio;
using DorreVel.Shared.Services;
using DorreVel.Shared.Bindings;

namespace DorreVel.Shared.Pages
{
    class RemoteContentPage : ExPage
    {
        StackLayout _BadConnectionContent;
        StackLayout _Layout;
        LoadingView _LoadingView;
        TopBar _TopBar;
        ExWebView _WebView;

        /// <summary>
        /// With mcontentPage true the destination becomes the "a" query parameter of mcontent.html,
        /// otherwise it is appended to the base; base "B/" and destination "help" give
        /// "B/mcontent.html?a=help" or "B/help".
        /// </summary>
        public RemoteContentPage( string pageName, string urlDestination, bool mcontentPage = true )
        {
            NavigationPage.SetHasNavigationBar( this, false );

            Style = AppConfig.GeneralPageStyle;

            IApplicationService applicationSettings = Resolver.Resolve<IApplicationService>();

            string url = "";

            // If request a page from MContent folder
            if(mcontentPage)
            {
                // If the service did not resolve, the null-conditional yields null, which
                // String.Format writes as empty, leaving "mcontent.html?a=" plus the destination.
                url = String.Format( "{0}{1}?a={2}", applicationSettings?.RetrieveValue<string>("BaseUrl"), "mcontent.html", urlDestination );
            }
            else
            {
                url = String.Format("{0}{1}", applicationSettings.RetrieveValue<string>("BaseUrl"), urlDestination);
            }

            BindingContext = new RemoteContentViewModel() { Source = url };

            _TopBar = new TopBar()
            {
                Alignment = TextAlignment.Start,
                Title = pageName,
                BtnText = AppConfig.BackButtonText,
                Command = new Command(async () => await Navigation.PopAsync()),
                MinimumHeightRequest = 70,
                Padding = new Thickness( 0, 0, 0, 10)
            };

            // Starts hidden; LoadPage hides it again when Refresh is pressed.
            _BadConnectionContent = new StackLayout()
            {
                Padding = AppConfig.DefaultPadding,
                BackgroundColor = Color.Transparent,
                Children =
                {
                    new ExLabel()
                    {
                        Text = "A network error has occurred.\n\nPlease try again.\n",
                        FontFamily = "Tahoma",
                        HorizontalTextAlignment = TextAlignment.Center,
                        TextColor = AppConfig.MenuTextColor
                    },

                    new ExButton()
                    {
                        Command = new Command(LoadPage),
                        HorizontalOptions = LayoutOptions.Center,
                        Style = AppConfig.MenuButtonStyle,
                        Text = " REFRESH "
                    }
                },
                IsVisible = false
            };

            _WebView = new ExWebView()
            {
                BackgroundColor = AppConfig.MenuBackgroundColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Through the negating converter the web view is shown only while IsLoading is false.
            _WebView.SetBinding(ExWebView.IsVisibleProperty, "IsLoading", converter: new NegateBooleanConverter());

            // Script evaluation requests and navigation and receive events are wired to view model
            // members, so the page handles none of them itself.
            _WebView.SetBinding(ExWebView.EvalRequesterProperty, "JavascriptRequest");

            _WebView.SetBinding(ExWebView.NavigatedCommandProperty, "NavigatedCommand");
            _WebView.SetBinding(ExWebView.RecievedCommandProperty, "ReceivedCommand");

            _WebView.SetBinding(ExWebView.SourceProperty, "Source");

            _Layout = new StackLayout
            {
                Padding = AppConfig.DefaultPadding,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children = 
                {
                    _TopBar,
                    _BadConnectionContent,
                    _WebView
                }
            };

            // Spacing comes from the crossword GameConstants; this layout is the one the
            // LoadingView wraps.
            _Layout = new StackLayout
            {
                Padding = AppConfig.DefaultPadding,
                Spacing = Renderers.Games.Crossword.GameConstants.ContentSpacing,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children =
                {
                    _TopBar,
                    _BadConnectionContent,
                    _WebView
                }
            };

            _LoadingView = new LoadingView()
            {
                Content = _Layout,
                Style = AppConfig.LoadingViewStyle
            };

            // Bound to the same IsLoading as the web view's visibility, so the overlay and the web
            // view switch together.
            this._LoadingView.SetBinding(LoadingView.IsLoadingProperty, "IsLoading");

            this.Content = _LoadingView;
        }

        void LoadPage()
        {
            // Runs on the UI thread because it changes view properties: it hides the error panel,
            // turns the loading overlay on and makes the web view transparent.
            Device.BeginInvokeOnMainThread(async () => { await Task.Delay(0);
                _BadConnectionContent.IsVisible = false;
                _LoadingView.IsLoading = true;
                _WebView.Opacity = 0;
            
            });
        }
    }
}

/*
 * Page that builds a URL from the app's "BaseUrl" setting and gives it to a
 * RemoteContentViewModel. It shows that URL in a WebViewCustom bound to the view model's source,
 * loading flag, navigation, received-message and JavaScript-request properties. A top bar with a
 * back command sits above it, and a network-error panel starts hidden. A LoadingView wraps the
 * layout and follows the same IsLoading flag. InvokeAction takes a JSON string with "action" and
 * "value" keys: "link" opens an external http or https address, and "page" swaps this page in the
 * navigation stack for another page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.Pages;
using DorreVel.Shared;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using SOLRANEX.Forms.Controls;
using SOLRANEX.App.Shared.Views;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Pages;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Application;
using DorreVel.Shared.Bindings;
using Newtonsoft.Json;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Forms.Controls.Buttons;
using System.Collections.Generic;

namespace SOLRANEX.App.Shared.Pages
{
    internal class RemoteCouponContentPage : ExPage
    {
        private StackLayout _BadConnectionContent;
        private StackLayout _Layout;
        private LoadingView _LoadingView;
        private TopBar _TopBar;
        private WebViewCustom _WebView;

        /// <summary>
        /// urlDestination is appended without encoding. For example, with BaseUrl "base/" and
        /// mcontentPage true, "faq&amp;p=3" becomes "base/mcontent.html?a=faq&amp;p=3", so the text
        /// after the ampersand becomes its own query parameter. With mcontentPage false the result
        /// is just "base/faq&amp;p=3".
        /// </summary>
        public RemoteCouponContentPage(string pageName, string urlDestination, bool mcontentPage = true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Style = AppConfig.GeneralPageStyle;

            var applicationService = Resolver.Resolve<IApplicationService>();

            string url = "";

            if (mcontentPage)
            {
                url = $"{applicationService?.RetrieveValue<string>("BaseUrl")}{"mcontent.html"}?a={urlDestination}";
            }
            else
            {
                url = $"{applicationService.RetrieveValue<string>("BaseUrl")}{urlDestination}";
            }

            // The view model owns Source; the SourceProperty binding below pushes it into the web
            // view.
            BindingContext = new RemoteContentViewModel() { Source = url };

            _TopBar = new TopBar()
            {
                Alignment = TextAlignment.Start,
                Title = pageName,
                BtnText = AppConfig.BackButtonText,
                Command = new Command(async () => await this.Navigation.PopAsync()),
                MinimumHeightRequest = 50
            };

            // The panel starts hidden. Its REFRESH button runs LoadPage, which hides it again and
            // returns the page to the loading state.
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
                        Command = new Command( LoadPage),
                        HorizontalOptions = LayoutOptions.Center,
                        Style = AppConfig.MenuButtonStyle,
                        Text = " REFRESH "
                    },
                },
                IsVisible = false
            };

            _WebView = new WebViewCustom()
            {
                BackgroundColor = AppConfig.MenuBackgroundColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // NegateBooleanConverter hides the web view while IsLoading is true, leaving the
            // LoadingView overlay visible in its place.
            _WebView.SetBinding(IsVisibleProperty, "IsLoading", converter: new NegateBooleanConverter());
            _WebView.SetBinding(ExWebView.EvalRequesterProperty, "JavascriptRequest");
            _WebView.SetBinding(ExWebView.NavigatedCommandProperty, "NavigatedCommand");
            _WebView.SetBinding(ExWebView.RecievedCommandProperty, "ReceivedCommand");
            _WebView.SetBinding(ExWebView.SourceProperty, "Source");

            _Layout = new StackLayout()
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

            _Layout = new StackLayout()
            {
                Padding = AppConfig.DefaultPadding,
                Spacing = GameConstants.ContentSpacing,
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

            // The overlay and the web view follow the same IsLoading flag, so only one of them is
            // visible at a time.
            _LoadingView.SetBinding(LoadingView.IsLoadingProperty, "IsLoading");

            Content = _LoadingView;
        }

        /// <summary>
        /// Arguments that are not strings are ignored. JSON that cannot be parsed is logged and
        /// dropped, and the page stays unchanged.
        /// </summary>
        public void InvokeAction(object obj)
        {
            if (obj is string)
            {
                Dictionary<string, object> dict;
                try
                {
                    dict = JsonConvert.DeserializeObject<Dictionary<string, object>>((string)obj);
                }
                catch(Exception ex)
                {
                    SOLRANEXApplication.LogException(ex);
                    return;
                }

                // A missing action gives "", and a non-string action gives null through the as
                // cast. Both fall to the default case, which does nothing.
                string action = dict.ContainsKey("action") ? dict["action"] as string : "";
                object value = dict.ContainsKey("value") ? dict["value"] : null;

                string url;

                switch (action)
                {
                    default:
                        break;
                    case "link":
                        url = value is string ? (string)value : null;
                        if (string.IsNullOrEmpty(url))
                            return;

                        // Only absolute http or https URIs are opened. A relative path such as
                        // "/help" or another scheme such as "mailto:" returns silently.
                        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri linkUri)
                            || (linkUri.Scheme != Uri.UriSchemeHttp && linkUri.Scheme != Uri.UriSchemeHttps))
                            return;
                        
                        Device.OpenUri(linkUri);
                        return;
                    case "page":
                        string page = value is string ? (string)value : null;

                        if (string.IsNullOrEmpty(page))
                            return;

                        switch (page)
                        {
                            default:
                                return;

                            case "feedback":
                                // Navigation runs on the main thread. The new page is inserted
                                // beneath this one and this one is popped, so the new page takes
                                // this page's place instead of stacking on top. The web view is
                                // disabled during the swap and for 500 ms afterwards, then enabled
                                // again.
                                Device.BeginInvokeOnMainThread(async () => {
                                    _WebView.IsEnabled = false;
                                    Navigation.InsertPageBefore(new FeedbackPage(), this);
                                    await Navigation.PopAsync();
                                    await System.Threading.Tasks.Task.Delay(500);
                                    _WebView.IsEnabled = true;
                                });
                                break;
                            case "history":
                                Device.BeginInvokeOnMainThread(async () => {
                                    // The authentication check runs inside the main-thread
                                    // callback. A signed-out user gets an alert, and this page
                                    // stays in place.
                                    if (Resolver.Resolve<IUserService>().Authenticated)
                                    {
                                        _WebView.IsEnabled = false;
                                        Navigation.InsertPageBefore(new AccountHistoryPage(), this);
                                        await Navigation.PopAsync();
                                        await System.Threading.Tasks.Task.Delay(500);
                                        _WebView.IsEnabled = true;
                                    }
                                    else
                                    {
                                        SOLRANEXApplication.DisplayAlert("Error", "Please sign in to view your account history.", "Close");
                                    }
                                });
                                break;
                            case "rules":
                                Device.BeginInvokeOnMainThread(async () => {
                                    _WebView.IsEnabled = false;
                                    // The string passed here goes to RemoteContentPage unchanged,
                                    // including its "&p=3" suffix.
                                    Navigation.InsertPageBefore(new RemoteContentPage("Rules", "rules_3&p=3"), this);
                                    await Navigation.PopAsync();
                                    await System.Threading.Tasks.Task.Delay(500);
                                    _WebView.IsEnabled = true;
                                });
                                break;
                            case "faq":
                                Device.BeginInvokeOnMainThread(async () => {
                                    _WebView.IsEnabled = false;
                                    Navigation.InsertPageBefore(new RemoteContentPage("FAQ", "faq&p=3"), this);
                                    await Navigation.PopAsync();
                                    await System.Threading.Tasks.Task.Delay(500);
                                    _WebView.IsEnabled = true;
                                });
                                break;
                        }
                        break;
                }
            }
        }

        
        /// <summary>
        /// Only resets the view state: it hides the error panel, raises the loading overlay and
        /// makes the web view fully transparent. It does not change Source itself.
        /// </summary>
        private void LoadPage()
        {
            Device.BeginInvokeOnMainThread(async () => {
                await Task.Delay(0);
                _BadConnectionContent.IsVisible = false;
                _LoadingView.IsLoading = true;
                _WebView.Opacity = 0;
            });
        }

        /// <summary>
        /// Clears the overlay when a navigation finishes; WebViewNavigating below raises it when
        /// one starts.
        /// </summary>
        private void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            _LoadingView.IsLoading = false;
        }

        private void WebViewNavigating(object sender, WebNavigationEventArgs e)
        {
            _LoadingView.IsLoading = true;
        }

        /// <summary>
        /// Because the method is async void, an exception from PopAsync is not returned to any
        /// caller.
        /// </summary>
        private async void GoBack()
        {
            await Navigation.PopAsync();
        }
    }
}

/*
 * Tests drive the launched app through the home page, its menu, the remote content pages, the ad
 * banners and the sound toggles. They find controls in the page on top and fire their click, tap,
 * navigated and script-message events directly. Every test calls Launch first, and many set the
 * sign-in state before acting. Results are read from what the host records: the last opened URI,
 * the last alert text, the navigation stack and the cache. Shared settings a test changes, such as
 * the permission answer, the server URL variable or the cached toggles, are restored in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DorreVel.Shared.Pages;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Templates.Inputs;
using SOLRANEX.Games.Monitor;
using Xamarin.Forms;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;
using Forms = Xamarin.Forms.Platform.Android.Forms;

namespace DorreVel.Tests.Jobs
{
    public class HomeMenuTests
    {
        /// <summary>
        /// A content page's Source is this address followed by a page key and "&amp;p=3", e.g.
        /// Content + "faq&amp;p=3".
        /// </summary>
        const string Content = "https://portal.example/mcontent.html?a=";



        /// <summary>
        /// Trimming lets a label padded with spaces still match the plain text a test passes.
        /// </summary>
        static Button Button(string text) => Find<Button>(Top, b => b.Text?.Trim() == text);

        /// <summary>
        /// Raises Clicked through IButtonController, so the button's command runs as on a user tap
        /// without any renderer.
        /// </summary>
        static void Press(string text) => ((IButtonController)Button(text)).SendClicked();


        static ICachingService Cache => Resolver.Resolve<ICachingService>();

        /// <summary>
        /// Stays on the previous URI when a tap opens nothing, so a test that needs to prove
        /// nothing opened compares the count of OpenedUris instead.
        /// </summary>
        static string Opened => Forms.OpenedUris.LastOrDefault();

        /// <summary>
        /// Null whenever the top page is not bound to a RemoteContentViewModel, which lets callers
        /// fall back to the page's type name.
        /// </summary>
        static string Source => (Top.BindingContext as RemoteContentViewModel)?.Source;

        static Page OpenMenu()
        {
            // Returns the menu page so callers can later check they came back to that same
            // instance.
            Press("MENU");
            Assert.True(Until(() => Top is MenuPage));
            return Top;
        }

        // A tap on a menu button, once its view model takes taps again; true if it leaves the menu.
        static bool Tapped(string text)
        {
            // Captured before the tap, because the result is whether the top page changed away
            // from this one.
            var menu = Top;
            var button = Find<MenuButton>(menu, b => b.Text == text);
            // Without this wait, a tap made just after returning to the menu could arrive while
            // the command refuses it and be dropped.
            Assert.True(Until(() => button.Command.CanExecute(button.CommandParameter)));
            ((TapGestureRecognizer)button.GestureRecognizers[0]).SendTapped(button);
            // The short limit keeps a tap that is expected to leave the menu where it is from
            // holding the test long.
            return Until(() => Top != menu, 2);
        }

        /// <summary>
        /// Raises Navigated for a new page with the given result, as if the loaded page finished or
        /// failed to load.
        /// </summary>
        static void Loaded(WebNavigationResult result) => Find<ExWebView>(Top).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, "", result));

        // A message from the page's script, as the web view hands it on.
        static void Send(string name, string info) => Find<ExWebView>(Top).SendRecieved(new JObject { ["name"] = name, ["info"] = info });

        /// <summary>
        /// Alert texts join title and message with " | ", so a pattern such as "Error | ..." checks
        /// both at once.
        /// </summary>
        static bool Alerted(string text) => Until(() => LastAlert?.Contains(text) == true);

        /// <summary>
        /// PopAsync is not awaited; the condition the caller passes is polled until the expected
        /// page is on top.
        /// </summary>
        static void Back(Func<bool> then)
        {
            App.MainPage.Navigation.PopAsync();
            Assert.True(Until(then));
        }

        [Fact]
        public void HomePageGreetsShowsItsAdAndOpensItsPages()
        {
            Launch();
            SignIn();
            // Collects the label texts from the whole page tree, so the greeting and version can
            // sit anywhere in it.
            var texts = All(Top).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("Hello Pat!", texts);
            Assert.Contains("App Version: 1.0", texts);
            // The banner loads after the page appears, so its image is polled for rather than read
            // at once.
            Assert.True(Until(() => Home.AdInfo?.Image == "ad_main_page_3.png"));
            Find<ImageAd>(Top).SendTapped();
            Assert.Equal("https://www.example.com/cashword/promo", Opened);
            Press("Play For Prizes");
            Assert.True(Until(() => Top is EnterCodesPage));
            Back(() => Top is MainPage);
            // A back press on the home page should end the process; the handler is removed again
            // so it cannot outlive this test.
            var killed = false;
            Action kill = () => killed = true;
            Android.OS.Process.ProcessKilled += kill;
            Top.SendBackButtonPressed();
            Android.OS.Process.ProcessKilled -= kill;
            Assert.True(killed);
        }

        [Fact]
        public void MenuButtonsOpenTheContentPagesHistoryAndFeedback()
        {
            Launch();
            SignIn();
            var menu = OpenMenu();
            var opened = new List<string>();
            // Each button is tapped, whatever it opened is recorded, and the test goes back to the
            // same menu before the next tap.
            foreach (var text in new[] { "How To Play", "Prize Table", "FAQ", "Rules", "Terms & Conditions", "Account History", "Feedback" })
            {
                Assert.True(Tapped(text));
                // The five content pages record their Source; Account History and Feedback have no
                // RemoteContentViewModel, so their type names are recorded.
                opened.Add(Source ?? Top.GetType().Name);
                Back(() => Top == menu);
            }
            // For example, "How To Play" is expected to give Content + "how_to_play_3&p=3", while
            // "FAQ" gives "faq&p=3" without the "_3".
            Assert.Equal(new[] { "how_to_play_3&p=3", "prizes_3&p=3", "faq&p=3", "rules_3&p=3", "terms_of_use&p=3" }.Select(k => Content + k)
                .Concat(new[] { nameof(AccountHistoryPage), nameof(FeedbackPage) }), opened);
            // Waits until the menu's view model is no longer busy before pressing "< BACK".
            Assert.True(Until(() => !((MenuPageViewModel)menu.BindingContext).IsBusy));
            Press("< BACK");
            Assert.True(Until(() => Top is MainPage));
        }

        [Fact]
        public void MenuSkipsAccountHistoryWhileTheSessionHasLapsed()
        {
            Launch();
            // Signing out and launching again starts the app with a lapsed session, as
            // App.IsExpired then confirms.
            SignOut();
            Launch();
            Assert.True(App.IsExpired);
            OpenMenu();
            // False means the menu stayed on top after the tap.
            Assert.False(Tapped("Account History"));
        }

        [Fact]
        public void ContentPageShowsOnLoadAndFollowsItsScriptsMessages()
        {
            Launch();
            OpenMenu();
            Assert.True(Tapped("How To Play"));
            Assert.Equal(Content + "how_to_play_3&p=3", Source);
            // The web view stays hidden until the page reports a successful load.
            Assert.False(Find<ExWebView>(Top).IsVisible);
            Loaded(WebNavigationResult.Success);
            Assert.True(Find<ExWebView>(Top).IsVisible);
            var page = Top;
            // A "link" message opens its address outside the app, while a message with an unknown
            // name changes nothing, so the page stays on top.
            Send("link", "https://www.example.com/winners");
            Send("unknown", "https://www.example.com/unknown");
            Assert.True(Opened == "https://www.example.com/winners" && Top == page);
            // A "page" message swaps in another content page for its key: "rules" gives
            // "rules_3&p=3", while "faq" gives "faq&p=3".
            Send("page", "rules");
            Assert.True(Until(() => Top != page && Source == Content + "rules_3&p=3"));
            page = Top;
            Send("page", "faq");
            Assert.True(Until(() => Top != page && Source == Content + "faq&p=3"));
            Send("page", "feedback");
            // Stack[^2] is the page just below the top, so the feedback page must sit directly
            // over the menu.
            Assert.True(Until(() => Top is FeedbackPage && Stack[^2] is MenuPage));
        }

        [Fact]
        public void ContentPageGatesHistoryAndDownloadsAndClosesWhenItFailsToLoad()
        {
            Launch();
            // Signed out, the history message answers with an alert instead of opening the page.
            SignOut();
            OpenMenu();
            Assert.True(Tapped("FAQ"));
            Send("page", "history");
            Assert.True(Alerted("Error | Please sign in to view your account history."));
            try
            {
                // One denied attempt and then one granted attempt; "Yes" is queued as the reply to
                // the next dialog on each pass.
                foreach (var answer in new[] { PermissionStatus.Denied, PermissionStatus.Granted })
                {
                    PermissionsImplementation.Answer = answer;
                    Forms.Answers.Enqueue("Yes");
                    // The payload is a data URI carrying base64 bytes.
                    Send("download", "data:image/png;base64,iVBORw0KGgo=");
                    Assert.True(Alerted(answer == PermissionStatus.Granted ? "Success | Successfully downloaded" : "Error | The download was unable to complete."));
                }
                // The file the download manager completed last holds the decoded bytes of the
                // payload.
                Assert.Equal(Convert.FromBase64String("iVBORw0KGgo="), File.ReadAllBytes(Android.App.DownloadManager.Completed.Last()));
            }
            finally
            {
                // Put back to Granted even if an assertion failed, so later tests are not left
                // with a denied permission.
                PermissionsImplementation.Answer = PermissionStatus.Granted;
            }
            SignIn();
            Send("page", "history");
            // Once signed in, the same message opens Account History directly over the menu.
            Assert.True(Until(() => Top is AccountHistoryPage && Stack[^2] is MenuPage));
            Back(() => Top is MenuPage);
            Assert.True(Tapped("Rules"));
            // A failed load alerts and closes the content page, leaving the menu on top.
            Loaded(WebNavigationResult.Failure);
            Assert.True(Alerted("Error | We are currently having difficulty connecting to the server.") && Top is MenuPage);
        }

        [Fact]
        public void BuyOnlineAdAndLetsPlayOpenTheirAddresses()
        {
            Launch();
            Press("Buy Online");
            // The Buy Online page loads its own banner, separate from the home page's one.
            Assert.True(Until(() => Top is BuyOnlinePage && ((BuyOnlinePageViewModel)Top.BindingContext).AdInfo?.Image == "ad_buy_online_3.png"));
            Find<ImageAd>(Top).SendTapped();
            Assert.Equal("https://www.example.com/cashword/buy", Opened);
            // The missing-ad test shows that Let's Play stays disabled when no ad arrives, so the
            // button is polled for until it is enabled.
            Assert.True(Until(() => Button("Let's Play").IsEnabled));
            Press("Let's Play");
            Assert.Equal("https://www.example.com/cashword/play", Opened);
        }

        [Fact]
        public void AnAdTheServerLacksOpensNothingAndIsAskedForOnTheNextArrival()
        {
            Launch();
            // A new process starts without the home page's banner.
            typeof(MainPageViewModel).GetField("_AdInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Saved here so the finally block can restore it for the rest of the test and for
            // later tests.
            var shared = Environment.GetEnvironmentVariable("PORTAL_API_URL");
            // The same server under a path where it has nothing, as a server without the ads answers.
            Environment.SetEnvironmentVariable("PORTAL_API_URL", shared + "none/");
            try
            {
                // This launch asks the server's empty path for both banners.
                Launch();
                Assert.True(Until(() => !Home.IsAdLoading));
                Press("Buy Online");
                // Both loads are waited for until they finish, so the URL can be restored without
                // a late answer from the normal server.
                Assert.True(Until(() => Top is BuyOnlinePage && !((BuyOnlinePageViewModel)Top.BindingContext).IsAdLoading));
            }
            finally
            {
                // Restored before going back, so the home page's next request reaches the server
                // that has the ads.
                Environment.SetEnvironmentVariable("PORTAL_API_URL", shared);
            }
            Assert.Null(Home.AdInfo);
            var opened = Forms.OpenedUris.Count;
            // Tapping a banner that has no ad must not open anything, so the number of opened URIs
            // must stay the same.
            Find<ImageAd>(Top).SendTapped();
            Assert.Equal(opened, Forms.OpenedUris.Count);
            Assert.False(Button("Let's Play").IsEnabled);
            Press("< BACK");
            // Returning to the home page asks for its ad again, and this time it arrives.
            Assert.True(Until(() => Top is MainPage && Home.AdInfo?.Name == "main_page_3"));
        }

        // Hears what the home page tells the game.
        public class GameEar
        {
            /// <summary>
            /// Both flags start true, matching the toggles' default, so a false proves a message
            /// arrived.
            /// </summary>
            public bool Music = true, Sfx = true;
            public void onMusicToggledFromFormsPage(bool on) => Music = on;
            public void onSoundEffectsToggled(bool on) => Sfx = on;
        }

        /// <summary>
        /// Searches App.HomePage rather than Top, so it works whatever page is on top; the
        /// parameter is "Music" or "Sfx".
        /// </summary>
        static void Toggle(string which) => Find<ExImage>(App.HomePage, i => (string)i.CommandParameter == which).SendTapped();

        [Fact]
        public void SoundTogglesFlipStoreReachTheMusicAndTheGameAndOutlastLeavingTheApp()
        {
            var ear = new GameEar();
            // Subscribed before Launch so the ear hears everything the home page sends from the
            // start.
            Monitor<object>.getInstance().Subscribe(ear);
            try
            {
                Launch();
                Toggle("Music");
                Toggle("Sfx");
                // Cache.Get's second argument is the default true, so false here means both
                // toggles were stored off, reached the game, and stopped the player.
                Assert.Equal((false, false, false, false, false), (Cache.Get("MusicToggle", true), Cache.Get("SfxToggle", true), ear.Music, ear.Sfx, App.MusicPlayer.IsPlaying));
                // A fresh launch reads the stored toggles back, so both images show the off state.
                var activity = Launch();
                Assert.Equal(("btn_music_off.png", "btn_sfx_off.png"), (Home.MusicImageSource, Home.SfxImageSource));
                // The first pass keeps the music off and checks that pausing and resuming leave it
                // off; the second pass turns it on and checks that resuming starts it again.
                foreach (var on in new[] { false, true })
                {
                    if (on)
                        Toggle("Music");
                    Assert.Equal(on, App.MusicPlayer.IsPlaying && ear.Music);
                    activity.PerformPause();
                    activity.PerformStop();
                    // Stopping the activity silences the player even when the music toggle is on.
                    Assert.False(App.MusicPlayer.IsPlaying);
                    activity.PerformStart();
                    activity.PerformResume();
                    Assert.Equal(on, App.MusicPlayer.IsPlaying);
                }
            }
            finally
            {
                // Resets both toggles to true so later tests start with sound on.
                Monitor<object>.getInstance().UnSubscribe(ear);
                Cache.Set("MusicToggle", true);
                Cache.Set("SfxToggle", true);
            }
        }
    }
}

/*
 * Tests cover sign-in from Play For Prizes, failed logins, the sign-up and forgot-password links,
 * the forgot-password page, logout from the menu, and session warnings and timeouts. They drive
 * pages through host helpers and read results from the navigation stack, the user resolved from
 * IUserService, the recorded alerts, and the addresses passed to Launcher. The session tests run
 * against a second portal server on a free loopback port with short session lifetimes. For the
 * duration they swap PORTAL_API_URL to that server, then sign out, restore the variable and stop
 * the server in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.User;
using Xamarin.Forms;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;
using Forms = Xamarin.Forms.Platform.Android.Forms;
using Launcher = Xamarin.Essentials.Launcher;

namespace DorreVel.Tests.Jobs
{
    public class LoginSessionTests
    {


        /// <summary>
        /// Labels come back in tree order; Popup relies on the first one being the popup's title.
        /// </summary>
        static string[] Texts(Page page) => All(page).OfType<Label>().Select(l => l.Text).ToArray();

        static void Tap(Button button) => ((IButtonController)button).SendClicked();

        /// <summary>
        /// Assumes the view's first gesture recognizer is a TapGestureRecognizer; anything else
        /// makes the cast throw.
        /// </summary>
        static void Tap(View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);

        /// <summary>
        /// Null while no one is signed in.
        /// </summary>
        static User CurrentUser => Resolver.Resolve<IUserService>().CurrentUser;


        // Signed out, on the home page: Play For Prizes opens the login page.
        static LoginViewModel OpenLogin()
        {
            Launch();
            // Signed out, Play For Prizes leads to the login page instead of code entry.
            SignOut();
            Home.PageCommand.Execute("Play4Prizes");
            Assert.True(Until(() => Top is LogInPage));
            return (LoginViewModel)Top.BindingContext;
        }

        [Fact]
        public void LoginFromPlayForPrizesOpensCodeEntry()
        {
            OpenLogin();
            var show = Find<Button>(Top, b => b.Text == "SHOW");
            var password = Find<Entry>(Top, e => e.Placeholder == "Password");
            // Each tap on SHOW flips the button's text and the field's masking, so two taps bring
            // both back to the start.
            Tap(show);
            Assert.Equal(("HIDE", false), (show.Text, password.IsPassword));
            Tap(show);
            Assert.Equal(("SHOW", true), (show.Text, password.IsPassword));

            Find<Entry>(Top, e => e.Placeholder == "Email").Text = "player1";
            password.Text = "Cashword1!";
            // The login button's text is padded with spaces and has to match exactly.
            Tap(Find<Button>(Top, b => b.Text == " LOGIN "));
            Assert.True(Until(() => Top is EnterCodesPage));
            // The login page is no longer on the stack: code entry sits over the home page, which
            // sits over the game page.
            Assert.Equal(new[] { typeof(CrosswordGamePage), typeof(MainPage), typeof(EnterCodesPage) }, Stack.Select(p => p.GetType()));
            Assert.Equal(1, CurrentUser.Id);
            Assert.Equal("Hello Pat!", Home.Name);
            SignOut();
        }

        [Fact]
        public void FailedLoginShowsTheServersMessageAndItsLink()
        {
            var vm = OpenLogin();
            vm.Username = "player1";
            vm.Password = "wrong";
            // The queued answer picks the alert's link button, which opens the portal address.
            Forms.Answers.Enqueue("Forgot your password?");
            var opened = Launcher.Opened.Count;
            vm.LoginCommand.Execute(null);
            Assert.True(Until(() => Launcher.Opened.Count > opened));
            // Recorded alerts read "ALERT: title | message | [buttons]".
            Assert.Equal("ALERT: Error | The username or password you entered is incorrect.  | [Close, Forgot your password?]", LastAlert);
            Assert.Equal("https://portal.example/", Launcher.Opened.Last());

            // Empty fields: the same alert, closed without opening anything; the page stays usable.
            vm.Username = vm.Password = null;
            Forms.Answers.Enqueue("Close");
            var alerts = Forms.Alerts.Count;
            vm.LoginCommand.Execute(null);
            // Waits for the new alert and for the busy flag to clear, so the command can run
            // again.
            Assert.True(Until(() => Forms.Alerts.Count > alerts && !vm.IsBusy));
            Pump();
            // Still only one address opened, the one from the first alert, because "Close" opens
            // nothing.
            Assert.Equal(opened + 1, Launcher.Opened.Count);
            Assert.True(Top is LogInPage && vm.LoginCommand.CanExecute(null) && CurrentUser == null);
        }

        [Fact]
        public void SignUpAndForgotLinksOpenTheBrowser()
        {
            OpenLogin();
            Tap(Find<Hyperlink>(Top, l => l.Text == "Not a member? SIGN UP"));
            Tap(Find<Hyperlink>(Top, l => l.Text == "Forgot your password?"));
            Pump();
            // The last two opened addresses are expected in the order the links were tapped.
            Assert.Equal(new[] { "https://www.playportal.example/?NeoDL=Registration", "https://www.playportal.example/?neodl=forgotpassword" }, Launcher.Opened.TakeLast(2));
        }

        // Nothing in the app opens ForgotPasswordPage: a caller opens it modally with its view model.
        static void OpenForgotPassword()
        {
            Launch();
            // Wait blocks until the modal push completes.
            Wait(Application.Current.MainPage.Navigation.PushModalAsync(new ForgotPasswordPage { BindingContext = new ForgotPasswordViewModel() }));
        }

        static void Submit(string email)
        {
            var alerts = Forms.Alerts.Count;
            // Find without a predicate takes the first Entry, the page's email field.
            Find<Entry>(Top).Text = email;
            Tap(Find<Button>(Top, b => b.Text == " Submit "));
            // Every submit ends in an alert, so the count rising marks the end of the request.
            Assert.True(Until(() => Forms.Alerts.Count > alerts));
            Pump();
        }

        [Fact]
        public void ForgotPasswordPageSendsTheResetRequest()
        {
            OpenForgotPassword();
            Submit("player2@example.com");
            Assert.Equal("ALERT: Success! | We have sent a link to reset your password to your email address. | [Close]", LastAlert);
            // After a successful request the page closes itself.
            Assert.True(Until(() => !(Top is ForgotPasswordPage)));
        }

        [Fact]
        public void ForgotPasswordRefusesEmptyAndUnknownAddresses()
        {
            OpenForgotPassword();
            Submit("");
            Assert.Equal("ALERT: Error | Please enter a valid email. | [Close]", LastAlert);
            Submit("nobody@example.com");
            Assert.Equal("ALERT: Error | We could not find an account with that email address. | [Close]", LastAlert);
            // Errors leave the page open so the user can try again.
            Assert.IsType<ForgotPasswordPage>(Top);
        }

        [Fact]
        public void LogoutFromTheMenuSignsOutAndReturnsHome()
        {
            Launch();
            SignIn();
            Home.PageCommand.Execute("Menu");
            Assert.True(Until(() => Top is MenuPage));
            Tap(Find<MenuButton>(Top, b => b.Text == "Logout"));
            Assert.True(Until(() => LastAlert == "ALERT: Logout | You have been logged out. | [Ok]"));
            Assert.IsType<MainPage>(Top);
            Assert.Null(CurrentUser);
            // Signing out clears the greeting to an empty string, not null.
            Assert.Equal("", Home.Name);
        }

        // Runs body against a second server whose sessions last life seconds, warning warn seconds before.
        static void WithShortSession(int life, int warn, Action<Droid.MainActivity> body)
        {
            // Port 0 lets the system pick a free port; stopping the listener frees it for the
            // server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var shared = Environment.GetEnvironmentVariable("PORTAL_API_URL");
            Launch();
            // The server's session lasts life seconds and warns warn seconds before it ends.
            var server = Portal.PortalServer.Start(url, life, warn);
            try
            {
                Environment.SetEnvironmentVariable("PORTAL_API_URL", url + "/");
                // Relaunching makes the app use the new server; the activity this launch returns
                // is handed to body.
                var activity = Launch();
                // The start's calls end first: a late answer without a user would stop the session timer.
                Forms.RunUntil(() => false, TimeSpan.FromSeconds(1));
                body(activity);
            }
            finally
            {
                // Signs out while the short-session server is still up, then restores the shared
                // URL before stopping the server.
                SignOut();
                Environment.SetEnvironmentVariable("PORTAL_API_URL", shared);
                Wait(server.StopAsync());
            }
        }

        /// <summary>
        /// True once a NotificationPage is on top whose first label equals title, within the given
        /// seconds.
        /// </summary>
        static bool Popup(string title, int seconds) => Until(() => Top is NotificationPage && Texts(Top)[0] == title, seconds);

        [Fact]
        public void SessionWarnsThenTimesOutToTheHomePage()
        {
            // With a life of 4 and a warning 1 second before, the warning comes about 3 seconds
            // after sign-in, inside the 5 allowed.
            WithShortSession(4, 1, activity =>
            {
                SignIn();
                Home.PageCommand.Execute("Play4Prizes");
                Assert.True(Popup("Warning", 5));
                // Dismissing the warning keeps the session going, since another warning follows.
                Tap(Find<Button>(Top));
                Assert.True(Until(() => !(Top is NotificationPage)));
                Assert.True(Popup("Warning", 5));
                // Left alone. The main thread is held past the expiry, so the warning's closing call
                // arrives late as over a network (on loopback it may land a millisecond early).
                System.Threading.Thread.Sleep(1500);
                // After expiry the session ends with a "Logged Out" popup.
                Assert.True(Popup("Logged Out", 3));
                Pump();
                // The popup sits over the home page; the page Play For Prizes opened is gone.
                Assert.Equal(new[] { typeof(CrosswordGamePage), typeof(MainPage), typeof(NotificationPage) }, Stack.Select(p => p.GetType()));
                Assert.Null(CurrentUser);
                Tap(Find<Button>(Top));
                Assert.IsType<MainPage>(Top);
            });
        }

        [Fact]
        public void ASessionShorterThanItsWarningWarnsAtOnce()
        {
            // With a life of 2 and a warning due 5 seconds before the end, the warning time has
            // already passed, so it must appear within 1 second.
            WithShortSession(2, 5, activity =>
            {
                SignIn();
                Assert.True(Popup("Warning", 1));
            });
        }

        [Fact]
        public void ResumeKeepsTheSessionAliveAndDismissesTheWarning()
        {
            WithShortSession(4, 1, activity =>
            {
                SignIn();
                Assert.True(Popup("Warning", 5));
                activity.PerformPause();
                activity.PerformStop();
                activity.PerformStart();
                activity.PerformResume();
                // Resuming the activity dismisses the warning within half a second, and the
                // session continues to the next warning with the user still signed in.
                Assert.True(Forms.RunUntil(() => !(Top is NotificationPage), TimeSpan.FromMilliseconds(500)));
                Assert.True(Popup("Warning", 5));
                Assert.NotNull(CurrentUser);
                Tap(Find<Button>(Top));
                Assert.True(Until(() => !(Top is NotificationPage)));
            });
        }
    }
}

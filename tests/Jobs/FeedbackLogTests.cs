/*
 * Feedback and the event log are checked against the app's logging service, the analytics
 * recorders and the host's alert list. OpenFeedback reaches the form through the home menu, and
 * Submit clears the alerts before running the command, so LastAlert belongs to that submission.
 * Crash raises the process's unhandled-exception event and returns the Fatal row it logs.
 * NextStart relaunches the app, answers the crash question when it appears, and captures the log
 * service's response event, if one comes. One test points the portal at a local listener that
 * accepts connections but never answers, to show that the log stays unsynced after a failed sync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.ExceptionServices;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Services.Mobile;
using DorreVel.Shared.ViewModels;
using Flurry.Analytics;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using Xunit;
using AppCenterEvents = Microsoft.AppCenter.Analytics.Analytics;
using Forms = Xamarin.Forms.Platform.Android.Forms;
using static DorreVel.Tests.Jobs.AppHost;

namespace DorreVel.Tests.Jobs
{
    public class FeedbackLogTests
    {
        /// <summary>
        /// Only this prefix of the crash question is compared, through StartsWith.
        /// </summary>
        const string CrashAsk = "ALERT: Error | The application recorded a crash";

        [Fact]
        public void FeedbackFromTheMenuSendsTheSignedInUsersMessage()
        {
            Launch();
            SignIn();
            var vm = OpenFeedback();
            // When signed in, name and email come from the account and the fields cannot be
            // edited.
            Assert.Equal(("Pat Rivers", "player1@example.com", false), (vm.Name, vm.Email, vm.IsEnabled));
            // Opening the form records a page-view event whose Page value is Feedback.
            Assert.Equal("Page View", AppCenterEvents.Events.Last().Key);
            Assert.Equal("Feedback", AppCenterEvents.Events.Last().Value["Page"]);

            vm.Message = "The app is fun.";
            // A message without a subject is stopped by validation; after a successful send, both
            // subject and message are cleared.
            Submit(vm, "ALERT: Error | The Subject field is required. | [Close]");
            vm.Subject = "Hello";
            Submit(vm, "ALERT: Success | Thank you! Your feedback has been sent. | [Close]");
            Assert.Equal(("", ""), (vm.Subject, vm.Message));
            SignOut();
        }

        [Fact]
        public void FeedbackChecksAGuestsFieldsAndFillsThemAtSignIn()
        {
            Launch();
            SignOut();
            var vm = OpenFeedback();
            // As a guest the fields start empty and can be edited.
            Assert.Equal(("", "", true), (vm.Name, vm.Email, vm.IsEnabled));
            (vm.Subject, vm.Message) = ("Hello", "Hi.");
            Submit(vm, "ALERT: Error | The Name field is required. | [Close]");
            (vm.Name, vm.Email) = ("Pat", "pat@example");
            Submit(vm, "ALERT: Error | A valid email is required. | [Close]");

            SignIn();
            // Signing in fills the open form's fields, and signing out empties them and makes them
            // editable again, so the view model follows the session while it is shown.
            Assert.Equal(("Pat Rivers", "player1@example.com", false), (vm.Name, vm.Email, vm.IsEnabled));
            SignOut();
            Assert.Equal(("", "", true), (vm.Name, vm.Email, vm.IsEnabled));
        }

        [Fact]
        public void AnUnhandledExceptionIsAskedAboutAtTheNextStartAndSendSyncsTheLog()
        {
            Launch();
            var log = Resolver.Resolve<IMobileService>();
            var session = log.SessionID;
            // The current session id matches the one stamped on the latest OnStart row.
            Assert.Equal(session, log.FetchAll().Last(e => e.EventKey == "OnStart").SessionID);
            var crash = Crash(log, "Crash for the report");
            // Ids already synced before the relaunch, so the rows synced by Send can be told
            // apart.
            var before = log.FetchAll().Where(e => e.Synced).Select(e => e.EventID).ToList();

            var synced = NextStart(log, "Send");
            Assert.Contains(Forms.Alerts, a => a.StartsWith(CrashAsk));
            Assert.True(Until(() => log.FetchUnsynced().Count == 0));
            // Every row left unsynced (the start's purge keeps the last 8 sessions) is sent and marked, the crash among them.
            var sent = log.FetchAll().Where(e => e.Synced && !before.Contains(e.EventID)).ToList();
            // The reply's single message counts the newly synced rows; twelve such rows would give
            // "Received 12 events.".
            Assert.Equal($"Received {sent.Count} events.", synced?.Messages.Single().Message);
            Assert.Contains(sent, e => e.EventID == crash.EventID);
            // Each launch raises the session id by one.
            Assert.Equal(session + 1, log.SessionID);
            Assert.Equal(session + 1, log.FetchAll().Last(e => e.EventKey == "OnStart").SessionID);
        }

        [Fact]
        public void CancelOrAFailedSendLeavesTheLogUnsynced()
        {
            Launch();
            var log = Resolver.Resolve<IMobileService>();
            var kept = Crash(log, "Crash kept");
            // Cancel sends nothing: no response arrives within one second, so NextStart returns
            // null.
            Assert.Null(NextStart(log, "Cancel", 1));
            Assert.Contains(Forms.Alerts, a => a.StartsWith(CrashAsk));

            var failed = Crash(log, "Crash not sent");
            var url = Environment.GetEnvironmentVariable("PORTAL_API_URL");
            // A server that takes the calls and answers none until it drops them.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var held = new List<TcpClient>();
            var heard = "";
            // Port 0 let the system pick a free port, which is read back from LocalEndpoint for
            // the portal address.
            Environment.SetEnvironmentVariable("PORTAL_API_URL", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
            try
            {
                // A failed post raises no answer event; the rows stay unsynced, and a tap logged while it waited stays too.
                Assert.Null(NextStart(log, "Send", 0));
                Assert.Contains(Forms.Alerts, a => a.StartsWith(CrashAsk));
                Assert.True(Until(() =>
                {
                    while (server.Pending()) held.Add(server.AcceptTcpClient());
                    foreach (var c in held.Where(c => c.Available > 0))
                        heard += Encoding.ASCII.GetString(new BinaryReader(c.GetStream()).ReadBytes(c.Available));
                    return heard.Contains("POST /app/sync");
                }));
                // Two toggles log a Settings row while the post hangs and leave the setting as it
                // was.
                Home.ToggleSoundCommand.Execute("Sfx");
                Home.ToggleSoundCommand.Execute("Sfx");
                var tapped = log.FetchLast();
                Assert.Equal("Settings", tapped.EventKey);
                // Closing the held connections makes the waiting post fail.
                held.ForEach(c => c.Close());
                // Both crash rows are still unsynced after the failure.
                Assert.True(Until(() => log.FetchUnsynced().Count(e => e.EventID == kept.EventID || e.EventID == failed.EventID) == 2));
                Pump();
                Assert.Contains(log.FetchUnsynced(), e => e.EventID == tapped.EventID);
            }
            finally
            {
                server.Stop();
                Environment.SetEnvironmentVariable("PORTAL_API_URL", url);
            }
            Launch();
            // A further start shows no crash question, although the rows of those crashes were
            // left unsynced.
            Assert.DoesNotContain(Forms.Alerts, a => a.StartsWith(CrashAsk));
        }

        [Fact]
        public void StartAndATapReachFlurryAppCenterAndTheLogWithTheirData()
        {
            Launch();
            // The last recorded Flurry Init call must carry exactly the configured key text.
            Assert.Equal("Init(<FLURRY_API_KEY>)", FlurryAgent.Calls.Last(c => c.StartsWith("Init(")));
            var home = (MainPageViewModel)Top.BindingContext;
            var log = Resolver.Resolve<IMobileService>();
            // If the sound-effects image currently shows on, one toggle turns it Off; otherwise it
            // turns it On.
            var toggled = home.SfxImageSource == "btn_sfx_on.png" ? "Off" : "On";

            home.ToggleSoundCommand.Execute("Sfx");
            try
            {
                Assert.Equal("Toggle Sfx", AppCenterEvents.Events.Last().Key);
                Assert.Equal(toggled, AppCenterEvents.Events.Last().Value["Toggled"]);
                var row = log.FetchLast();
                Assert.Equal(("Settings", log.SessionID), (row.EventKey, row.SessionID));
                // The row stores the toggle as JSON, for example {"Toggled":"Off"}.
                Assert.Equal("{\"Toggled\":\"" + toggled + "\"}", row.Data);
            }
            finally
            {
                // A second toggle restores the setting whatever the assertions did.
                home.ToggleSoundCommand.Execute("Sfx");
            }
        }

        // The menu's Feedback button, as a tap on the home page's MENU and then on it does.
        static FeedbackPageViewModel OpenFeedback()
        {
            // Starts from home; the menu and then the feedback page must each be on top before the
            // next command runs.
            Assert.True(Until(() => Top is MainPage));
            ((MainPageViewModel)Top.BindingContext).PageCommand.Execute("Menu");
            Assert.True(Until(() => Top is MenuPage));
            ((MenuPageViewModel)Top.BindingContext).NavigationCommand.Execute("Feedback");
            Assert.True(Until(() => Top is FeedbackPage));
            return (FeedbackPageViewModel)Top.BindingContext;
        }

        static void Submit(FeedbackPageViewModel vm, string alert)
        {
            // Clearing first means LastAlert can only be this submission's alert.
            Forms.Alerts.Clear();
            vm.Command.Execute("Submit");
            Assert.True(Until(() => LastAlert != null && !vm.IsBusy));
            Assert.Equal(alert, LastAlert);
        }

        // Raises the process's unhandled-exception event, which the app's handler logs as Fatal.
        static MobileEvent Crash(IMobileService log, string message)
        {
            // The event is raised directly, without a throw. Its row is read right after, so the
            // handler must have logged it by the time the call returns.
            ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent(new InvalidOperationException(message));
            var fatal = log.FetchLast();
            Assert.Equal((MobilePriority.Fatal, "UnhandledException", message), (fatal.Priority, fatal.EventKey, fatal.Details));
            Assert.Contains("InvalidOperationException", fatal.Exception);
            return fatal;
        }

        // Starts the app again, answers the crash alert, and returns the log service's answer, if any.
        static ApiResponse NextStart(IMobileService log, string answer, int seconds = 10)
        {
            ApiResponse synced = null;
            var received = false;
            // Only responses sent by the log service itself count, and the reply and the flag are
            // set together.
            EventHandler<ApiResponse> heard = (s, r) => { if (s == log) (synced, received) = (r, true); };
            // The answer is queued only when the crash question appears, so other alerts during
            // start get no answer from here.
            Action<string> shown = text => { if (text.StartsWith(CrashAsk)) Forms.Answers.Enqueue(answer); };
            ((AApiService)log).ApiResponseRecieved += heard;
            Forms.AlertShown += shown;
            try
            {
                Launch();
                // The result of Until is ignored: if no response comes in time, synced stays null
                // and is returned.
                Until(() => received, seconds);
            }
            finally
            {
                ((AApiService)log).ApiResponseRecieved -= heard;
                // Both handlers are detached in finally so later launches are not answered or
                // listened to by this call.
                Forms.AlertShown -= shown;
            }
            return synced;
        }
    }
}

// Starts the server stand-in on a free loopback port and the app through MainActivity, as the
// host does (example/ does the same by hand); tests drive pages by their commands and bound
// properties and pump the main-thread queue as the device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DorreVel.Droid;
using System.Threading.Tasks;
using CocosSharp;
using DorreVel.Shared;
using DorreVel.Shared.ViewModels;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.User;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Forms = Xamarin.Forms.Platform.Android.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DorreVel.Tests.Jobs
{
    static class AppHost
    {
        static Microsoft.AspNetCore.Builder.WebApplication _Portal;

        // The server and the app's folders are the process's own: started once, before the first launch.
        static void StartPortal()
        {
            if (_Portal != null)
                return;
            var home = Path.Combine(Path.GetTempPath(), "dorrevel-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Environment.SetEnvironmentVariable("PORTAL_API_URL", url);
            _Portal = Portal.PortalServer.Start(url.TrimEnd('/'));
        }

        // Starts the app as Android does: a new activity through OnCreate, OnStart and OnResume.
        public static MainActivity Launch()
        {
            StartPortal();
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            Forms.Alerts.Clear();
            Forms.Answers.Clear();
            var activity = new MainActivity();
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            Pump();
            return activity;
        }

        public static Shared.App App => Shared.App.Instance;

        public static Page[] Stack
        {
            get
            {
                var nav = Application.Current.MainPage.Navigation;
                return nav.NavigationStack.Concat(nav.ModalStack).Concat(PopupNavigation.Instance.PopupStack).ToArray();
            }
        }

        public static Page Top => Stack.Last();

        public static void Pump() => Forms.Pump(TimeSpan.FromMilliseconds(50));

        // Pumps until done holds; false after the time is up.
        public static bool Until(Func<bool> done, int seconds = 10) => Forms.RunUntil(done, TimeSpan.FromSeconds(seconds));

        public static string LastAlert => Forms.Alerts.LastOrDefault();

        public static MainPageViewModel Home => (MainPageViewModel)App.HomePage.BindingContext;

        public static IGamesService GamesApi => Resolver.Resolve<IGamesService>();

        // The page's elements, itself first, and the first of type T that matches.
        public static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));

        public static T Find<T>(Page page, Func<T, bool> match = null) where T : Element => All(page).OfType<T>().First(x => match == null || match(x));

        // The running game view and the nodes of a scene graph, each once.
        public static CCGameView View => InteractiveGameViewModel.MainGameView;

        public static IEnumerable<CCNode> Nodes(CCNode n) => new[] { n }.Concat(n.Children.SelectMany(Nodes)).Distinct();

        // Signs a user of the server's data in or out through the user service, as a finished login or logout leaves it.
        public static void SignIn(string user = "player1", string password = "Cashword1!") => Wait(Resolver.Resolve<IUserService>().Authenticate(user, password, true));

        public static void SignOut() => Wait(Resolver.Resolve<IUserService>().UnAuthenticate(true));

        public static T Get<T>(Task<T> task) { Wait(task); return task.Result; }

        public static void Wait(Task task) => Xunit.Assert.True(Until(() => task.IsCompleted) && !task.IsFaulted, task.Exception?.ToString());
    }
}

/*
 * Hosts the shared Xamarin.Forms app in a portrait, fullscreen Android activity that can also be
 * opened by browsable view intents using the custom data scheme declared on it. On creation it
 * sets the toolbar and tab layouts, zeroes the Forms status bar height by reflection, and fills
 * the IOC container with configuration values if the container is not yet set. It then starts
 * Flurry, Forms, the popup plugin and the shared App. SetupFlurry reads its key from the
 * application service, so SetupIOC has to run before it. The lifecycle overrides open and close
 * Flurry sessions, and permission results are passed on to the permissions plugin.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using SOLRANEX.Forms.Android;
using Xamarin.Forms;
using SOLRANEX.Core.Services.Application;
using SOLRANEX.Core.IOC;
using Android.Util;
using Flurry.Analytics;
using System.Reflection;
using SOLRANEX.Core.Services.Exceptions;
using Xamarin.Forms.Platform.Android;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace DorreVel.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = true), IntentFilter(new[] { Android.Content.Intent.ActionView },
            Categories = new[] { Android.Content.Intent.ActionView, Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
            DataScheme = "ixvotec")]
    public class MainActivity : SOLRANEXAppCompactActivity
    {
        static readonly string TAG = "X:" + typeof(MainActivity).Name;
        private bool _SetupHockeyApp;

        protected override void OnCreate(Bundle bundle)
        {
            // These static layout ids are assigned before base.OnCreate so that the Forms activity
            // can use them when it builds its toolbar and tabs.
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            CrossCurrentActivity.Current.Init(this, bundle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Fullscreen;

            // Fix for https://github.com/xamarin/Xamarin.Forms/issues/12167
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                // The field is private to FormsAppCompatActivity, so it is found by name; if the
                // lookup returns null, the activity carries on without the change.
                var field = typeof(FormsAppCompatActivity).GetField("_statusBarHeight", BindingFlags.NonPublic | BindingFlags.Instance);

                if (field != null)
                {
                    field.SetValue(this, 0);
                }
            }
            // A recreated activity can run in a process whose container is already set, so
            // AutoLoad and the configuration values are applied only once.
            if (!Resolver.IsSet)
            {
                SetupIOC();
            }
            base.OnCreate(bundle);

            this.SetupFlurry();

            Forms.Init(this, bundle);
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);

            LoadApplication(new Shared.App());

            Log.Debug(TAG, "MainActivity is loaded.");
            // A recreated activity replaces the subscription rather than adding one.
            MessagingCenter.Unsubscribe<string>("App", "Minimize");
            // The "Minimize" message ends the whole process by its own pid instead of moving the
            // activity to the background.
            MessagingCenter.Subscribe<string>("App", "Minimize", (sender) => {

                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            });

        }

        protected override void OnStart()
        {
            base.OnStart();
            // A Flurry session is opened in OnStart and again in OnResume, and closed in OnStop.
            FlurryAgent.OnStartSession(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            FlurryAgent.OnStartSession(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
            FlurryAgent.OnEndSession(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }


        private void SetupFlurry()
        {
            // This resolve depends on SetupIOC having stored "FlurryKey" earlier in OnCreate.
            IApplicationService appService = Resolver.Resolve<IApplicationService>();

            FlurryAgent.SetLogEnabled(true);
            FlurryAgent.SetLogEvents(true);
            FlurryAgent.SetLogLevel(Android.Util.LogPriority.Verbose);
            FlurryAgent.Init(this, appService.RetrieveValue<string>("FlurryKey"));
        }

        // AutoLoad has to run first so that IApplicationService can be resolved; each SetValue
        // returns the service, which is what lets the calls be chained. "Version" is taken from
        // the installed package's version name.
        private void SetupIOC()
        {
            Resolver.AutoLoad();
            var context = this.ApplicationContext;
            var packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            string versionName = packageInfo.VersionName;

            Resolver.Resolve<IApplicationService>()
                .SetValue("User-Agent", "Cashword")
                .SetValue("BaseUrl", "https://portal.example/")
                .SetValue("ApiUrl", "https://portal.example/api.php/")
                .SetValue("ConsumerKey", "<CONSUMER_KEY>")
                .SetValue("PublicKey", "<PUBLIC_KEY>")
                .SetValue("SecretKey", "<SECRET_KEY>")
                .SetValue("SecretKeyApp", "<SECRET_KEY_APP>")
                .SetValue("FlurryKey", "<FLURRY_API_KEY>")
                .SetValue("Version", versionName)
                .SetApplicationState(ApplicationState.Released);
        }



        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // The permissions plugin is handed the results before the base activity handles them.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}

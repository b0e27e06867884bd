// Stand-in of Android's Context: the application context, the package's name and manager, and
// the connectivity service.
using Android.App;
using Android.Content.PM;
using Android.Net;

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public Context ApplicationContext => Android.App.Application.Context;

        public string PackageName => "com.dorrevel.cashword";

        public PackageManager PackageManager { get; } = new PackageManager();

        public object GetSystemService(string name) => name == ConnectivityService ? new ConnectivityManager() : null;
    }
}

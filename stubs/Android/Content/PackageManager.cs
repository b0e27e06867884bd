// Stand-in of Android's PackageManager (Android.Content.PM): the installed package's version,
// the permission result values and the screen orientation values.
namespace Android.Content.PM
{
    public class PackageManager
    {
        // The installed package's version name; VersionTracking.CurrentVersion reads the same.
        public static string VersionName = "1.0";

        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionName = VersionName };
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

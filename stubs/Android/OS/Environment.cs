// Stand-in of Android's Environment: the shared storage folders live under StorageRoot, a folder
// in the temporary directory unless a test points it elsewhere.
using System.IO;

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static string StorageRoot = Path.Combine(Path.GetTempPath(), "android-storage");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(StorageRoot, type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}

// Stands in for the two Xamarin.Essentials calls the app makes (the served package only throws off
// a device): Launcher opens the device's browser (the address is recorded in Opened and printed),
// VersionTracking gives the installed package's version.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static readonly List<string> Opened = new List<string>();

        public static Task<bool> TryOpenAsync(string uri)
        {
            Console.WriteLine("BROWSER: " + uri);
            lock (Opened)
            {
                Opened.Add(uri);
            }
            return Task.FromResult(true);
        }
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Android.Content.PM.PackageManager.VersionName;
    }
}

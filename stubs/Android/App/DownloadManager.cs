// Stand-in of Android's DownloadManager: a finished download is recorded (Completed) and written
// to the console, as the notification would show it.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class DownloadManager
    {
        public static readonly List<string> Completed = new List<string>();

        public static DownloadManager FromContext(Context context) => new DownloadManager();

        public long AddCompletedDownload(string title, string description, bool isMediaScannerScannable, string mimeType, string path, long length, bool showNotification)
        {
            Console.WriteLine($"DOWNLOAD: {title} | {description} | {path} ({length} bytes)");
            lock (Completed)
            {
                Completed.Add(path);
                return Completed.Count;
            }
        }
    }
}

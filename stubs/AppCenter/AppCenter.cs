// Stand-in of Microsoft App Center (analytics and crash reporting): what it is given is recorded,
// nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        // The services started, by type name.
        public static readonly List<string> Started = new List<string>();

        public static void Start(string appSecret, params Type[] services)
        {
            lock (Started)
            {
                foreach (var service in services)
                {
                    Started.Add(service.Name);
                }
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, string>>> Events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Events)
            {
                Events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    // Only started (typeof); the app reports no error through it.
    public static class Crashes
    {
    }
}

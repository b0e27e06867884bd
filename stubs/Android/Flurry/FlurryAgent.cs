// Stand-in of Flurry's analytics agent (Flurry.Analytics.FlurryAgent): every call is recorded in Calls.
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Flurry.Analytics
{
    public static class FlurryAgent
    {
        public static readonly List<string> Calls = new List<string>();

        static void Record(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }

        /// <summary>
        /// Each call is only recorded in Calls. Nothing is sent to Flurry's service, unlike the
        /// real agent.
        /// </summary>
        public static void Init(Context context, string apiKey) => Record($"Init({apiKey})");
        public static void OnStartSession(Context context) => Record("OnStartSession");
        public static void OnEndSession(Context context) => Record("OnEndSession");
        public static void SetLogEnabled(bool enabled) => Record($"SetLogEnabled({enabled})");
        public static void SetLogEvents(bool enabled) => Record($"SetLogEvents({enabled})");
        public static void SetLogLevel(LogPriority level) => Record($"SetLogLevel({level})");
        public static void EndTimedEvent(string id) => Record($"EndTimedEvent({id})");
    }
}

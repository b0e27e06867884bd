/*
 * Sends analytics events to App Center Analytics and exposes them as IAnalyticsService. Only plain
 * events are recorded: both string overloads build a Properties object and go through
 * TrackEvent(Properties), which checks the id and passes the values on. Timed events, ending them,
 * exception logging and session pause and resume have empty bodies and do nothing.
 */
using System;
using System.Collections.Generic;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services;
using SOLRANEX.Core.Services.Analytics;
using SOLRANEX.Core.Services.Logging;
using SOLRANEX.Core.Validation;
using Microsoft.AppCenter.Analytics;

namespace DorreVel.Shared.Services.Analytics
{
    public class MicrosoftAnalyticsService : AService, IAnalyticsService
    {
        public override Type IService => typeof(IAnalyticsService);

        public void EndTimedEvent(string id)
        {

        }

        public void LogException(Exception exception)
        {

        }

        public void LogException(Exception exception, string message)
        {

        }

        public void PauseSession(object obj)
        {
            
        }

        public void ResumeSession(object obj)
        {

        }

        public void TrackEvent(Properties properties)
        {
            // The contract check throws ArgumentException when the id is null or empty, before
            // anything reaches App Center.
            SOLRANEXContract.Requires<ArgumentException>(string.IsNullOrEmpty(properties.Id) == false, "Properties ID cannot be null or emtpy");

            // A dictionary that is absent or has zero entries is treated the same as none at all.
            if (properties.Values != null && properties.Values.Count > 0)
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(properties.Id, properties.Values);
            }
            else
            {
                // The event is sent with null properties, so it carries only its name.
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(properties.Id, null);
            }
        }

        public void TrackEvent(string id)
        {
            TrackEvent(new Properties(id));
        }

        public void TrackEvent(string id, Dictionary<string, string> properties)
        {
            TrackEvent(new Properties(id, properties));
        }

        public void TrackTimedEvent(Properties properties)
        {

        }

        public void TrackTimedEvent(string id)
        {

        }

        public void TrackTimedEvent(string id, Dictionary<string, string> properties)
        {

        }
    }
}

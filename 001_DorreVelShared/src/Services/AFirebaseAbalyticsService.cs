/*
 * Abstract base for an analytics service that reports IAnalyticsService as its service interface.
 * The id-based TrackEvent and TrackTimedEvent overloads wrap their arguments in a Properties
 * object and forward to the abstract Properties overloads, so a subclass implements recording only
 * once. Ending timed events, exception logging and session pause and resume are left wholly to
 * subclasses.
 */
using System;
using System.Collections.Generic;
using SOLRANEX.Core.Services;
using SOLRANEX.Core.Services.Analytics;

namespace DorreVel.Shared.Services
{
    public abstract class AFirebaseAbalyticsService : AService, IAnalyticsService
    {
        public override Type IService => typeof(IAnalyticsService);
        /// <summary>
        /// Both id-based overloads here end in the abstract TrackEvent(Properties) that the
        /// subclass supplies.
        /// </summary>
        public void TrackEvent(string id)
        {
            TrackEvent(new Properties(id));
        }

        public void TrackEvent(string id, Dictionary<string, string> properties)
        {
            TrackEvent(new Properties(id, properties));
        }
        public abstract void EndTimedEvent(string id);
        public void TrackTimedEvent(string id)
        {
            TrackTimedEvent(new Properties(id));
        }

        public void TrackTimedEvent(string id, Dictionary<string, string> properties)
        {
            TrackTimedEvent(new Properties(id, properties));
        }

        public abstract void LogException(Exception exception);
        public abstract void LogException(Exception exception, string message);
        public abstract void PauseSession(object obj);
        public abstract void ResumeSession(object obj);
        public abstract void TrackEvent(Properties properties);
        public abstract void TrackTimedEvent(Properties properties);
    }
}

/*
 * Abstract base for a Flurry-backed analytics service exposed as IAnalyticsService. The id-based
 * overloads build Properties and forward to the abstract Properties overloads that subclasses
 * implement. EndTimedEvent is handled here by calling FlurryAgent directly with the same id.
 * Logging exceptions and pausing or resuming sessions remain abstract.
 */
using System;
using System.Collections.Generic;
using Flurry.Analytics;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services;
using SOLRANEX.Core.Services.Analytics;

namespace DorreVel.Shared.Services
{
    public abstract class AFlurryAnalyticsService : AService, IAnalyticsService
    {
        public override Type IService => typeof(IAnalyticsService);

        /// <summary>
        /// The event is ended by id alone, so the id must match the one given when the timed event
        /// was started.
        /// </summary>
        public void EndTimedEvent(string id) => FlurryAgent.EndTimedEvent(id);

        public void TrackEvent(string id)
        {
            TrackEvent(new Properties(id));
        }

        public void TrackEvent(string id, Dictionary<string, string> properties)
        {
            TrackEvent(new Properties(id, properties));
        }
        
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

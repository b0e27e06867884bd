// Replaces the maker's framework (SOLRANEX.Core): the analytics contract the app's analytics
// services implement; SOLRANEXApplication's Track*/PageView/LogException go to each of them.
using System.Collections.Generic;

namespace SOLRANEX.Core.Services.Analytics
{
	public interface IAnalyticsService
	{
		void EndTimedEvent(string id);
		void LogException(System.Exception exception);
		void LogException(System.Exception exception, string message);
		void PauseSession(object obj);
		void ResumeSession(object obj);
		void TrackEvent(Properties properties);
		void TrackEvent(string id);
		void TrackEvent(string id, Dictionary<string, string> properties);
		void TrackTimedEvent(Properties properties);
		void TrackTimedEvent(string id);
		void TrackTimedEvent(string id, Dictionary<string, string> properties);
	}

	/// <summary>
	/// An event name with its optional values.
	/// </summary>
	public class Properties
	{
		public Properties(string id) : this(id, null)
		{
		}

		public Properties(string id, Dictionary<string, string> values)
		{
			Id = id;
			Values = values;
		}

		public string Id { get; }

		public Dictionary<string, string> Values { get; }
	}
}

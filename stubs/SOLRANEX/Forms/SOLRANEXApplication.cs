// Replaces the maker's framework (SOLRANEX.Forms): the application base. Its statics send events,
// page views and exceptions to every registered IAnalyticsService and show alerts on the main page.
using System.Collections.Generic;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Analytics;

namespace SOLRANEX.Forms
{
	public abstract class SOLRANEXApplication : Xamarin.Forms.Application
	{
		private static IEnumerable<IAnalyticsService> Analytics => Resolver.ResolveAll<IAnalyticsService>();

		public static void TrackEvent(string id)
		{
			foreach (var analytics in Analytics)
				analytics.TrackEvent(id);
		}

		public static void TrackEvent(string id, Dictionary<string, string> parameters)
		{
			foreach (var analytics in Analytics)
				analytics.TrackEvent(id, parameters);
		}

		public static void TrackTimedEvent(string id, Dictionary<string, string> parameters)
		{
			foreach (var analytics in Analytics)
				analytics.TrackTimedEvent(id, parameters);
		}

		public static void EndTimedEvent(string id)
		{
			foreach (var analytics in Analytics)
				analytics.EndTimedEvent(id);
		}

		/// <summary>
		/// Sent as the event "Page View" with the page's name under "Page".
		/// </summary>
		public static void PageView(string name)
		{
			TrackEvent("Page View", new Dictionary<string, string> { { "Page", name } });
		}

		public static void LogException(System.Exception exception)
		{
			foreach (var analytics in Analytics)
				analytics.LogException(exception);
		}

		public static void LogException(System.Exception exception, string message)
		{
			foreach (var analytics in Analytics)
				analytics.LogException(exception, message);
		}

		/// <summary>
		/// Shows the alert on the main page from the main thread; callers do not wait for it.
		/// </summary>
		public static void DisplayAlert(string title, string message, string cancel)
		{
			Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Current?.MainPage?.DisplayAlert(title, message, cancel));
		}
	}

	public static class ObjectExtensions
	{
		public static T As<T>(this object obj) where T : class
		{
			return obj as T;
		}
	}

	/// <summary>
	/// The named chunks of a game's texts, e.g. the end-of-game dialog's lines.
	/// </summary>
	public abstract class AbstractGameMessage
	{
		public Dictionary<string, string> Chunked { get; set; }
	}
}

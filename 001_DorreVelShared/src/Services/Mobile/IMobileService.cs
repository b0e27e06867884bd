/*
 * Contract for the per-session event log and its upload. Callers read SessionID, record events
 * with one of the Log overloads, drive sessions through OnStart, OnSleep and OnResume, and push
 * pending rows with Sync. The fetch methods read back the stored MobileEvent rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRANEX.Core.Services.Api;

namespace DorreVel.Shared.Services.Mobile
{
	public interface IMobileService : IApiService
	{
		int SessionID { get; }

		IList<MobileEvent> FetchAll();

		MobileEvent FetchLast();

		IList<MobileEvent> FetchUnsynced();

		bool Log(string eventKey, string details, bool status = false, MobilePriority priority = MobilePriority.Debug);

		bool Log(string eventKey, string details, object data, bool status = false, MobilePriority priority = MobilePriority.Debug);

		bool Log(string eventKey, string details, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug);

		bool Log(string eventKey, string details, object data, string exception, bool status = false, MobilePriority priority = MobilePriority.Debug);

		bool Log(string eventKey, string details, object data, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug);

		void OnResume();

		void OnSleep();

		void OnStart();

		Task<ApiResult> Sync();
	}
}

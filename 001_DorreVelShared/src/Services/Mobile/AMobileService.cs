/*
 * Keeps a local SQLite log of app events grouped by session and uploads the unsynced ones to the
 * server. The constructor opens the database file named by the subclass's _DatabasePath, creates
 * the MobileEvent table and restores the highest stored SessionID. OnStart then increments that
 * id, so the constructor must run before any session begins. Every Log overload builds a
 * MobileEvent and ends in _Log, which stamps the current SessionID and inserts the row. Sync reads
 * rows with Synced false, posts them, and writes the flag back only on a 200 response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Serialization;
using SQLite;

namespace DorreVel.Shared.Services.Mobile
{
    public abstract class AMobileService : AApiService, IMobileService
    {
        protected readonly SQLiteConnection _Database;

        /// <summary>
        /// Subclasses return the full file path for the given database name. This is called from
        /// the base constructor, before the subclass constructor body runs, so it must not depend
        /// on state set there.
        /// </summary>
        protected abstract string _DatabasePath(string filename);

        public AMobileService() : base()
        {
            this.SessionID = 0;

            try
            {
                string path = this._DatabasePath("CashwordLogs.db3");

                this._Database = new SQLiteConnection(path, true);
                // CreateTable leaves an existing table's rows in place, so the log survives
                // restarts.
                this._Database.CreateTable<MobileEvent>();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                throw e;
            }

            //Restore SessionID from DB
            var lastEvent = this._Database.Table<MobileEvent>().OrderByDescending(m => m.SessionID).FirstOrDefault();
            // With an empty table SessionID stays 0, so the first OnStart makes it 1. If the
            // stored rows go up to session 5, the next OnStart gives 6.
            if (lastEvent != null)
            {
                this.SessionID = lastEvent.SessionID;
            }
        }

        public override Type IService => typeof(IMobileService);
        public int SessionID { get; private set; }

        private bool _Log(MobileEvent mobileEvent)
        {
            // Overwrites any SessionID the caller set, so every stored row belongs to the current
            // session.
            mobileEvent.SessionID = this.SessionID;

            try
            {
                this._Database.Insert(mobileEvent);
            }
            catch (Exception e)
            {
                // Insert failures are swallowed and reported only as a false return.
                return false;
            }

            return true;
        }

        public IList<MobileEvent> FetchAll()
        {
            try
            {
                return this._Database.Table<MobileEvent>().ToList();
            }
            catch (Exception e)
            {
                // On a database error the caller gets an empty list, not an exception, so an empty
                // result can mean either no rows or a failure.
                return new List<MobileEvent>();
            }
        }

        public MobileEvent FetchLast()
        {
            MobileEvent mobileEvent = null;
            try
            {
                return mobileEvent = this._Database.Table<MobileEvent>().LastOrDefault();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public IList<MobileEvent> FetchUnsynced()
        {
            try
            {
                return this._Database.Table<MobileEvent>().Where(me => me.Synced == false).ToList();
            }
            catch (Exception e)
            {
                return new List<MobileEvent>();
            }
        }

        public bool Log(string eventKey, string details, bool status = false, MobilePriority priority = MobilePriority.Debug)
        {
            // The casts select the overload that takes a string exception, since a bare null would
            // match both the string and the Exception overloads.
            return this.Log(eventKey, details, (object)null, (string)null, status, priority);
        }

        public bool Log(string eventKey, string details, object data, bool status = false, MobilePriority priority = MobilePriority.Debug)
        {
            return this.Log(eventKey, details, data, (string)null, status, priority);
        }

        public bool Log(string eventKey, string details, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
        {
            // Null data together with an Exception resolves to the overload that serializes the
            // exception through SetException.
            return this.Log(eventKey, details, null, exception, status, priority);
        }

        public bool Log(string eventKey, string details, object data, string exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
        {
            // Uses the resolving constructor, as the overload below does, so the data passed here
            // is serialized and kept.
            var mobileEvent = new MobileEvent();
            mobileEvent.EventKey = eventKey;
            mobileEvent.Details = details;
            mobileEvent.Priority = priority;
            mobileEvent.Status = status;
            // The exception text is stored exactly as given, whereas the Exception overload below
            // serializes the object to JSON.
            mobileEvent.Exception = exception;

            if (data != null)
            {
                mobileEvent.SetData(data);
            }

            return this._Log(mobileEvent);
        }

        public bool Log(string eventKey, string details, object data, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
        {
            var mobileEvent = new MobileEvent();
            mobileEvent.EventKey = eventKey;
            mobileEvent.Details = details;
            mobileEvent.Priority = priority;
            mobileEvent.Status = status;

            if (data != null)
            {
                mobileEvent.SetData(data);
            }

            if (exception != null)
            {
                mobileEvent.SetException(exception);
            }

            return this._Log(mobileEvent);
        }

        public void OnResume()
        {
            this.Log("OnResume", String.Format("Session {0} has resumed.", this.SessionID), true, MobilePriority.Info);
        }

        public void OnSleep()
        {
            this.Log("OnSleep", String.Format("Session {0} has paused.", this.SessionID), true, MobilePriority.Info);
        }

        public void OnStart()
        {
            // The id is incremented before logging, so the OnStart row is already stamped with the
            // new session number.
            this.SessionID++;
            this.Log("OnStart", String.Format("Session {0} has started.", this.SessionID), true, MobilePriority.Info);

            // Because the purge runs after the start row is written, the new session counts among
            // the ones kept.
            this.Purge();
        }

        private void Purge()
        {
            try
            {
                // Keeps the rows of the eight highest session ids and deletes the rest; for
                // example, at session 12 the rows of sessions 1 to 4 are removed. Errors are
                // ignored, so a failed purge leaves the log as it was.
                this._Database.Query<MobileEvent>("DELETE FROM MobileEvent WHERE SessionID NOT IN (Select DISTINCT(SessionID) from MobileEvent ORDER BY SessionID DESC LIMIT 8)");
            }
            catch (Exception)
            {
            }
        }

        public async Task<ApiResult> Sync()
        {
            /*
			 * Workflow:
			 * 1. Fetch all unsynced events
			 * 2. Serialize these events
			 * 3. Make API request
			 * 4. If success, mark records as synced
			 * 5. Return results
			 */

            try
            {
                var events = FetchUnsynced();

                //Mark events as synced; the rows are written only once the server has them, so no
                //transaction is open while the post is awaited and rows logged meanwhile stay.
                foreach (var e in events)
                {
                    e.Synced = true;
                }

                //Serialize events
                var serializedEvents = Resolver.Resolve<ISerializationService>()
                                               ?.GetSerializer()
                                               ?.Serialize(events);

                //Prepare to post data
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // count is the number of events serialized into data. With nothing unsynced, count
                // is "0" and the post is still made.
                postData.Add("count", events.Count.ToString());
                postData.Add("data", serializedEvents);

                //Make the API call
                var response = await this.PostAsync("app/sync", postData);
                // A null response is reported as a failure with no messages, and no row is marked
                // synced.
                if (response == null)
                {
                    return new ApiResult(false, new List<ApiMessage>().AsReadOnly());
                }

                if (response.StatusCode == 200)//let's assume the remote server was able to process the data
                {
                    // UpdateAll writes each event back by its primary key, now carrying Synced
                    // true.
                    this._Database.UpdateAll(events);
                    return new ApiResult(true, response.Messages.AsReadOnly());
                }
                else
                {
                    return new ApiResult(false, response.Messages.AsReadOnly());
                }
            }
            catch (Exception e)
            {
                // Nothing is written before the post succeeds, so a failure leaves the rows unsynced.
                throw e;
            }
        }
    }
}

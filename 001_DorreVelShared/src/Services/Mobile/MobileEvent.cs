/*
 * One row of the local event log, and also the object that is serialized when logs are uploaded.
 * The parameterless constructor stamps the time and, when the resolver is set, fills in the
 * network connection, a JSON serializer and the signed-in user's id from registered services. The
 * other constructor takes the connection and user directly and gets no serializer. Data and
 * Exception hold JSON text written by SetData and SetException and read back by GetData and
 * GetException.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Network;
using SOLRANEX.Core.Services.Serialization;
using SOLRANEX.Core.Services.User;
using SQLite;

namespace DorreVel.Shared.Services.Mobile
{
    public class MobileEvent : IDisposable
    {
        private bool _Disposed;
        private IJsonSerializer _Serializer;
        private DateTimeOffset _Timestamp;

        public MobileEvent()
        {
            this.Timestamp = DateTimeOffset.Now;

            // Each lookup is guarded by IsRegistered and the whole block swallows errors, so a
            // missing or failing service just leaves its field at the default.
            if (Resolver.IsSet)
            {
                try
                {
                    if (Resolver.IsRegistered<INetworkService>())
                    {
                        var network = Resolver.Resolve<INetworkService>();
                        // Offline devices are recorded as Other. Online ones take the first listed
                        // connection type, or the enum default if that list is empty.
                        this.Connection = network.IsConnected ? network.ConnectionTypes.FirstOrDefault() : EConnectionType.Other;
                    }

                    if (Resolver.IsRegistered<ISerializationService>())
                    {
                        this._Serializer = Resolver.Resolve<ISerializationService>().GetSerializer();
                    }

                    if (Resolver.IsRegistered<IUserService>())
                    {
                        var user = Resolver.Resolve<IUserService>();
                        if (user != default(IUserService) && user.Authenticated == true)
                        {
                            this.UserID = user.CurrentUser.Id;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// With no serializer, SetData stores null and GetException returns null for events built
        /// by this constructor.
        /// </summary>
        public MobileEvent(EConnectionType connection, int? userID)
        {
            this.Timestamp = DateTimeOffset.Now;

            this.Connection = connection;
            this.UserID = userID;
        }

        ~MobileEvent()
        {
            this._Dispose(false);
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public EConnectionType Connection { get; set; }
        public string Data { get; set; }

        public string Details { get; set; }

        public string EventKey { get; set; }

        public string Exception { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public MobilePriority Priority { get; set; }

        [Indexed]
        public int SessionID { get; set; }

        public bool Synced { get; set; }

        /// <summary>
        /// sqlite-net assigns EventID on insert, and the UpdateAll call in AMobileService depends
        /// on this key to find rows when marking them synced.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int EventID { get; set; }

        public bool Status { get; set; }

        public DateTimeOffset Timestamp
        {
            get { return this._Timestamp; }
            // Every assigned time is converted to the device's local offset, so a stored instant
            // reads back in local time.
            set { this._Timestamp = value.ToLocalTime(); }
        }

        public int? UserID { get; set; }

        protected virtual void _Dispose(bool disposing)
        {
            if (this._Disposed == true)
            {
                return;
            }

            if (disposing)
            {
                // Dropping the serializer reference happens only on Dispose; the finalizer path
                // just sets the flag.
                this._Serializer = null;
            }

            this._Disposed = true;
        }

        public void Dispose()
        {
            this._Dispose(true);
            GC.SuppressFinalize(this);
        }

        public T GetData<T>()
        {
            return this._Serializer.Deserialize<T>(this.Data);
        }

        public Exception GetException()
        {
            try
            {
                return this._Serializer?.Deserialize<Exception>(this.Exception);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SetData(object data)
        {
            try
            {
                this.Data = this._Serializer?.Serialize(data);
            }
            catch
            {
                // A serialization error leaves Data null instead of throwing.
                this.Data = null;
            }
        }

        public void SetException(Exception exception)
        {
            var settings = new JsonSerializerSettings();
            // Ignoring reference loops and marking every error as handled lets exceptions with
            // cyclic or unserializable members still produce partial JSON rather than throwing.
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            settings.Error += (object obj, Newtonsoft.Json.Serialization.ErrorEventArgs args) => {
                args.ErrorContext.Handled = true;
            };

            this.Exception = JsonConvert.SerializeObject(exception, Formatting.None, settings);
        }

        public override string ToString()
        {
            return $"[MobileEvent: EventID={EventID} Connection={Connection}, Data={Data}, Details={Details}, EventKey={EventKey}, Exception={Exception}, Priority={Priority}, SessionID={SessionID}, Status={Status}, Timestamp={Timestamp}, UserID={UserID}]";
        }
    }
}

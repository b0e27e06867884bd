// Stands in for the game's server (the portal's API): an in-memory ASP.NET Core minimal API seeded from
// portal-data.json, answering {"messages", "data", "session"} with the HTTP status as the result's status.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Portal
{
    public static class PortalServer
    {
        /// <summary>
        /// Starts the stand-in on url (e.g. http://127.0.0.1:5080). The session life and warning default to
        /// PORTAL_SESSION_SECONDS / PORTAL_WARNING_SECONDS, else 600 and 60 seconds.
        /// </summary>
        public static WebApplication Start(string url, int? sessionSeconds = null, int? warningSeconds = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            var app = builder.Build();

            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "portal-data.json")),
                documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
            var portal = new PortalState(data, sessionSeconds ?? Setting("PORTAL_SESSION_SECONDS", 600), warningSeconds ?? Setting("PORTAL_WARNING_SECONDS", 60));
            foreach (var endpoint in portal.Endpoints())
            {
                var handler = endpoint.Value;
                app.Map("/" + endpoint.Key, ctx => portal.Handle(ctx, handler));
            }
            app.MapFallback(ctx => portal.Handle(ctx, c => c.Fail(404, "Unknown endpoint.")));

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static int Setting(string name, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out var value) ? value : fallback;
        }
    }

    /// <summary>One request: its parameters, the caller's session, and the answer being built.</summary>
    class Call
    {
        public HttpContext Http;
        public Dictionary<string, string> Params;
        public Session Session;
        public DateTime Now;
        public int Status = 200;
        public List<object> Messages = new List<object>();
        public object Data;

        public string this[string key] => Params.TryGetValue(key, out var value) ? value : null;
        public UserRecord User => Session?.User;

        public void Ok(object data, string success = null)
        {
            Data = data;
            if (success != null) Messages.Add(new { type = "Success", message = success });
        }

        public void Fail(int status, string error)
        {
            Status = status;
            Messages.Add(new { type = "Error", message = error });
        }

        public bool NeedsUser()
        {
            if (User == null) Fail(401, "Please log in to continue.");
            return User != null;
        }
    }

    class Session { public string Token; public UserRecord User; public DateTime Expires; }

    class UserRecord { public int Id; public string Username, Password; public JsonObject Json; public int FailedEntries; public bool Throttled; }

    class Entry { public int Id; public UserRecord User; public string GameNum, Code; public DateTime Entered; public DateTime? End; public bool Skipped; }

    class PortalState
    {
        const string Cookie = "portal_session";
        const int EntriesBeforeThrottle = 5;
        const string LockedMessage = "Too many invalid entries in a row: code entry is locked for your account. <a href=\"#\">Why is my account locked?</a>";
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly JsonObject _Data;
        readonly int _Life, _Warning;
        readonly List<UserRecord> _Users;
        readonly List<JsonObject> _Codes;
        readonly HashSet<JsonObject> _UsedCodes = new HashSet<JsonObject>();
        readonly Dictionary<string, Session> _Sessions = new Dictionary<string, Session>();
        readonly List<Entry> _Entries = new List<Entry>();
        readonly List<object> _Feedback = new List<object>();
        readonly List<object> _MobileEvents = new List<object>();

        public PortalState(JsonObject data, int life, int warning)
        {
            _Data = data;
            _Life = life;
            _Warning = warning;
            _Users = data["users"].AsArray().Select(u => new UserRecord
            {
                Id = (int)u["user"]["id"], Username = (string)u["username"], Password = (string)u["password"], Json = u["user"].AsObject()
            }).ToList();
            _Codes = data["codes"].AsArray().Select(c => c.AsObject()).ToList();
        }

        public Dictionary<string, Action<Call>> Endpoints() => new Dictionary<string, Action<Call>>
        {
            ["user/login"] = Login,
            ["user/logout"] = c => { _Sessions.Remove(c.Session?.Token ?? ""); c.Session = null; c.Http.Response.Cookies.Delete(Cookie); c.Ok(null, "You have been logged out."); },
            ["user/keepalive"] = c => c.Ok(null),
            ["user/forgot"] = Forgot,
            ["games/unplayed"] = c => { if (c.NeedsUser()) c.Ok(new { count = Unplayed(c.User).Count(), oldest = Unplayed(c.User).Select(e => e.Id).FirstOrDefault() }); },
            ["games/entry"] = SubmitEntry,
            ["games/history"] = History,
            ["games/fun"] = FunGame,
            ["games/update"] = UpdateGame,
            ["cashword/game"] = PrizeGame,
            ["game/isgamevalid"] = c => c.Ok(new { game = _Codes.Any(x => (string)x["gamenum"] == c["gamenum"]?.Trim()) ? "1" : "0" }),
            ["utilities/checkthrottle"] = c => c.Ok(new { throttle = c.User != null && c.User.Throttled ? "1" : "0" }),
            ["utilities/ad"] = c => Lookup(c, "ads", c["name"], "No such ad."),
            ["content/fetch"] = c => Lookup(c, "content", c["alias"], "No such content.", content => new { id = Index(_Data["content"].AsObject(), c["alias"]), content = (string)content }),
            ["support/feedback"] = c =>
            {
                _Feedback.Add(new { name = c["name"], email = c["email"], subject = c["subject"], message = c["message"], user_id = c.User?.Id, sent = c.Now });
                c.Ok(null, "Thank you! Your feedback has been sent.");
            },
            ["app/sync"] = c =>
            {
                _MobileEvents.Add(new { count = c["count"], data = c["data"], received = c.Now });
                c.Ok(null, $"Received {c["count"] ?? "0"} events.");
            },
        };

        public async Task Handle(HttpContext ctx, Action<Call> handler)
        {
            var parameters = ctx.Request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
            if (ctx.Request.HasFormContentType)
                foreach (var field in await ctx.Request.ReadFormAsync())
                    parameters[field.Key] = field.Value.ToString();

            object body;
            lock (this)
            {
                var call = new Call { Http = ctx, Params = parameters, Now = DateTime.UtcNow };
                var lapsed = false;
                var token = ctx.Request.Cookies[Cookie];
                if (token != null && _Sessions.TryGetValue(token, out var session))
                {
                    // A lapsed session logs its user out; a live one is extended by every call.
                    if (session.Expires <= call.Now)
                    {
                        _Sessions.Remove(token);
                        ctx.Response.Cookies.Delete(Cookie);
                        lapsed = true;
                    }
                    else
                    {
                        session.Expires = Expiry(call.Now);
                        call.Session = session;
                    }
                }

                handler(call);

                object sessionInfo = call.Session != null
                    ? new { user_id = (int?)call.Session.User.Id, expires_at = Iso(call.Session.Expires), expire_notification = _Warning }
                    : lapsed ? null : new { user_id = (int?)null, expires_at = Iso(call.Now.AddSeconds(_Life)), expire_notification = _Warning };
                body = new { messages = call.Messages, data = call.Data, session = sessionInfo };
                ctx.Response.StatusCode = call.Status;
            }
            await ctx.Response.WriteAsJsonAsync(body, body.GetType(), Json);
        }

        void Login(Call c)
        {
            var name = c["username"] ?? "";
            var user = _Users.FirstOrDefault(u => (u.Username.Equals(name, StringComparison.OrdinalIgnoreCase)
                || ((string)u.Json["email"]).Equals(name, StringComparison.OrdinalIgnoreCase)) && u.Password == c["password"]);
            if (user == null)
            {
                c.Fail(401, "The username or password you entered is incorrect. <a href=\"#\">Forgot your password?</a>");
                return;
            }
            if (c.Session != null) _Sessions.Remove(c.Session.Token);
            c.Session = new Session { Token = Guid.NewGuid().ToString("N"), User = user, Expires = Expiry(c.Now) };
            _Sessions[c.Session.Token] = c.Session;
            c.Http.Response.Cookies.Append(Cookie, c.Session.Token, new CookieOptions { HttpOnly = true, Path = "/" });
            c.Ok(user.Json);
        }

        void Forgot(Call c)
        {
            var email = c["email"] ?? "";
            if (_Users.Any(u => ((string)u.Json["email"]).Equals(email, StringComparison.OrdinalIgnoreCase) || u.Username.Equals(email, StringComparison.OrdinalIgnoreCase)))
                c.Ok(null, "We have sent a link to reset your password to your email address.");
            else
                c.Fail(400, "We could not find an account with that email address.");
        }

        void SubmitEntry(Call c)
        {
            if (!c.NeedsUser()) return;
            var user = c.User;
            var gamenum = c["gamenum"]?.Trim();
            var code = c["code"]?.Trim() ?? "";
            var record = _Codes.FirstOrDefault(x => (string)x["gamenum"] == gamenum && ((string)x["code"]).Equals(code, StringComparison.OrdinalIgnoreCase));

            string error = user.Throttled ? LockedMessage
                : !_Codes.Any(x => (string)x["gamenum"] == gamenum) ? "The game number you entered is not valid. Please check your ticket and try again."
                : record == null ? "The code you entered is not valid for this game. Please check your ticket and try again."
                : _UsedCodes.Contains(record) ? "This code has already been entered."
                : null;
            if (error != null)
            {
                // Failed entries in a row set the throttle; the entry that sets it answers with the lock link.
                if (!user.Throttled && ++user.FailedEntries >= EntriesBeforeThrottle)
                {
                    user.Throttled = true;
                    error = LockedMessage;
                }
                c.Fail(400, error);
                return;
            }

            user.FailedEntries = 0;
            _UsedCodes.Add(record);
            var entry = new Entry { Id = _Entries.Count + 1, User = user, GameNum = gamenum, Code = (string)record["code"], Entered = c.Now };
            _Entries.Add(entry);
            c.Ok(EntryJson(entry), $"Your code has been accepted. You have a new ${(int)GameOf(entry)["data"]["PricePoint"]} Cashword game to play.");
        }

        void History(Call c)
        {
            if (!c.NeedsUser()) return;
            int page = Math.Max(1, int.TryParse(c["page"], out var p) ? p : 1);
            int limit = Math.Max(1, int.TryParse(c["limit"], out var l) ? l : 10);
            var mine = _Entries.Where(e => e.User == c.User).OrderByDescending(e => e.Id).ToList();
            c.Ok(new
            {
                data = mine.Skip((page - 1) * limit).Take(limit).Select(e => new { code = e.Code, entry = EntryJson(e) }).ToList(),
                pages = (mine.Count + limit - 1) / limit
            });
        }

        void PrizeGame(Call c)
        {
            if (!c.NeedsUser()) return;
            int.TryParse(c["gid"] ?? c["id"], out var id);
            var entry = _Entries.FirstOrDefault(e => e.Id == id && e.User == c.User);
            if (entry == null)
            {
                c.Fail(404, "That game could not be found.");
                return;
            }
            var game = GameOf(entry)["data"].DeepClone().AsObject();
            game["Id"] = entry.Id;
            game["Messages"]["Chunked"]["next_or_home"] = Unplayed(c.User).Any(e => e != entry) ? "1" : "0";
            c.Ok(new { id = entry.Id, data = game });
        }

        void FunGame(Call c)
        {
            var config = (c["configs"] ?? "").Split(',').Select(s => s.Trim()).FirstOrDefault(s => _Data["fun"][s] != null);
            if (config == null)
            {
                c.Fail(404, "No fun game is available.");
                return;
            }
            var game = _Data["fun"][config].DeepClone().AsObject();
            game["Id"] = int.Parse(config);
            c.Ok(new { id = int.Parse(config), data = game });
        }

        void UpdateGame(Call c)
        {
            int.TryParse(c["id"], out var id);
            var entry = _Entries.FirstOrDefault(e => e.Id == id && e.User == c.User);
            if (entry != null)
            {
                entry.End ??= c.Now;
                entry.Skipped = c["skipped"] == "true";
                c.Ok(EntryJson(entry));
            }
            else if (_Data["fun"][id.ToString()] == null)
            {
                if (c.NeedsUser()) c.Fail(404, "That game could not be found.");
            }
        }

        void Lookup(Call c, string table, string key, string missing, Func<JsonNode, object> shape = null)
        {
            var node = key == null ? null : _Data[table][key];
            if (node == null) c.Fail(404, missing);
            else c.Ok(shape != null ? shape(node) : node);
        }

        IEnumerable<Entry> Unplayed(UserRecord user) => _Entries.Where(e => e.User == user && e.End == null).OrderBy(e => e.Id);

        JsonObject GameOf(Entry entry) => _Data["games"][entry.GameNum].AsObject();

        object EntryJson(Entry e)
        {
            var prize = GameOf(e)["prize"].DeepClone().AsObject();
            prize["entry_id"] = e.Id;
            return new { game = new { id = e.Id, end = e.End.HasValue ? Iso(e.End.Value) : null }, entered = Iso(e.Entered), prize_info = new[] { prize } };
        }

        // Whole seconds, so a session lapses exactly at the expires_at it was told (Iso drops the fraction).
        DateTime Expiry(DateTime now) => new DateTime(now.AddSeconds(_Life).Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);

        static int Index(JsonObject table, string key) => table.Select(p => p.Key).ToList().IndexOf(key) + 1;

        static string Iso(DateTime utc) => utc.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
    }
}

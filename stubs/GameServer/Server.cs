// A plain stand-in for the game's own server: answers NetworkHandler's eight .jsp calls from memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Listens on http://127.0.0.1:port/. Each POST carries the call's JSON in the form field "token";
    /// the page is the last path segment. Every reply is HTTP 200 with {"code":"...","data":{...}}.
    /// </summary>
    public class Server : IDisposable
    {
        private class User
        {
            public string Id, Name = string.Empty;
            public int Mine, Star;
            public long? PropertyUpdatedAt;
        }

        private class Record
        {
            public string UserId, Nation, Replay;
            public double Time = double.MaxValue;
            public int Index;
            public bool Compressed;
        }

        private class Failure : Exception
        {
            public readonly string Code;

            public Failure(string code) => Code = code;
        }

        private static readonly string[] Pages =
        {
            "version.jsp", "access.jsp", "selectNationRecords.jsp", "selectUserDataForMobile.jsp",
            "updateNationRecordForMobile.jsp", "updateNationRecordWithReplay.jsp",
            "updatePropertyForMobile.jsp", "selectNationReplayData.jsp",
        };

        private static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly object gate = new object();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, List<Record>> nations = new Dictionary<string, List<Record>>();
        private HttpListener listener;
        private Thread loop;

        public Server(int port)
        {
            Port = port;
            Version = "1.0.0";
        }

        public int Port { get; }

        public string Version { get; set; }

        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public void Start()
        {
            if (listener != null)
            {
                return;
            }
            HttpListener current = new HttpListener();
            current.Prefixes.Add(BaseUrl);
            current.Start();
            listener = current;
            loop = new Thread(() => Accept(current)) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop()
        {
            HttpListener current = listener;
            listener = null;
            if (current != null)
            {
                current.Close();
                loop.Join(2000);
            }
        }

        public void Dispose() => Stop();

        private void Accept(HttpListener current)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;     // closed by Stop
                }
                Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(Handle(context.Request.Url.Segments.Last().Trim('/'), body));
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }

        /// <summary>One call: the page and the url-encoded form in, the JSON reply out.</summary>
        private string Handle(string page, string body)
        {
            string code = "200";
            JsonObject data;
            try
            {
                if (!Pages.Contains(page))
                {
                    throw new Failure("404");
                }
                JsonDocument document;
                try
                {
                    document = JsonDocument.Parse(ParseForm(body).GetValueOrDefault("token") ?? string.Empty);
                }
                catch (JsonException)
                {
                    throw new Failure("400");
                }
                using (document)
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        throw new Failure("400");
                    }
                    lock (gate)
                    {
                        data = Dispatch(page, document.RootElement, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                    }
                }
            }
            catch (Exception e)
            {
                code = e is Failure f ? f.Code : "500";
                data = new JsonObject();
            }
            return new JsonObject { ["code"] = code, ["data"] = data }.ToJsonString(Output);
        }

        private JsonObject Dispatch(string page, JsonElement call, long now)
        {
            JsonObject data = new JsonObject();
            JsonArray records = new JsonArray();
            string nation = Field(call, "nation") ?? string.Empty;
            List<Record> list = nations.GetValueOrDefault(nation) ?? new List<Record>();
            switch (page)
            {
                case "version.jsp":
                    data["version"] = Version;
                    data["time"] = now;
                    return data;
                case "access.jsp":
                    string session = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                    sessions[session] = Caller(call).Id;
                    data["session_token"] = session;
                    return data;
                case "updateNationRecordForMobile.jsp":
                    User player = Caller(call);
                    JsonElement[] names = Items(call, "nations");
                    JsonElement[] times = Items(call, "records");
                    for (int i = 0; i < Math.Min(names.Length, times.Length); i++)
                    {
                        Store(player, names[i].ValueKind == JsonValueKind.String ? names[i].GetString() : null, Number(times[i]), null, false);
                    }
                    return data;
                case "updateNationRecordWithReplay.jsp":
                    string flag = Field(call, "iscompressed");
                    Store(Caller(call), nation, Number(Get(call, "record")), Field(call, "replay") ?? string.Empty, flag == "1" || flag == "true");
                    return data;
                case "updatePropertyForMobile.jsp":
                    User owner = Caller(call);
                    owner.Mine = (int)Number(Get(call, "mine"));
                    owner.Star = (int)Number(Get(call, "star"));
                    owner.PropertyUpdatedAt = now;
                    return data;
                case "selectUserDataForMobile.jsp":
                    User user = Caller(call);
                    JsonObject profile = new JsonObject { ["userid"] = user.Id, ["username"] = user.Name, ["mine"] = user.Mine, ["star"] = user.Star };
                    if (user.PropertyUpdatedAt.HasValue)
                    {
                        profile["propertyUpdatedAt"] = user.PropertyUpdatedAt.Value;
                    }
                    foreach (Record r in nations.Values.SelectMany(l => l).Where(r => r.UserId == user.Id))
                    {
                        records.Add(new JsonObject { ["nation"] = r.Nation, ["time"] = r.Time });
                    }
                    data["profile"] = profile;
                    data["records"] = records;
                    data["time"] = now;
                    return data;
                case "selectNationRecords.jsp":
                    foreach (Record r in list.OrderBy(r => r.Time))
                    {
                        records.Add(new JsonObject
                        {
                            ["userid"] = r.UserId, ["username"] = users[r.UserId].Name, ["nation"] = r.Nation,
                            ["time"] = r.Time, ["index"] = r.Index, ["isreplay"] = r.Replay != null ? 1 : 0,
                        });
                    }
                    data["records"] = records;
                    return data;
                default:    // selectNationReplayData.jsp: "userid" is the ranked player's, not the caller's
                    int index = (int)Number(Get(call, "index"));
                    Record found = index >= 0 && index < list.Count ? list[index] : null;
                    string ranked = Field(call, "userid");
                    if (found != null && found.Replay != null && (ranked == null || ranked == found.UserId))
                    {
                        records.Add(new JsonObject
                        {
                            ["iscompressed"] = found.Compressed ? 1 : 0, ["replaydata"] = found.Replay,
                            ["nation"] = found.Nation, ["username"] = users[found.UserId].Name,
                        });
                    }
                    data["records"] = records;
                    return data;
            }
        }

        /// <summary>The caller by "userid" (added on first sight), else by a known "session_token"; a "username" renames it.</summary>
        private User Caller(JsonElement call)
        {
            string id = Field(call, "userid");
            if (string.IsNullOrEmpty(id) && !sessions.TryGetValue(Field(call, "session_token") ?? string.Empty, out id))
            {
                throw new Failure("401");
            }
            if (!users.TryGetValue(id, out User user))
            {
                users[id] = user = new User { Id = id };
            }
            string name = Field(call, "username");
            if (!string.IsNullOrEmpty(name))
            {
                user.Name = name;
            }
            return user;
        }

        /// <summary>Keeps the user's best (lowest) time per nation, in place; a better time brings its replay (or none).</summary>
        private void Store(User user, string nation, double time, string replay, bool compressed)
        {
            if (string.IsNullOrEmpty(nation))
            {
                throw new Failure("400");
            }
            if (!nations.TryGetValue(nation, out List<Record> list))
            {
                nations[nation] = list = new List<Record>();
            }
            Record record = list.Find(r => r.UserId == user.Id);
            if (record == null)
            {
                list.Add(record = new Record { UserId = user.Id, Nation = nation, Index = list.Count });
            }
            if (time < record.Time)
            {
                record.Time = time;
                record.Replay = replay;
                record.Compressed = compressed;
            }
        }

        private static JsonElement Get(JsonElement call, string name) => call.TryGetProperty(name, out JsonElement value) ? value : default;

        private static string Field(JsonElement call, string name)
        {
            JsonElement value = Get(call, name);
            JsonValueKind kind = value.ValueKind;
            return kind == JsonValueKind.String ? value.GetString() : kind == JsonValueKind.Undefined || kind == JsonValueKind.Null ? null : value.GetRawText();
        }

        private static JsonElement[] Items(JsonElement call, string name)
        {
            JsonElement value = Get(call, name);
            return value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToArray() : new JsonElement[0];
        }

        /// <summary>A JSON number, or a string holding one; anything else makes the call a "400".</summary>
        private static double Number(JsonElement value)
        {
            if (value.ValueKind == JsonValueKind.Number)
            {
                return value.GetDouble();
            }
            if (value.ValueKind == JsonValueKind.String
                && double.TryParse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)
                && !double.IsNaN(parsed))
            {
                return parsed;
            }
            throw new Failure("400");
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                form[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }
    }
}

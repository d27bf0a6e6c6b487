// Stand-in for the game's server (not the server): a plain HTTP listener at the serverUrl of each
// Resources/Environments setting (this machine) that answers the game's requests from its own memory:
// versions, push rewards, A/B groups, events and offers (starting from LocalGameServer.json beside it; tests add their
// own), the bundle list (the folders of Resources/Bundles), device login (with its A/B groups), the check (its time,
// nothing pending, the player's tournaments), the events and offers it holds, friends, saves kept, tracker
// and log lines taken, match-3 tournaments of each period (day, week, month) with the scores sent and
// their leaderboards; a purchase is validated once when its receipt is one the billing stand-in issued. A reply is
// {"status": "ok", "ts": ms, "data": ...} or {"status": "error", "code", "message"}; other paths are 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed class LocalGameServer : IDisposable
{
    private const int InvalidToken = 3;

    private readonly List<string> _urls;
    private readonly Dictionary<string, string> _accounts = new Dictionary<string, string>();
    private readonly Dictionary<string, string> _saves = new Dictionary<string, string>();
    private readonly Dictionary<string, Dictionary<string, bool>> _friends = new Dictionary<string, Dictionary<string, bool>>();
    private readonly Dictionary<string, Tournament> _tournaments = new Dictionary<string, Tournament>();
    private readonly Dictionary<string, string> _names = new Dictionary<string, string>();
    private readonly HashSet<string> _validatedReceipts = new HashSet<string>();
    private HttpListener _listener;
    private volatile bool _disposed;

    private static readonly JObject s_data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LocalGameServer.json")));

    public LocalGameServer()
    {
        _urls = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Environments"), "*.json")
            .Select(file => (string)JObject.Parse(File.ReadAllText(file))["serverUrl"]).Distinct().ToList();
        bool listening = TryListen();
        Task.Run(() => Serve(listening));
    }

    /// <summary>The versions the server lists ("android": the recommended build, "androidLeast": the least one); as the
    /// server outlives the game, they hold across the game's starts.</summary>
    public static JObject Versions { get; } = (JObject)s_data["versions"].DeepClone();

    /// <summary>The push rewards the server lists (PNRewardDTO: key, rewards), held across the game's starts.</summary>
    public static JArray PNRewards { get; } = (JArray)s_data["pnrewards"].DeepClone();

    /// <summary>The A/B groups a player logs in with.</summary>
    public static JArray ABGroups { get; } = (JArray)s_data["ab"].DeepClone();

    /// <summary>Set when the server starts, it is down: nothing listens at its address until this is cleared.</summary>
    public static bool Down { get; set; }

    /// <summary>It answers at its address (not while Down, nor while another player holds the address).</summary>
    public bool Listening => _listener != null && _listener.IsListening;

    /// <summary>The special events the server lists (SpecialEventDTO: id, start, end).</summary>
    public JArray Events { get; } = (JArray)s_data["events"].DeepClone();

    /// <summary>The special offers the server lists, with their segments.</summary>
    public JObject Offers { get; } = (JObject)s_data["offers"].DeepClone();

    private bool TryListen()
    {
        // Not once disposed (a listener started then would hold the address for good), nor while down.
        lock (_urls)
        {
            if (_disposed || Down)
            {
                return false;
            }
            _listener = new HttpListener();
            _urls.ForEach(_listener.Prefixes.Add);
            try
            {
                _listener.Start();
                return true;
            }
            catch (HttpListenerException)
            {
                return false;
            }
        }
    }

    private async Task Serve(bool listening)
    {
        // Another player on this machine may hold the address, or the server is down: it is taken over once free and up.
        while (!listening && !_disposed)
        {
            await Task.Delay(100);
            listening = TryListen();
        }
        while (!_disposed && _listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            JObject reply;
            // A test may end a tournament meanwhile.
            lock (_tournaments)
            {
                reply = Answer(context.Request.Url.AbsolutePath.TrimStart('/'), body.Length > 0 ? JObject.Parse(body) : new JObject(),
                    context.Request.Headers["Authorization"]);
            }
            context.Response.StatusCode = reply == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "" : reply.ToString(Formatting.None));
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private static JObject Ok(JToken data)
    {
        return new JObject { ["status"] = "ok", ["ts"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["data"] = data };
    }

    private static JObject Error(int code, string message)
    {
        return new JObject { ["status"] = "error", ["code"] = code, ["message"] = message };
    }

    private JObject Answer(string path, JObject request, string auth)
    {
        switch (path)
        {
            case "v2/versions":
                return Ok(Versions);
            case "v2/login":
                string device = (string)request["device_id"] ?? "";
                if (!_accounts.ContainsKey(device))
                {
                    _accounts[device] = (_accounts.Count + 1).ToString();
                }
                return Ok(new JObject { ["id"] = _accounts[device], ["token"] = "token" + _accounts[device], ["session"] = "session" + _accounts[device], ["ab"] = ABGroups });
            case "v2/offers.list":
                return Ok(Offers);
            case "v2/pnrewards":
                return Ok(PNRewards);
            case "v2/log":
                return Ok(new JObject());
        }
        if (path.StartsWith("v2/bundles/"))
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Bundles");
            return Ok(new JObject(Directory.GetDirectories(dir).Select(d => new JProperty(Path.GetFileName(d), 1))));
        }
        // The rest is asked as a logged-in player ("Bearer token{id}", or the login's "Session session{id}").
        string player = _accounts.Values.FirstOrDefault(id => auth == "Bearer token" + id || auth == "Session session" + id);
        if (player == null)
        {
            return Error(InvalidToken, "invalid token");
        }
        switch (path)
        {
            case "v2/check":
                return Ok(new JObject { ["payments"] = new JArray(), ["requests"] = 0, ["gifts"] = 0, ["ts"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["m3Tournaments"] = TournamentsOf(player) });
            case "v2/events.list":
                return Ok(Events);
            case "v2/saves.upload":
                _saves[player] = request.ToString(Formatting.None);
                return Ok(new JObject());
            case "v2/tracker.event":
                return Ok(new JObject());
            case "v2/payments.validate":
                // The client sends the receipt's payload: accepted once if the billing stand-in issued it.
                string payload = (string)request["receipt"];
                bool issued = UnityEngine.Purchasing.UnityPurchasing.IssuedReceipts().Any(x => PayloadOf(x.receipt) == payload);
                if (payload == null || !issued || !_validatedReceipts.Add(payload))
                {
                    return Error(402, "failed validation");
                }
                return Ok(new JObject { ["test"] = false });
            case "v2/ifriends.connect":
                string friend = (string)request["friendsId"];
                if (friend != player && _accounts.ContainsValue(friend))
                {
                    Friends(player)[friend] = false;
                    Friends(friend)[player] = false;
                }
                return Ok(FriendsReply(player));
            case "v2/ifriends.connect_by_ip":
            case "v2/ifriends.connect_by_fbids":
            case "v2/ifriends.list":
                // Nobody is known by an address or a Facebook id here: the friends stay as they are.
                return Ok(FriendsReply(player));
            case "v2/ifriends.accept":
                foreach (string id in request["ids"].Select(x => (string)x).Where(Friends(player).ContainsKey))
                {
                    Friends(player)[id] = true;
                }
                return Ok(FriendsReply(player));
            case "v2/ifriends.debug.remove_all_friends":
                foreach (string id in request["ids"].Select(x => (string)x))
                {
                    Friends(id).Keys.ToList().ForEach(x => Friends(x).Remove(id));
                    Friends(id).Clear();
                }
                return Ok(new JObject());
            case "v2/m3t.list":
                return Ok(new JObject { ["m3TournamentsData"] = TournamentsOf(player) });
            case "v2/m3t.score":
                foreach (Tournament t in Current())
                {
                    t.Scores[player] = t.Score(player) + (int)request["add"];
                }
                return Ok(new JObject { ["m3TournamentsData"] = TournamentsOf(player) });
            case "v2/m3t.leaderboard":
                return Ok(new JArray(Current().Select(t => new JObject
                {
                    ["id"] = t.Id, ["type"] = t.Type, ["totalCount"] = t.Scores.Count,
                    ["list"] = new JArray(t.Ranking().Select((id, i) => new JObject { ["id"] = id, ["rank"] = i + 1, ["score"] = t.Scores[id], ["mine"] = id == player,
                        ["name"] = _names.TryGetValue(id, out string name) ? name : "" })),
                })));
            case "v2/m3t.name":
                _names[player] = (string)request["name"];
                return Ok(new JObject { ["name"] = _names[player] });
            case "v2/m3t.finish":
                _tournaments.TryGetValue((string)request["id"] ?? "", out Tournament ended);
                if (ended == null || ended.End > DateTimeOffset.UtcNow || !ended.Scores.ContainsKey(player) || !ended.Finished.Add(player))
                {
                    return Error(404, "no such tournament to finish");
                }
                return Ok(ended.Dto(player));
        }
        return null;
    }

    // A store receipt as Unity IAP gives it: {"Store", "TransactionID", "Payload"}.
    private static string PayloadOf(string receipt)
    {
        try
        {
            return (string)JObject.Parse(receipt)["Payload"];
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    private Dictionary<string, bool> Friends(string player)
    {
        if (!_friends.TryGetValue(player, out Dictionary<string, bool> friends))
        {
            _friends[player] = friends = new Dictionary<string, bool>();
        }
        return friends;
    }

    private JObject FriendsReply(string player)
    {
        return new JObject
        {
            ["newIds"] = new JArray(Friends(player).Where(x => !x.Value).Select(x => int.Parse(x.Key))),
            ["list"] = new JArray(Friends(player).Keys.Select(id => new JObject { ["id"] = int.Parse(id) })),
        };
    }

    /// <summary>The tournament of each period running now (numbered as the client's M3TournamentType), made when first asked for.</summary>
    private List<Tournament> Current()
    {
        DateTimeOffset today = new DateTimeOffset(DateTimeOffset.UtcNow.UtcDateTime.Date, TimeSpan.Zero);
        DateTimeOffset monday = today.AddDays(-((int)today.DayOfWeek + 6) % 7);
        DateTimeOffset first = today.AddDays(1 - today.Day);
        var periods = new[] { ("Day", today, today.AddDays(1)), ("Week", monday, monday.AddDays(7)), ("Month", first, first.AddMonths(1)) };
        var current = new List<Tournament>();
        for (int type = 0; type < periods.Length; type++)
        {
            (string name, DateTimeOffset start, DateTimeOffset end) = periods[type];
            string id = name + start.ToString("yyyyMMdd");
            if (!_tournaments.ContainsKey(id))
            {
                _tournaments[id] = new Tournament { Id = id, Type = type, End = end };
            }
            current.Add(_tournaments[id]);
        }
        return current;
    }

    /// <summary>Ends the running tournament of that type (numbered as the client's M3TournamentType) now; the next one starts empty.</summary>
    public void EndTournament(int type)
    {
        lock (_tournaments)
        {
            Tournament ended = Current()[type];
            _tournaments.Remove(ended.Id);
            ended.Id += "-ended";
            ended.End = DateTimeOffset.UtcNow.AddSeconds(-1);
            _tournaments[ended.Id] = ended;
        }
    }

    /// <summary>The running tournaments, and the ended ones the player scored in and has not finished.</summary>
    private JArray TournamentsOf(string player)
    {
        List<Tournament> current = Current();
        return new JArray(current.Concat(_tournaments.Values.Where(t => !current.Contains(t) && t.Scores.ContainsKey(player) && !t.Finished.Contains(player)))
            .Select(t => t.Dto(player)));
    }

    private sealed class Tournament
    {
        public string Id;
        public int Type;
        public DateTimeOffset End;
        public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
        public readonly HashSet<string> Finished = new HashSet<string>();

        public int Score(string player) => Scores.TryGetValue(player, out int score) ? score : 0;

        public List<string> Ranking() => Scores.Keys.OrderByDescending(id => Scores[id]).ThenBy(id => id).ToList();

        public JObject Dto(string player) => new JObject
        {
            ["id"] = Id, ["type"] = Type, ["st"] = End > DateTimeOffset.UtcNow ? 0 : 1,
            ["n"] = Ranking().IndexOf(player) + 1, ["s"] = Score(player), ["et"] = End.ToUnixTimeSeconds(),
        };
    }

    public void Dispose()
    {
        lock (_urls)
        {
            _disposed = true;
            _listener?.Close();
        }
    }
}

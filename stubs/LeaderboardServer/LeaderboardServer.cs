// Stand-in for the game's own leaderboard server (its default.aspx page): a plain HttpListener on
// 127.0.0.1 that answers the eight actions AspNetConnect sends from the users and scores it has
// stored, in JSON. Start: dotnet run --project stubs/LeaderboardServer -- [port] [data file]
// (port 8001 by default; with a data file the users and scores are kept there, else in memory).
//
// Answers (an error is status 400 or 404 with {"error": "..."}):
//   generateuser&type, check&id, generatename&type&id, modifyname&UserName&ID,
//   update&ID&Country&Province&City&Score       -> the user: {id, name, country, province, city, score}
//   rank_region&RankType&ID  (RankType 0-3 or Global, Country, Province, City: the players of the
//   user's whole world, country, province or city)
//                                                -> {rank, score, list: [{rank, name, score, country, province, city}]} (top 50)
//   setlevelscore&ID&level&score (the best score stays), getlevelrank&ID&level -> {level, score, rank}
// Parameter names are read whatever their case; equal scores share a rank.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

public class LeaderboardServer
{
    public class User
    {
        public int id { get; set; }
        public string name { get; set; }
        public string country { get; set; } = "";
        public string province { get; set; } = "";
        public string city { get; set; } = "";
        public int score { get; set; }
    }

    public class Data
    {
        public List<User> users { get; set; } = new List<User>();
        /// <summary>Best score per level, then per user id.</summary>
        public Dictionary<int, Dictionary<int, int>> levels { get; set; } = new Dictionary<int, Dictionary<int, int>>();
    }

    class Error : Exception
    {
        public readonly int status;
        public Error(int status, string message) : base(message) { this.status = status; }
    }

    readonly HttpListener m_listener = new HttpListener();
    readonly string m_file;
    readonly Data m_data = new Data();
    readonly Random m_random = new Random();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8001;
        var server = new LeaderboardServer(port, args.Length > 1 ? args[1] : null);
        Console.WriteLine("Leaderboard server on http://127.0.0.1:" + port + "/default.aspx");
        server.Run();
    }

    /// <summary>Listens on 127.0.0.1 at once; Run answers the requests.</summary>
    public LeaderboardServer(int port, string file)
    {
        m_file = file;
        if (file != null && File.Exists(file)) m_data = JsonSerializer.Deserialize<Data>(File.ReadAllText(file));
        m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_listener.Start();
    }

    /// <summary>Answers one request after another until Stop.</summary>
    public void Run()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            int status = 200;
            object answer;
            try
            {
                if (context.Request.Url.AbsolutePath != "/default.aspx") throw new Error(404, "not found");
                answer = Answer(context.Request.QueryString);
            }
            catch (Error e) { status = e.status; answer = new { error = e.Message }; }
            byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Stop() { m_listener.Close(); }

    object Answer(NameValueCollection q)
    {
        string action = q["Action"];
        if (action == "generateuser")
        {
            var user = new User { id = m_data.users.Count == 0 ? 1 : m_data.users.Max(u => u.id) + 1, name = NewName(q["type"]) };
            m_data.users.Add(user);
            return Saved(user);
        }
        string[] actions = { "check", "generatename", "modifyname", "update", "rank_region", "getlevelrank", "setlevelscore" };
        if (!actions.Contains(action)) throw new Error(400, "unknown action");
        User me = m_data.users.FirstOrDefault(u => u.id.ToString() == q["id"]);
        if (me == null) throw new Error(404, "unknown user");
        switch (action)
        {
            case "generatename":
                me.name = NewName(q["type"]);
                return Saved(me);
            case "modifyname":
                if (string.IsNullOrEmpty(q["UserName"])) throw new Error(400, "no UserName");
                me.name = q["UserName"];
                return Saved(me);
            case "update":
                me.score = Number(q, "Score");
                me.country = q["Country"] ?? me.country;
                me.province = q["Province"] ?? me.province;
                me.city = q["City"] ?? me.city;
                return Saved(me);
            case "rank_region":
                int type = RankType(q["RankType"]);
                List<User> peers = m_data.users.Where(u => (type < 1 || u.country == me.country) && (type < 2 || u.province == me.province) && (type < 3 || u.city == me.city))
                    .OrderByDescending(u => u.score).ThenBy(u => u.id).ToList();
                return new
                {
                    rank = Rank(peers.Select(u => u.score), me.score),
                    score = me.score,
                    list = peers.Take(50).Select(u => new { rank = Rank(peers.Select(p => p.score), u.score), u.name, u.score, u.country, u.province, u.city }).ToList()
                };
            case "setlevelscore":
                int level = Number(q, "level"), score = Number(q, "score");
                Dictionary<int, int> scores;
                if (!m_data.levels.TryGetValue(level, out scores)) m_data.levels[level] = scores = new Dictionary<int, int>();
                int best;
                if (!scores.TryGetValue(me.id, out best) || score > best) scores[me.id] = score;
                Saved(me);
                return LevelRank(me, level);
            case "getlevelrank":
                return LevelRank(me, Number(q, "level"));
            default:
                return Saved(me);
        }
    }

    object LevelRank(User me, int level)
    {
        Dictionary<int, int> scores;
        int score;
        if (!m_data.levels.TryGetValue(level, out scores) || !scores.TryGetValue(me.id, out score))
            throw new Error(404, "no score for this level");
        return new { level, score, rank = Rank(scores.Values, score) };
    }

    static int Rank(IEnumerable<int> scores, int score) { return 1 + scores.Count(s => s > score); }

    static int Number(NameValueCollection q, string name)
    {
        int n;
        if (!int.TryParse(q[name], out n)) throw new Error(400, "bad " + name);
        return n;
    }

    static int RankType(string type)
    {
        string[] names = { "Global", "Country", "Province", "City" };
        int n;
        if (!int.TryParse(type, out n)) n = Array.FindIndex(names, s => s.Equals(type, StringComparison.OrdinalIgnoreCase));
        if (n < 0 || n > 3) throw new Error(400, "bad RankType");
        return n;
    }

    string NewName(string type) { return (type == "cn" ? "玩家" : "Player") + m_random.Next(100000, 1000000); }

    User Saved(User user)
    {
        if (m_file != null) File.WriteAllText(m_file, JsonSerializer.Serialize(m_data));
        return user;
    }
}

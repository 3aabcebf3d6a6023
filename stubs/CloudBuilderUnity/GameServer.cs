// Stand-in for the game server SDK (CloudBuilderUnity) and the server behind it: the server itself, in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;

namespace CloudBuilderUnity
{
    /// <summary>
    /// A gamer account: its keys, how it logs in (anonymous, or by email and password) and its
    /// properties, a JSON object holding the game's values.
    /// </summary>
    public class Gamer
    {
        public string id;
        public string secret;
        public string email;
        public string password;
        public string name;
        public bool anonymous;
        public JsonData properties;
    }

    /// <summary>
    /// A dream players save crystals for: price is the crystals one ticket costs. The current
    /// contest has the same shape.
    /// </summary>
    public class ServerDream
    {
        public int id;
        public string title;
        public string description;
        public string mediaURL;
        public int price;
    }

    /// <summary>
    /// The game server in memory. CClan hands it what the client sends; every answer is computed
    /// from that and from the accounts kept here. Tests seed it and switch it off with Reachable.
    /// </summary>
    public static class GameServer
    {
        public static bool Reachable = true;
        public static string MinVersion = "1.0.0";
        /// <summary>Server clock minus the device clock.</summary>
        public static TimeSpan ClockOffset = TimeSpan.Zero;
        const int ScorePerCrystal = 100;
        const int MaxMultiplier = 5;
        /// <summary>A game ended within this time of the last one gets the raised multiplier.</summary>
        static readonly TimeSpan BonusWindow = TimeSpan.FromMinutes(5);
        public static int StartEnerdjinns = 5;
        const int StartBoosterTokens = 10;
        public static ServerDream CurrentContest;
        public static readonly List<Gamer> Gamers = new List<Gamer>();
        public static readonly List<ServerDream> Dreams = new List<ServerDream>();

        static int s_nextId = 0;

        public static DateTime Now { get { return DateTime.UtcNow + ClockOffset; } }

        /// <summary>Back to an empty, reachable server with the default settings; ends the SDK's session.</summary>
        public static void Reset()
        {
            Reachable = true;
            MinVersion = "1.0.0";
            ClockOffset = TimeSpan.Zero;
            StartEnerdjinns = 5;
            CurrentContest = null;
            Gamers.Clear();
            Dreams.Clear();
            s_nextId = 0;
            CClan.ClearSession();
        }

        public static ServerDream AddDream(int id, string title, string description, string mediaURL, int price)
        {
            ServerDream dream = new ServerDream() { id = id, title = title, description = description, mediaURL = mediaURL, price = price };
            Dreams.Add(dream);
            return dream;
        }

        /// <summary>An account that logs in with this email and password.</summary>
        public static Gamer AddGamer(string email, string password)
        {
            return Register(false, email, password);
        }

        public static Gamer FindGamer(string gamerId)
        {
            return Gamers.FirstOrDefault(g => g.id == gamerId);
        }

        /// <summary>
        /// Sets one property of an account, as the website does (e.g. "chosenDream" when the
        /// player picks a dream there).
        /// </summary>
        public static void SetProperty(string gamerId, string key, JsonData value)
        {
            FindGamer(gamerId).properties[key] = value;
        }

        public static string Iso(DateTime utc)
        {
            return utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        }

        internal static Gamer Register(bool anonymous, string email, string password)
        {
            s_nextId++;
            Gamer gamer = new Gamer()
            {
                id = "gamer" + s_nextId,
                secret = Guid.NewGuid().ToString("N"),
                email = email,
                password = password,
                anonymous = anonymous,
                name = anonymous ? "Guest " + s_nextId : email.Split('@')[0],
                properties = JsonMapper.ToObject("{}"),
            };
            JsonData p = gamer.properties;
            p["gameXP"] = 0;
            p["jadCrystals"] = 0;
            p["chosenDream"] = 0;
            p["gamesPlayedToShowBoosters"] = 0;
            p["enerdjinns"] = StartEnerdjinns;
            p["enerdjinnsBonus"] = 0;
            p["boosterTokens"] = StartBoosterTokens;
            p["avatar"] = "";
            p["bestScore"] = -1;
            p["linkedFacebookAccount"] = "";
            Gamers.Add(gamer);
            return gamer;
        }

        internal static Gamer FindByEmail(string email)
        {
            return Gamers.FirstOrDefault(g => !g.anonymous && string.Equals(g.email, email, StringComparison.OrdinalIgnoreCase));
        }

        internal static string LoginAnswer(Gamer gamer)
        {
            JsonData answer = JsonMapper.ToObject("{}");
            answer["gamer_id"] = gamer.id;
            answer["gamer_secret"] = gamer.secret;
            answer["email"] = gamer.email;
            answer["name"] = gamer.name;
            answer["anonymous"] = gamer.anonymous;
            return answer.ToJson();
        }

        internal static string Error(eErrorCode code, string message)
        {
            JsonData answer = JsonMapper.ToObject("{}");
            answer["name"] = code.ToString();
            answer["message"] = message;
            return answer.ToJson();
        }

        /// <summary>
        /// Runs a named server function for the gamer (null when nobody is logged in) with its
        /// arguments (a JSON object).
        /// </summary>
        internal static eErrorCode RunBatch(Gamer gamer, string name, JsonData args, out string result)
        {
            switch (name)
            {
                case "CheckVersion":
                {
                    Version client, min;
                    if (!Version.TryParse(Str(args, "version"), out client) || !Version.TryParse(MinVersion, out min))
                        return Fail(eErrorCode.enBadParameters, "Bad version", out result);
                    JsonData answer = JsonMapper.ToObject("{}");
                    answer["minVersion"] = MinVersion;
                    answer["newerVersionRequired"] = client < min;
                    result = answer.ToJson();
                    return eErrorCode.enOK;
                }
                case "GetDreams":
                {
                    JsonData list = JsonMapper.ToObject("[]");
                    foreach (ServerDream dream in Dreams)
                        list.Add(DreamJson(dream));
                    result = list.ToJson();
                    return eErrorCode.enOK;
                }
                case "GetCurrentContest":
                    if (CurrentContest == null)
                        return Fail(eErrorCode.enNotFound, "No contest running", out result);
                    result = DreamJson(CurrentContest).ToJson();
                    return eErrorCode.enOK;
                case "BestScores":
                {
                    int count = Int(args, "count", 10);
                    JsonData list = JsonMapper.ToObject("[]");
                    foreach (Gamer g in Gamers.Where(g => Int(g.properties, "bestScore", -1) >= 0).OrderByDescending(g => Int(g.properties, "bestScore", -1)).Take(count))
                    {
                        JsonData entry = JsonMapper.ToObject("{}");
                        entry["name"] = g.name;
                        entry["score"] = Int(g.properties, "bestScore", -1);
                        list.Add(entry);
                    }
                    result = list.ToJson();
                    return eErrorCode.enOK;
                }
                case "Log":
                    result = "{}";
                    return eErrorCode.enOK;
            }

            if (gamer == null)
                return Fail(eErrorCode.enNotLogged, "Not logged in", out result);
            JsonData p = gamer.properties;

            switch (name)
            {
                case "GetProperties":
                    break;
                case "SetProperties":
                    foreach (string key in args.Keys)
                        p[key] = args[key];
                    break;
                case "StartGame":
                    p["startGameDateTime"] = Iso(Now);
                    break;
                case "SpendEnerdjinnAndBoosterTokens":
                {
                    int tokens = Int(args, "tokens", -1);
                    int enerdjinns = Int(p, "enerdjinns", 0), bonus = Int(p, "enerdjinnsBonus", 0), boosterTokens = Int(p, "boosterTokens", 0);
                    if (tokens < 0)
                        return Fail(eErrorCode.enBadParameters, "Bad token count", out result);
                    if (enerdjinns + bonus <= 0 || boosterTokens < tokens)
                        return Fail(eErrorCode.enNotEnoughResources, "Not enough enerdjinns or booster tokens", out result);
                    // Regular enerdjinns go first, the bought ones after.
                    if (enerdjinns > 0)
                        p["enerdjinns"] = enerdjinns - 1;
                    else
                        p["enerdjinnsBonus"] = bonus - 1;
                    p["boosterTokens"] = boosterTokens - tokens;
                    break;
                }
                case "SpendBoosterTokens":
                {
                    int tokens = Int(args, "tokens", -1), boosterTokens = Int(p, "boosterTokens", 0);
                    if (tokens < 0)
                        return Fail(eErrorCode.enBadParameters, "Bad token count", out result);
                    if (boosterTokens < tokens)
                        return Fail(eErrorCode.enNotEnoughResources, "Not enough booster tokens", out result);
                    p["boosterTokens"] = boosterTokens - tokens;
                    break;
                }
                case "Credit":
                    foreach (string key in new[] { "enerdjinnsBonus", "boosterTokens", "jadCrystals" })
                        p[key] = Int(p, key, 0) + Math.Max(0, Int(args, key, 0));
                    break;
                case "LinkFacebook":
                    if (string.IsNullOrEmpty(Str(args, "facebookId")))
                        return Fail(eErrorCode.enBadParameters, "No social account given", out result);
                    p["linkedFacebookAccount"] = Str(args, "facebookId");
                    break;
                case "EndGame":
                    return EndGame(p, Int(args, "score", -1), out result);
                default:
                    return Fail(eErrorCode.enBadParameters, "Unknown batch " + name, out result);
            }

            JsonData account = JsonMapper.ToObject("{}");
            account["properties"] = p;
            account["serverTime"] = Iso(Now);
            result = account.ToJson();
            return eErrorCode.enOK;
        }

        /// <summary>
        /// Keeps the best score and credits the crystals won: score / ScorePerCrystal, times the
        /// multiplier when the game ends before the bonus of the previous one runs out. Each game
        /// then opens a new bonus window with the multiplier raised by one (up to MaxMultiplier).
        /// </summary>
        static eErrorCode EndGame(JsonData p, int score, out string result)
        {
            if (score < 0)
                return Fail(eErrorCode.enBadParameters, "Bad score", out result);

            DateTime now = Now;
            if (score > Int(p, "bestScore", -1))
                p["bestScore"] = score;

            DateTime bonusEnd;
            bool bonusRunning = DateTime.TryParse(Str(p, "endBonusMultiplierTime"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out bonusEnd) && now < bonusEnd;
            int multiplier = bonusRunning ? Math.Max(1, Int(p, "multiplier", 1)) : 1;
            int crystalsBase = score / ScorePerCrystal;
            int crystalsTotal = crystalsBase * multiplier;
            p["jadCrystals"] = Int(p, "jadCrystals", 0) + crystalsTotal;
            p["multiplier"] = Math.Min(multiplier + 1, MaxMultiplier);
            p["endBonusMultiplierTime"] = Iso(now + BonusWindow);

            JsonData answer = JsonMapper.ToObject("{}");
            answer["crystalsWonBase"] = crystalsBase;
            answer["crystalsWonTotal"] = crystalsTotal;
            answer["multiplier"] = multiplier;
            answer["endBonusMultiplierTime"] = p["endBonusMultiplierTime"];
            answer["jadCrystals"] = p["jadCrystals"];
            answer["bestScore"] = p["bestScore"];
            answer["serverTime"] = Iso(now);
            result = answer.ToJson();
            return eErrorCode.enOK;
        }

        static JsonData DreamJson(ServerDream dream)
        {
            JsonData json = JsonMapper.ToObject("{}");
            json["id"] = dream.id;
            json["title"] = dream.title;
            json["description"] = dream.description;
            json["mediaURL"] = dream.mediaURL;
            json["price"] = dream.price;
            return json;
        }

        static eErrorCode Fail(eErrorCode code, string message, out string result)
        {
            result = Error(code, message);
            return code;
        }

        static int Int(JsonData o, string key, int def)
        {
            if (o == null || !o.IsObject || !o.Keys.Contains(key) || o[key] == null)
                return def;
            JsonData v = o[key];
            if (v.IsInt) return (int)v;
            if (v.IsLong) return (int)(long)v;
            if (v.IsDouble) return (int)(double)v;
            int parsed;
            return v.IsString && int.TryParse((string)v, out parsed) ? parsed : def;
        }

        static string Str(JsonData o, string key)
        {
            if (o == null || !o.IsObject || !o.Keys.Contains(key) || o[key] == null)
                return null;
            return o[key].IsString ? (string)o[key] : o[key].ToString();
        }
    }
}

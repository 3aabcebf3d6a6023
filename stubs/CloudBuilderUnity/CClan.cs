// Stand-in for the game server SDK (CloudBuilderUnity) and the server behind it: the SDK's entry points and its session.
using LitJson;

namespace CloudBuilderUnity
{
    /// <summary>
    /// The SDK: holds the logged-in gamer's keys and sends each call to the GameServer, answering
    /// at once through the callback with an error code and a JSON text. With the server not
    /// Reachable every call but isUserLogged answers enNetworkError.
    /// </summary>
    public static class CClan
    {
        static string s_gamerId = null;
        static string s_gamerSecret = null;

        public static bool isUserLogged()
        {
            return s_gamerId != null;
        }

        public static string CurrentGamerId { get { return s_gamerId; } }

        /// <summary>The connection to the game server, for the offline mode.</summary>
        public static bool IsServerReachable()
        {
            return GameServer.Reachable;
        }

        public static void Setup(CloudBuilderDelegate aCallback)
        {
            aCallback(eErrorCode.enOK, "{}");
        }

        public static void LoginAnonymous(CloudBuilderDelegate aCallback)
        {
            if (Unreachable(aCallback))
                return;
            LoggedIn(GameServer.Register(true, null, null), aCallback);
        }

        /// <summary>Logs in with an email and a password; an unknown email gets a new account.</summary>
        public static void Login(string aEmail, string aPassword, CloudBuilderDelegate aCallback)
        {
            if (Unreachable(aCallback))
                return;
            if (string.IsNullOrEmpty(aEmail) || string.IsNullOrEmpty(aPassword) || !aEmail.Contains("@"))
            {
                aCallback(eErrorCode.enBadParameters, GameServer.Error(eErrorCode.enBadParameters, "An email and a password are needed"));
                return;
            }
            Gamer gamer = GameServer.FindByEmail(aEmail);
            if (gamer == null)
                gamer = GameServer.Register(false, aEmail, aPassword);
            else if (gamer.password != aPassword)
            {
                aCallback(eErrorCode.enBadCredentials, GameServer.Error(eErrorCode.enBadCredentials, "Wrong email or password"));
                return;
            }
            LoggedIn(gamer, aCallback);
        }

        /// <summary>Logs in again with the keys a previous login gave.</summary>
        public static void ResumeSession(string aGamerId, string aGamerSecret, CloudBuilderDelegate aCallback)
        {
            if (Unreachable(aCallback))
                return;
            Gamer gamer = GameServer.FindGamer(aGamerId);
            if (gamer == null || gamer.secret != aGamerSecret)
            {
                aCallback(eErrorCode.enBadCredentials, GameServer.Error(eErrorCode.enBadCredentials, "Unknown gamer"));
                return;
            }
            LoggedIn(gamer, aCallback);
        }

        public static void Logout(CloudBuilderDelegate aCallback)
        {
            if (Unreachable(aCallback))
                return;
            ClearSession();
            aCallback(eErrorCode.enOK, "{}");
        }

        /// <summary>Runs a named server function (see GameServer.RunBatch) with a JSON object of arguments.</summary>
        public static void RunBatch(string aName, string aJSONParams, CloudBuilderDelegate aCallback)
        {
            if (Unreachable(aCallback))
                return;
            Gamer gamer = GameServer.FindGamer(s_gamerId);
            if (gamer != null && gamer.secret != s_gamerSecret)
                gamer = null;
            JsonData args = JsonMapper.ToObject(string.IsNullOrEmpty(aJSONParams) ? "{}" : aJSONParams);
            string result;
            eErrorCode code = GameServer.RunBatch(gamer, aName, args, out result);
            aCallback(code, result);
        }

        internal static void ClearSession()
        {
            s_gamerId = null;
            s_gamerSecret = null;
        }

        static void LoggedIn(Gamer gamer, CloudBuilderDelegate aCallback)
        {
            s_gamerId = gamer.id;
            s_gamerSecret = gamer.secret;
            aCallback(eErrorCode.enOK, GameServer.LoginAnswer(gamer));
        }

        static bool Unreachable(CloudBuilderDelegate aCallback)
        {
            if (GameServer.Reachable)
                return false;
            aCallback(eErrorCode.enNetworkError, GameServer.Error(eErrorCode.enNetworkError, "The game server cannot be reached"));
            return true;
        }
    }
}

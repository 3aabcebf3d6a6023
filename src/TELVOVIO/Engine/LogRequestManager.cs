using System.Collections.Generic;
using TELVOVIO.ClanOfTheCloud;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Sends usage logs to the game server; they are dropped when it does not answer.
    /// </summary>
    public class LogRequestManager : Singleton<LogRequestManager>
    {
        public void SendLog(string _message)
        {
            Send("log", _message);
        }

        public void SendLogPanelOpen(string _panel)
        {
            Send("panelOpen", _panel);
        }

        /// <summary>_seconds: the game's length in seconds, as text.</summary>
        public void SendLogGameDuration(string _seconds)
        {
            Send("gameDuration", _seconds);
        }

        void Send(string _type, string _message)
        {
            if (Singleton<CloudBuilderManager>.Instance != null)
                Singleton<CloudBuilderManager>.Instance.RunBatch("Log", new Dictionary<string, object>() { { "type", _type }, { "message", _message } }, null, null);
        }
    }
}

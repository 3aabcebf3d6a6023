using System.Globalization;
using DeltaDNA;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Game events written as JSON into the analytics SDK's event store, e.g.
    /// {"eventName":"openPage","eventParams":{"page":"Shop (MenuScene)"}}.
    /// </summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        public IEventStore eventStore = new EventStore();

        /// <summary>
        /// A game launched after clicks in the shop over time seconds.
        /// </summary>
        public void GameStart(int clicks, float time)
        {
            Record("gameStarted", string.Format(CultureInfo.InvariantCulture, "\"clicks\":{0},\"time\":{1}", clicks, time));
        }

        public void OpenPageEvents(string page)
        {
            Record("openPage", "\"page\":" + Quote(page));
        }

        /// <summary>
        /// Another application launched from the game.
        /// </summary>
        public void GameLaunched(string game)
        {
            Record("gameLaunched", "\"game\":" + Quote(game));
        }

        private void Record(string eventName, string eventParams)
        {
            eventStore.Push("{\"eventName\":" + Quote(eventName) + ",\"eventParams\":{" + eventParams + "}}");
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private void OnDestroy()
        {
            eventStore.Dispose();
        }
    }
}

using System.Collections.Generic;
using System.Text;
using LitJson;
using TELVOVIO.ClanOfTheCloud;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// The best scores from the game server, listed in a dialog box.
    /// </summary>
    public static class GameLeaderboard
    {
        public const string TitleKey = "LeaderboardTitle";
        public const string EmptyKey = "LeaderboardEmpty";
        public static int count = 10;

        private static bool s_shown = false;
        private static PopUp s_box;

        /// <summary>True unless the leaderboard box is open.</summary>
        public static bool IsHidden
        {
            get { return !s_shown; }
        }

        /// <summary>
        /// Reads the best scores and opens a box listing them ("1. name  score" a line); a server
        /// error is reported instead. When the box is open, closes it instead (the callers toggle it).
        /// </summary>
        public static void OpenLeaderboard()
        {
            if (s_box != null)
            {
                s_box.Cancel();
                return;
            }
            CloudBuilderManager cloud = Singleton<CloudBuilderManager>.Instance;
            cloud.RunBatch("BestScores", new Dictionary<string, object>() { { "count", count } }, _list =>
            {
                StringBuilder lines = new StringBuilder();
                for (int i = 0; i < _list.Count; i++)
                    lines.Append(i + 1).Append(". ").Append(CloudBuilderManager.JsonString(_list[i], "name")).Append("  ")
                        .Append(CloudBuilderManager.JsonInt(_list[i], "score").MakeThousandSeparations()).Append('\n');
                string desc = _list.Count > 0 ? lines.ToString().TrimEnd('\n') : LocalizationManager.Get(EmptyKey);

                List<EventDelegate> onClose = new List<EventDelegate>() { new EventDelegate(() => s_shown = false) };
                s_shown = true;
                s_box = PopUpTools.CreateDialogBox(LocalizationManager.Get(TitleKey), desc, onClose, new List<EventDelegate>(onClose), null, "OK", true, null);
            }, _error => ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(cloud.localizationKeys.CotcErrorTitle), _error));
        }
    }
}

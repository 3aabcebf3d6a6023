using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Shows errors to the player in popups and logs them with the data added since the last one.
    /// </summary>
    public static class ErrorHandler
    {
        private static Dictionary<string, string> s_errorData = new Dictionary<string, string>();

        /// <summary>
        /// Context for the next error shown.
        /// </summary>
        public static void AddErrorData(string key, string value)
        {
            s_errorData[key] = value;
        }

        /// <summary>
        /// The title and message with an OK button; onClose runs when the popup closes.
        /// </summary>
        public static void DisplayMaskedMessage(string title, string message, List<EventDelegate> onClose = null)
        {
            Report(title, message);
            PopUpTools.CreateDialogBox(title, message, null, null, onClose, string.Empty, true, null);
        }

        /// <summary>
        /// Two buttons with the given labels; the back key answers no.
        /// </summary>
        public static void DisplayMessageWithChoices(string title, string description, List<EventDelegate> onYes, string labelYes, List<EventDelegate> onNo, string labelNo)
        {
            Report(title, description);
            PopUpTools.Create("PopUp", title, description, onYes, labelYes, onNo, labelNo, null, true);
        }

        private static void Report(string title, string message)
        {
            string data = string.Empty;
            foreach (KeyValuePair<string, string> entry in s_errorData)
                data += " " + entry.Key + "=" + entry.Value;
            s_errorData.Clear();
            Debug.LogWarning(title + ": " + message + data);
        }
    }
}

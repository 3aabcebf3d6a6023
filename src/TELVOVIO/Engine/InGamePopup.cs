using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// A popup built in code under the UI root: a message and one button per choice. A click closes
    /// the popup, then runs its choice.
    /// </summary>
    public class InGamePopup : MonoBehaviour
    {
        /// <summary>
        /// Each choice is a localization key for its button's label and the action it runs.
        /// </summary>
        public static InGamePopup Open(string name, string message, params (string labelKey, Action onClick)[] choices)
        {
            GameObject go = NGUITools.AddChild(UIRoot.list[0].gameObject);
            go.name = name;
            InGamePopup popup = go.AddComponent<InGamePopup>();

            GameObject messageGO = NGUITools.AddChild(go);
            messageGO.name = "Message";
            messageGO.AddComponent<UILabel>().text = message;

            for (int i = 0; i < choices.Length; i++)
            {
                Action onClick = choices[i].onClick;
                GameObject button = NGUITools.AddChild(go);
                button.name = choices[i].labelKey;
                // The buttons sit side by side, centred, under the message.
                button.transform.localPosition = new Vector3((i - (choices.Length - 1) * 0.5f) * 250f, -150f, 0f);
                button.AddComponent<UILabel>().text = LocalizationManager.Get(choices[i].labelKey);
                button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    popup.Close();
                    if (onClick != null)
                        onClick();
                }));
            }
            return popup;
        }

        /// <summary>
        /// True while the popup is on screen; a closed one is hidden at once and destroyed at the
        /// frame's end.
        /// </summary>
        public static bool IsOpen(InGamePopup popup)
        {
            return popup != null && popup.gameObject.activeSelf;
        }

        public void Close()
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}

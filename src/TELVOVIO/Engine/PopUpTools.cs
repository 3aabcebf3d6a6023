using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Popups under the first UI root. One built here is a "PopUp" object with a background
    /// sprite, "Title" and "Description" labels (left out when empty) and text buttons
    /// ("ConfirmButton", "CancelButton": a UILabel with a UIButton). A button closes the popup,
    /// then runs its list. With closeOnBackKey the back key acts as the cancel button.
    /// </summary>
    public static class PopUpTools
    {
        /// <summary>
        /// With a prefab, a copy of it is the popup: the texts go to its objects named "Title",
        /// "Description" and "ConfirmButton" (their own or first child label) when not empty, and
        /// its buttons named "ConfirmButton", "CancelButton" and "CloseButton" are wired. Without
        /// one, the popup is built with a confirm button (buttonLabel, else "OK") and a cancel
        /// button when onCancel is given. onClose runs whenever the popup closes.
        /// </summary>
        public static PopUp CreateDialogBox(string title, string description, List<EventDelegate> onConfirm, List<EventDelegate> onCancel, List<EventDelegate> onClose, string buttonLabel, bool closeOnBackKey, GameObject prefab)
        {
            if (prefab == null)
            {
                string confirmLabel = string.IsNullOrEmpty(buttonLabel) ? LocalizationManager.Get("OK") : buttonLabel;
                return Create("PopUp", title, description, onConfirm, confirmLabel, onCancel, onCancel != null ? LocalizationManager.Get("Cancel") : null, onClose, closeOnBackKey);
            }

            GameObject go = UnifiedUIRootTools.AddChild(prefab);
            PopUp popup = go.GetComponent<PopUp>();
            if (popup == null)
                popup = go.AddComponent<PopUp>();
            popup.onCancel = onCancel;
            popup.onClose = onClose;

            SetText(go, "Title", title);
            SetText(go, "Description", description);
            SetText(go, "ConfirmButton", buttonLabel);
            Wire(go, "ConfirmButton", () => { popup.Close(); EventDelegate.Execute(onConfirm); });
            Wire(go, "CancelButton", popup.Cancel);
            Wire(go, "CloseButton", popup.Close);

            if (closeOnBackKey)
                AndroidKeysManager.PushMethod(popup.Cancel, true);
            return popup;
        }

        public static PopUp CreateYesNoBox(string title, List<EventDelegate> onYes, List<EventDelegate> onNo)
        {
            return Create("PopUp", title, string.Empty, onYes, LocalizationManager.Get("Yes"), onNo, LocalizationManager.Get("No"), null, true);
        }

        /// <summary>
        /// An error title and message with an OK button.
        /// </summary>
        public static PopUp CreateErrorHelpBox(string title, string message, bool closeOnBackKey)
        {
            return Create("ErrorBox", title, message, null, LocalizationManager.Get("OK"), null, null, null, closeOnBackKey);
        }

        /// <summary>
        /// A message with a text button per choice, named by its label's localization key; a click
        /// closes the popup, then runs the choice.
        /// </summary>
        public static PopUp CreateChoiceBox(string name, string message, params (string labelKey, System.Action onClick)[] choices)
        {
            PopUp popup = Create(name, message, null, null, null, null, null, null, false);
            for (int i = 0; i < choices.Length; i++)
            {
                System.Action onClick = choices[i].onClick;
                AddButton(popup.gameObject, choices[i].labelKey, LocalizationManager.Get(choices[i].labelKey),
                    new Vector3((i - (choices.Length - 1) * 0.5f) * 250f, -120f, 0f),
                    () => { popup.Close(); if (onClick != null) onClick(); });
            }
            return popup;
        }

        /// <summary>
        /// Builds a popup; a null label leaves its button out.
        /// </summary>
        internal static PopUp Create(string name, string title, string description, List<EventDelegate> onConfirm, string confirmLabel, List<EventDelegate> onCancel, string cancelLabel, List<EventDelegate> onClose, bool closeOnBackKey)
        {
            GameObject go = NGUITools.AddChild(UIRoot.list[0].gameObject);
            go.name = name;
            UISprite background = go.AddComponent<UISprite>();
            background.spriteName = "PopUpBackground";
            background.depth = 100;
            background.width = 600;
            background.height = 400;

            PopUp popup = go.AddComponent<PopUp>();
            popup.onCancel = onCancel;
            popup.onClose = onClose;

            AddLabel(go, "Title", title, new Vector3(0f, 120f, 0f));
            AddLabel(go, "Description", description, new Vector3(0f, 20f, 0f));

            float x = cancelLabel != null && confirmLabel != null ? 120f : 0f;
            if (confirmLabel != null)
                AddButton(go, "ConfirmButton", confirmLabel, new Vector3(-x, -120f, 0f), () => { popup.Close(); EventDelegate.Execute(onConfirm); });
            if (cancelLabel != null)
                AddButton(go, "CancelButton", cancelLabel, new Vector3(x, -120f, 0f), popup.Cancel);

            if (closeOnBackKey)
                AndroidKeysManager.PushMethod(popup.Cancel, true);
            return popup;
        }

        /// <summary>
        /// A label child, none when the text is empty.
        /// </summary>
        internal static UILabel AddLabel(GameObject parent, string name, string text, Vector3 position)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            GameObject go = NGUITools.AddChild(parent);
            go.name = name;
            go.transform.localPosition = position;
            UILabel label = go.AddComponent<UILabel>();
            label.depth = 101;
            label.text = text;
            return label;
        }

        /// <summary>
        /// A text button: a label child with a UIButton whose click calls onClick.
        /// </summary>
        internal static UIButton AddButton(GameObject parent, string name, string text, Vector3 position, EventDelegate.Callback onClick)
        {
            UIButton button = AddLabel(parent, name, text, position).gameObject.AddComponent<UIButton>();
            EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        private static Transform FindNamed(GameObject root, string name)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name)
                    return t;
            }
            return null;
        }

        private static void SetText(GameObject root, string name, string text)
        {
            Transform t = FindNamed(root, name);
            if (t != null && !string.IsNullOrEmpty(text))
            {
                UILabel label = t.GetComponentInChildren<UILabel>();
                if (label != null)
                    label.text = text;
            }
        }

        private static void Wire(GameObject root, string name, EventDelegate.Callback onClick)
        {
            Transform t = FindNamed(root, name);
            UIButton button = t != null ? t.GetComponent<UIButton>() : null;
            if (button != null)
                EventDelegate.Add(button.onClick, onClick);
        }
    }
}

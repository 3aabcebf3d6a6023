using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// The pause popup: resume, back to the map, or exit to the start screen. Leaving restores normal
    /// time, since the pause stopped it.
    /// </summary>
    public static class PopupPause
    {
        private static PopUp m_popup;
        private static Action m_onResume;

        /// <summary>
        /// Opens the popup, or closes it and resumes when it is already open (the back key pauses
        /// again while paused).
        /// </summary>
        public static void Toggle(Action onResume)
        {
            if (m_popup != null)
            {
                m_popup.Close();
                Resume();
                return;
            }

            m_onResume = onResume;
            m_popup = PopUpTools.CreateChoiceBox("PopupPause", LocalizationManager.Get("PopupPauseTitle"),
                ("PopupPauseResume", (Action)Resume),
                ("PopupPauseBackToMap", (Action)BackToMap),
                ("PopupPauseExit", (Action)Exit));
        }

        private static void Resume()
        {
            if (m_onResume != null)
                m_onResume();
        }

        private static void BackToMap()
        {
            Time.timeScale = 1;
            // The map is in the menu scene: the fade goes there.
            Singleton<FadeScreen>.Instance.CallBlackScreen_ToMap();
        }

        private static void Exit()
        {
            Time.timeScale = 1;
            Application.LoadLevel("EcranStart");
        }
    }
}

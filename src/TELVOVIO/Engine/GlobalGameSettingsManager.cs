/*
 * Holds the menu flags and the music and sound preferences on Instance, and shows a settings popup
 * that flips the two audio preferences. Toggle does nothing without an Instance; otherwise it
 * closes the popup kept in m_panel or builds one through OpenPanel. Each switch button flips its
 * flag, rewrites its own label with SwitchText and passes both flags, as mute states, to the
 * SoundManager.
 */
using CasualUtilities;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Settings kept across scenes, and the settings popup with its music and sound switches.
    /// </summary>
    public class GlobalGameSettingsManager : Singleton<GlobalGameSettingsManager>
    {
        public bool m_startMenuWithShop;
        public bool m_hasPlayed;
        public bool m_enableMusic = true;
        public bool m_enableSoundEffects = true;

        private PopUp m_panel;

        /// <summary>
        /// Opens the settings popup ("Settings": the "MusicSwitch" and "SoundSwitch" buttons and an
        /// OK button), or closes it when open.
        /// </summary>
        public static void Toggle()
        {
            if (Instance == null)
                return;

            // The open popup is known only through m_panel, which is cleared after Close so that
            // the next call opens a new one.
            if (Instance.m_panel != null)
            {
                Instance.m_panel.Close();
                Instance.m_panel = null;
            }
            else
            {
                Instance.OpenPanel();
            }
        }

        private void OpenPanel()
        {
            m_panel = PopUpTools.Create("Settings", LocalizationManager.Get("Settings"), string.Empty, null, LocalizationManager.Get("OK"), null, null, null, true);

            UILabel music = null;
            // music takes the UILabel of the new button, so the click lambda, which runs later,
            // can relabel that same button.
            music = PopUpTools.AddButton(m_panel.gameObject, "MusicSwitch", SwitchText("Music", m_enableMusic), new Vector3(0f, 40f, 0f), () =>
            {
                m_enableMusic = !m_enableMusic;
                music.text = SwitchText("Music", m_enableMusic);
                ApplyToSoundManager();
            }).GetComponent<UILabel>();

            UILabel sound = null;
            sound = PopUpTools.AddButton(m_panel.gameObject, "SoundSwitch", SwitchText("Sound", m_enableSoundEffects), new Vector3(0f, -20f, 0f), () =>
            {
                m_enableSoundEffects = !m_enableSoundEffects;
                sound.text = SwitchText("Sound", m_enableSoundEffects);
                ApplyToSoundManager();
            }).GetComponent<UILabel>();
        }

        private static string SwitchText(string key, bool enabled)
        {
            // For example, key "Music" with enabled true gives the localized "Music", then ": ",
            // then the localized "On".
            return LocalizationManager.Get(key) + ": " + LocalizationManager.Get(enabled ? "On" : "Off");
        }

        private void ApplyToSoundManager()
        {
            if (SoundManager.Instance != null)
            {
                // The flags say enabled and the SoundManager says muted, so each flag is negated.
                // With no SoundManager nothing is applied, but the flags still change.
                SoundManager.Instance.MusicMuted = !m_enableMusic;
                SoundManager.Instance.SoundsOnlyMuted = !m_enableSoundEffects;
            }
        }
    }
}

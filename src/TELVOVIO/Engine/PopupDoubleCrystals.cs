using System;
using UnityEngine;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Offers to double the crystals won this game for watching a video. No ad network runs here:
    /// accepting the offer stands for a watched video, and offline no video is available.
    /// </summary>
    public static class PopupDoubleCrystals
    {
        public static EndGameMultiplierJson endGameMultiplierJson;
        public static ScoreScreenActions scoreScreenInstance;
        public static Transform targetCrystalEndAnim;

        private static PopUp m_popup;
        private static Action<bool> m_onClose;

        /// <summary>
        /// Opens the offer, or closes it as declined when it is open; onClose gets true when the
        /// crystals were doubled.
        /// </summary>
        public static void Toggle(Action<bool> onClose)
        {
            if (m_popup != null)
            {
                m_popup.Close();
                m_onClose(false);
                return;
            }

            m_onClose = onClose;
            if (OfflineModeManager.IsOffline())
            {
                onClose(false);
                return;
            }

            m_popup = PopUpTools.CreateChoiceBox("PopupDoubleCrystals",
                string.Format(LocalizationManager.Get("PopupDoubleCrystals"), endGameMultiplierJson.crystalsWonTotal),
                ("PopupDoubleCrystalsWatch", (Action)DoubleCrystals),
                ("PopupDoubleCrystalsNo", () => onClose(false)));
        }

        /// <summary>
        /// The crystals won count twice: the account is credited with them again, then the score
        /// screen counts the doubled crystals from the pre-game total.
        /// </summary>
        private static void DoubleCrystals()
        {
            int won = endGameMultiplierJson.crystalsWonTotal;
            Singleton<AccountManager>.Instance.CreditAccount(0, 0, won, () =>
            {
                endGameMultiplierJson.crystalsWonBase *= 2;
                endGameMultiplierJson.crystalsWonTotal *= 2;
                ShowCrystals(scoreScreenInstance, endGameMultiplierJson, endGameMultiplierJson.crystalsWonBase);
                m_onClose(true);
            }, (string _errorMessage) => m_onClose(false));
        }

        /// <summary>
        /// Counts crystals on the score screen from the pre-game total (the account's crystals less
        /// all those won this game).
        /// </summary>
        internal static void ShowCrystals(ScoreScreenActions screen, EndGameMultiplierJson json, int crystals)
        {
            screen.m_startCrystalCount = (int)Singleton<AccountManager>.Instance.userAccount.jadCrystals - json.crystalsWonTotal;
            screen.m_finalJadCristalCount = crystals;
            screen.SetJadcrystalProgress(crystals);
        }
    }
}

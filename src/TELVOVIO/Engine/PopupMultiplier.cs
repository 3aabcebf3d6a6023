using System;
using UnityEngine;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Shows the crystals the player's multiplier added to this game (total won minus base), then
    /// the score screen counts the total. With no bonus nothing is shown.
    /// </summary>
    public static class PopupMultiplier
    {
        public static EndGameMultiplierJson endGameMultiplierJson;
        public static ScoreScreenActions scoreScreenInstance;
        public static Transform targetCrystalEndAnim;

        private static PopUp m_popup;
        private static Action m_onClose;

        /// <summary>
        /// Opens the popup, or closes it when it is open; onClose runs once it is closed.
        /// </summary>
        public static void Toggle(Action onClose)
        {
            if (m_popup != null)
            {
                m_popup.Close();
                ShowTotal();
                return;
            }

            m_onClose = onClose;
            int bonus = endGameMultiplierJson.crystalsWonTotal - endGameMultiplierJson.crystalsWonBase;
            if (bonus <= 0)
            {
                onClose();
                return;
            }

            m_popup = PopUpTools.CreateChoiceBox("PopupMultiplier",
                string.Format(LocalizationManager.Get("PopupMultiplier"), bonus, endGameMultiplierJson.multiplier),
                ("OK", (Action)ShowTotal));
        }

        private static void ShowTotal()
        {
            PopupDoubleCrystals.ShowCrystals(scoreScreenInstance, endGameMultiplierJson, endGameMultiplierJson.crystalsWonTotal);
            m_onClose();
        }
    }
}

using System;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Offered once a game when no card can be played: apply the failure booster (a joker) to play
    /// on, or cancel and end the game.
    /// </summary>
    public static class PopupBoosterFailure
    {
        private static GameManager m_offeredInGame;

        /// <summary>
        /// True once the popup was offered in the running game; a new game (a new GameManager)
        /// clears it.
        /// </summary>
        public static bool used
        {
            get { return m_offeredInGame != null && m_offeredInGame == GameManager.Instance; }
            set { m_offeredInGame = value ? GameManager.Instance : null; }
        }

        public static void Toggle(Action onApply, Action onCancel)
        {
            used = true;
            PopUpTools.CreateChoiceBox("PopupBoosterFailure", LocalizationManager.Get("PopupBoosterFailureTitle"),
                ("PopupBoosterFailureApply", onApply),
                ("PopupBoosterFailureCancel", onCancel));
        }
    }
}

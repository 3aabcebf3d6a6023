using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// The play modes: offline (the game server can't be reached; checked each frame, SetOffline
    /// also sets it), training and anonymous (guest), chosen at login. Offline and training
    /// changes run their delegates. The menu's ping widgets show the connection. Without an
    /// instance every mode reads false and the calls do nothing.
    /// </summary>
    public class OfflineModeManager : Singleton<OfflineModeManager>
    {
        public UISprite ping_sprite;
        public UILabel ping_label;

        private bool m_offline;
        private bool m_training;
        private bool m_anonymous;
        private bool m_inGame;
        private List<EventDelegate> m_offlineDelegates = new List<EventDelegate>();
        private List<EventDelegate> m_trainingDelegates = new List<EventDelegate>();

        public static bool IsOffline()
        {
            return Instance != null && Instance.m_offline;
        }

        public static bool IsTraining()
        {
            return Instance != null && Instance.m_training;
        }

        public static bool IsAnonymous()
        {
            return Instance != null && Instance.m_anonymous;
        }

        public static bool IsInGame()
        {
            return Instance != null && Instance.m_inGame;
        }

        public static void SetOffline(bool offline)
        {
            if (Instance == null || Instance.m_offline == offline)
                return;
            Instance.m_offline = offline;
            EventDelegate.Execute(Instance.m_offlineDelegates);
        }

        public static void SetTraining(bool training)
        {
            if (Instance == null || Instance.m_training == training)
                return;
            Instance.m_training = training;
            EventDelegate.Execute(Instance.m_trainingDelegates);
        }

        public static void SetAnonymous(bool anonymous)
        {
            if (Instance != null)
                Instance.m_anonymous = anonymous;
        }

        public static void SetInGame(bool inGame)
        {
            if (Instance != null)
                Instance.m_inGame = inGame;
        }

        /// <summary>
        /// callback runs on each offline change; a oneShot one only on the next.
        /// </summary>
        public static void AddOfflineDelegate(EventDelegate.Callback callback, bool oneShot)
        {
            if (Instance != null)
                EventDelegate.Add(Instance.m_offlineDelegates, callback, oneShot);
        }

        public static void RemoveOfflineDelegate(EventDelegate.Callback callback)
        {
            if (Instance != null)
                EventDelegate.Remove(Instance.m_offlineDelegates, callback);
        }

        /// <summary>
        /// callback runs on each training change; a oneShot one only on the next.
        /// </summary>
        public static void AddTrainingDelegate(EventDelegate.Callback callback, bool oneShot)
        {
            if (Instance != null)
                EventDelegate.Add(Instance.m_trainingDelegates, callback, oneShot);
        }

        public static void RemoveTrainingDelegate(EventDelegate.Callback callback)
        {
            if (Instance != null)
                EventDelegate.Remove(Instance.m_trainingDelegates, callback);
        }

        private void Update()
        {
            SetOffline(!CloudBuilderUnity.CClan.IsServerReachable());
            if (ping_sprite != null)
                ping_sprite.spriteName = m_offline ? "PingOffline" : "PingOnline";
            if (ping_label != null)
                ping_label.text = LocalizationManager.Get(m_offline ? "Offline" : "Online");
        }
    }
}

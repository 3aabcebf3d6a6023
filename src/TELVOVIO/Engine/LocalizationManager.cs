using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Keeps the CSV files whose texts NGUI's Localization serves.
    /// </summary>
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        public List<TextAsset> m_localizationFiles = new List<TextAsset>();

        protected override void Awake()
        {
            base.Awake();
            UpdateCSVFiles();
        }

        /// <summary>
        /// Loads every file of the list into Localization; a key found again takes the later text.
        /// </summary>
        public void UpdateCSVFiles()
        {
            foreach (TextAsset file in m_localizationFiles)
            {
                if (file != null)
                    Localization.LoadCSV(file);
            }
        }

        /// <summary>
        /// The text of the key in the current language (the key itself when unknown).
        /// </summary>
        public static string Get(string key)
        {
            return Localization.Get(key);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// The languages the game offers. Callers take index 0 as English and 1 as Russian.
    /// </summary>
    public class LocalizationSettings {
        private static LocalizationSettings s_Instance;

        public static LocalizationSettings Instance {
            get { return s_Instance ?? (s_Instance = new LocalizationSettings()); }
        }

        public List<SystemLanguage> AvailableLanguages { get; } = new List<SystemLanguage>();
    }
}

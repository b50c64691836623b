using System;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// Holds the current language and raises LocaleChanged when it changes. It starts with the
    /// system language, or the first available language when the system one is not available.
    /// </summary>
    public class Localization {
        private static Localization s_Instance;

        private SystemLanguage m_CurrentLanguage;

        public static Localization Instance {
            get { return s_Instance ?? (s_Instance = new Localization()); }
        }

        public event EventHandler<LocaleChangedEventArgs> LocaleChanged;

        private Localization() {
            var languages = LocalizationSettings.Instance.AvailableLanguages;
            m_CurrentLanguage = Application.systemLanguage;
            if (languages.Count > 0 && !languages.Contains(m_CurrentLanguage)) {
                m_CurrentLanguage = languages[0];
            }
        }

        public SystemLanguage CurrentLanguage {
            get { return m_CurrentLanguage; }
            set {
                // Setting the same language raises nothing.
                if (value == m_CurrentLanguage) {
                    return;
                }
                var previous = m_CurrentLanguage;
                m_CurrentLanguage = value;
                LocaleChanged?.Invoke(this, new LocaleChangedEventArgs(previous, value));
            }
        }
    }
}

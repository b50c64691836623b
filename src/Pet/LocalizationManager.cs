/*
 * Keeps an in-memory table that maps each listed asset's name to its string value for one
 * language, and rebuilds it at Start and on every Localization.LocaleChanged event. After each
 * event-driven rebuild it raises the static OnLocaleChange so listeners such as CodeExamples can
 * read the new strings through Instance. Awake sets Instance. Start then subscribes, picks the
 * language according to lngChangeType and builds the first table. Every rebuild also saves the
 * language to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;

namespace Pet {
    public class LocalizationManager : MonoBehaviour {
        public delegate void LocaleChangeEvent();
        public static event LocaleChangeEvent OnLocaleChange;
        public static LocalizationManager Instance;
        public LanguageChangeType lngChangeType;
        public LocalizedAssetBase[] localeTextAssets;
        public LocalizationStrings currentLocalization;
        private SystemLanguage userLanguage;
        /// <summary>
        /// PlayerPrefs key holding the enum name written by SaveUserLanguage and parsed back in
        /// LoadSavedLanguage.
        /// </summary>
        private string userLanguagePrefName = "UserLanguage";

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            Localization.Instance.LocaleChanged += LocaleChanged;
            LoadSavedLanguage();
            BuildLocalizationDictionary(userLanguage);
        }

        private void OnDestroy() {
            Localization.Instance.LocaleChanged -= LocaleChanged;
        }

        private void LocaleChanged(object sender, LocaleChangedEventArgs e) {
            BuildLocalizationDictionary(e.CurrentLanguage);
            OnLocaleChange?.Invoke();
        }

        private void BuildLocalizationDictionary(SystemLanguage newLang) {
            SaveUserLanguage(newLang);
            currentLocalization.language = newLang;
            //Создание словаря в памяти
            currentLocalization.dictionary.Clear();
            foreach (var locAsset in localeTextAssets) {
                currentLocalization.dictionary.Add(locAsset.name, GetValueFromLocalizedAssetByLang(locAsset, newLang));
            }
        }

        /// <summary>
        /// Returns the string form of the first item whose language matches. With no match it
        /// returns the "{EmptyString}" placeholder, which callers test for instead of a format
        /// string.
        /// </summary>
        private string GetValueFromLocalizedAssetByLang(LocalizedAssetBase localizedAsset, SystemLanguage lang) {
            foreach (var localeItem in localizedAsset.LocaleItems) {
                if (localeItem.Language == lang) {
                    return localeItem.ObjectValue.ToString();
                }
            }

            return "{EmptyString}";
        }

        private void LoadSavedLanguage() {
            // In Manual mode an empty or absent preference falls back to English. Enum.Parse
            // throws if the stored text is not a SystemLanguage name. If neither mode matches,
            // userLanguage keeps its default value.
            if (lngChangeType == LanguageChangeType.Manual) {
                string strUserLng = PlayerPrefs.GetString(userLanguagePrefName);
                if (string.IsNullOrEmpty(strUserLng)) {
                    userLanguage = SystemLanguage.English;
                }
                else {
                    userLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), strUserLng);
                }
                Localization.Instance.CurrentLanguage = userLanguage;
            }
            //Если автоматическое определение языка, то вычислить язык по текущей настройке системы
            else if (lngChangeType == LanguageChangeType.Auto) {
                if (Application.systemLanguage == SystemLanguage.English ||
                    Application.systemLanguage == SystemLanguage.Russian) {
                    userLanguage = Application.systemLanguage;
                    if (userLanguage == SystemLanguage.Russian) {
                        // Russian maps to AvailableLanguages[1] and English to [0], so the
                        // settings list must hold at least two entries in that order.
                        Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[1];
                    }
                    if (userLanguage == SystemLanguage.English) {
                        Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[0];
                    }
                }
                else {
                    // Any other system language is treated as English.
                    userLanguage = SystemLanguage.English;
                    Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[0];
                }
            }
        }

        private void SaveUserLanguage(SystemLanguage userLang) {
            PlayerPrefs.SetString(userLanguagePrefName, userLang.ToString());
        }

        public string GetLocalizedString(string key) {
            // Throws KeyNotFoundException for a name not in localeTextAssets or before Start has
            // built the table.
            return currentLocalization.dictionary[key];
        }

        public LocalizationStrings GetCurrentLocalization() {
            return currentLocalization;
        }
    }

    //========================================================================================

    [Serializable]
    public class LocalizationStrings {
        public SystemLanguage language;
        public Dictionary<string, string> dictionary = new Dictionary<string, string>();
    }
}

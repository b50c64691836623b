using System.Linq;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized string asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedText", menuName = "GameToolkit/Localization/Text")]
    public class LocalizedText : LocalizedAsset<string> {
        [SerializeField]
        private TextLocaleItem[] m_LocaleItems = new TextLocaleItem[0];

        public override LocaleItemBase[] LocaleItems {
            get { return m_LocaleItems; }
        }

        /// <summary>
        /// Sets the value for a language, adding its item when missing (for assets built in code).
        /// </summary>
        public void SetLocaleValue(SystemLanguage language, string value) {
            var item = m_LocaleItems.FirstOrDefault(x => x.Language == language);
            if (item == null) {
                item = new TextLocaleItem { Language = language };
                m_LocaleItems = m_LocaleItems.Append(item).ToArray();
            }
            item.Value = value;
        }

        [System.Serializable]
        private class TextLocaleItem : LocaleItem<string> { }
    }
}

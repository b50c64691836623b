/*
 * A string asset whose per-language entries sit in a serialized array, handed out as base items
 * through LocaleItems.
 */
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized string asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedText", menuName = "GameToolkit/Localization/Text")]
    public class LocalizedText : LocalizedAsset<string> {
        [SerializeField]
        private TextLocaleItem[] m_LocaleItems = new TextLocaleItem[1];

        public override LocaleItemBase[] LocaleItems {
            get { return m_LocaleItems; }
        }

        /// <summary>
        /// A concrete serializable subclass, so Unity can store the generic string items.
        /// </summary>
        [System.Serializable]
        private class TextLocaleItem : LocaleItem<string> { }
    }
}

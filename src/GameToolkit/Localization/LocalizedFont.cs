using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized Font asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedFont", menuName = "GameToolkit/Localization/Font")]
    public class LocalizedFont : LocalizedAsset<Font> {
        [SerializeField]
        private FontLocaleItem[] m_LocaleItems = new FontLocaleItem[1];

        /// <summary>
        /// Gets the locale items.
        /// </summary>
        /// <value>The locale items.</value>
        public override LocaleItemBase[] LocaleItems {
            // Array covariance lets the derived item array be returned as the base type.
            get { return m_LocaleItems; }
        }

        [System.Serializable]
        private class FontLocaleItem : LocaleItem<Font> { }
    }
}

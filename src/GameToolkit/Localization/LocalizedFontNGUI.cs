using UnityEngine;
namespace GameToolkit.Localization {
    /// <summary>
    /// A localized UIFont asset for NGUI.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedFontNGUI", menuName = "GameToolkit/Localization/FontNGUI")]
    public class LocalizedFontNGUI : LocalizedAsset<UIFont> {
        [SerializeField]
        private FontLocaleItemNGUI[] m_LocaleItems = new FontLocaleItemNGUI[1];

        /// <summary>
        /// Gets the locale items.
        /// </summary>
        /// <value>The locale items.</value>
        public override LocaleItemBase[] LocaleItems {
            // Array covariance lets the derived item array be returned as the base type and lets
            // TypedLocaleItems cast it back.
            get { return m_LocaleItems; }
        }

        [System.Serializable]
        private class FontLocaleItemNGUI : LocaleItem<UIFont> { }
    }
}

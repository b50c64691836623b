/*
 * A Texture asset whose per-language entries sit in a serialized array, handed out as base items
 * through LocaleItems.
 */
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized Texture asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedTexture", menuName = "GameToolkit/Localization/Texture")]
    public class LocalizedTexture : LocalizedAsset<Texture> {
        [SerializeField]
        private TextureLocaleItem[] m_LocaleItems = new TextureLocaleItem[1];

        public override LocaleItemBase[] LocaleItems {
            get { return m_LocaleItems; }
        }

        /// <summary>
        /// A concrete serializable subclass, so Unity can store the generic Texture items.
        /// </summary>
        [System.Serializable]
        private class TextureLocaleItem : LocaleItem<Texture> { }
    }
}

using System.Linq;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized Texture asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedTexture", menuName = "GameToolkit/Localization/Texture")]
    public class LocalizedTexture : LocalizedAsset<Texture> {
        [SerializeField]
        private TextureLocaleItem[] m_LocaleItems = new TextureLocaleItem[0];

        public override LocaleItemBase[] LocaleItems {
            get { return m_LocaleItems; }
        }

        /// <summary>
        /// Sets the value for a language, adding its item when missing (for assets built in code).
        /// </summary>
        public void SetLocaleValue(SystemLanguage language, Texture value) {
            var item = m_LocaleItems.FirstOrDefault(x => x.Language == language);
            if (item == null) {
                item = new TextureLocaleItem { Language = language };
                m_LocaleItems = m_LocaleItems.Append(item).ToArray();
            }
            item.Value = value;
        }

        [System.Serializable]
        private class TextureLocaleItem : LocaleItem<Texture> { }
    }
}

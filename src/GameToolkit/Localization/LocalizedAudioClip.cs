using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A localized AudioClip asset.
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizedAudioClip", menuName = "GameToolkit/Localization/AudioClip")]
    public class LocalizedAudioClip : LocalizedAsset<AudioClip> {
        [SerializeField]
        private AudioClipLocaleItem[] m_LocaleItems = new AudioClipLocaleItem[1];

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
        private class AudioClipLocaleItem : LocaleItem<AudioClip> {}
    }
}

using System;
using System.Linq;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A non-generic base class for a localized asset.
    /// </summary>
    public abstract class LocalizedAssetBase : ScriptableObject {
        /// <summary>
        /// Gets the locale items.
        /// </summary>
        /// <value>The locale items.</value>
        public abstract LocaleItemBase[] LocaleItems { get; }
        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public abstract Type ValueType { get; }
    }

    /// <summary>
    /// A generic class for a localized asset.
    /// </summary>
    /// <typeparam name="T">Asset value type.</typeparam>
    public abstract class LocalizedAsset<T> : LocalizedAssetBase where T : class {
        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public override Type ValueType { get { return GetValueType(); } }
        /// <summary>
        /// Gets the value type.
        /// </summary>
        /// <returns>The value type.</returns>
        public static Type GetValueType() { return typeof(T); }
        /// <summary>
        /// Gets the typed locale items.
        /// </summary>
        /// <value>The locale items.</value>
        public LocaleItem<T>[] TypedLocaleItems { get { return LocaleItems as LocaleItem<T>[]; } }

        /// <summary>
        /// Gets the value for current locale.
        /// </summary>
        /// <value>The value.</value>
        public T Value {
            get {
                // Falls back to the first item when the current language is missing. Returns null
                // if there are no items.
                var item = GetLocaleValue(Localization.Instance.CurrentLanguage);
                if (item == null) {
                    var firstItem = TypedLocaleItems.FirstOrDefault();
                    item = (firstItem == null) ? null : firstItem.Value;
                }
                return item;
            }
        }

        /// <summary>
        /// Determines whether the specified language exists as a locale.
        /// </summary>
        /// <returns><c>true</c>, if has the specified locale, <c>false</c> otherwise.</returns>
        /// <param name="language">Language.</param>
        public bool HasLocale(SystemLanguage language) {
            var item = LocaleItems.FirstOrDefault(x => x.Language == language);
            return (item != null);
        }

        /// <summary>
        /// Gets the locale value.
        /// </summary>
        /// <returns>The locale value.</returns>
        /// <param name="language">Language.</param>
        public T GetLocaleValue(SystemLanguage language) {
            // Returns null for a missing language, which is what triggers the fallback in Value.
            var item = TypedLocaleItems.FirstOrDefault(x => x.Language == language);
            if (item != null) {
                return item.Value;
            }
            return null;
        }

        /// <summary>
        /// Get a value for current locale.
        /// </summary>
        /// <param name="asset">The asset.</param>
        public static implicit operator T(LocalizedAsset<T> asset) {
            // Unity's bool conversion treats a destroyed asset like null, so both give null.
            return (asset) ? asset.Value : null;
        }
    }
}

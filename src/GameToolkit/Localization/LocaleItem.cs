using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// A non-generic base class for a locale item.
    /// </summary>
    public abstract class LocaleItemBase {
        [SerializeField]
        [Tooltip("Locale language.")]
        private SystemLanguage m_Language = SystemLanguage.English;

        /// <summary>
        /// Gets or sets the locale language.
        /// </summary>
        /// <value>The locale language.</value>
        public SystemLanguage Language {
            get { return m_Language; }
            set { m_Language = value; }
        }
        /// <summary>
        /// Gets or sets the value in object.
        /// </summary>
        /// <value>The object value.</value>
        public abstract object ObjectValue { get; set; }
    }

    /// <summary>
    /// A generic class for a locale item.
    /// </summary>
    /// <typeparam name="T">Item value type.</typeparam>
    public class LocaleItem<T> : LocaleItemBase {
        [SerializeField]
        [Tooltip("Locale value.")]
        private T m_Value;
        /// <summary>
        /// Initializes a new instance of the <see cref="GameToolkit.Localization.LocaleItem{T}"/> class.
        /// </summary>
        public LocaleItem() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GameToolkit.Localization.LocaleItem{T}"/> class.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <param name="value">Value.</param>
        public LocaleItem(SystemLanguage language, T value) {
            Language = language;
            Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public T Value {
            get { return m_Value; }
            set { m_Value = value; }
        }
        /// <summary>
        /// Gets or sets the value in object.
        /// </summary>
        /// <value>The object value.</value>
        public override object ObjectValue {
            // Untyped access. LocalizationManager calls ToString on it to build strings.
            get { return m_Value; }
            // Goes through the Value setter. The cast throws when the object is not a T.
            set { Value = (T)value; }
        }
    }
}

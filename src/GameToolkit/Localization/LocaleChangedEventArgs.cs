using UnityEngine;
using System;

namespace GameToolkit.Localization {
    /// <summary>
    /// The event arguments used by the instances of the <see cref="Localization"/> class when it raises the <see
    /// cref="Localization.LocaleChanged"/> event.
    /// </summary>
    public class LocaleChangedEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="GameToolkit.Localization.LocaleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="previousLanguage">The previous language.</param>
        /// <param name="currentLanguage">The current language.</param>
        public LocaleChangedEventArgs(SystemLanguage previousLanguage, SystemLanguage currentLanguage) {
            // The setters are private, so both languages are fixed once the event args are built.
            PreviousLanguage = previousLanguage;
            CurrentLanguage = currentLanguage;
        }

        /// <summary>
        /// Gets the previous language.
        /// </summary>
        /// <value>The previous language.</value>
        public SystemLanguage PreviousLanguage { get; private set; }
        /// <summary>
        /// Gets the current language.
        /// </summary>
        /// <value>The current language.</value>
        public SystemLanguage CurrentLanguage { get; private set; }
    }
}

using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// The LocalizedAssetBehaviour is attached to components which need to be updated depending on a locale.
    /// </summary>
    public abstract class LocalizedAssetBehaviour : MonoBehaviour {

        protected virtual void OnEnable() {
            // Refreshes on enable, because changes made while disabled are missed once the handler
            // is removed.
            UpdateComponentValue();
 
            Localization.Instance.LocaleChanged += Localization_LocaleChanged;
        }

        protected virtual void OnDisable() {
            // Must pair with the subscription in OnEnable. Otherwise a disabled component keeps
            // receiving locale changes.
            Localization.Instance.LocaleChanged -= Localization_LocaleChanged;
        }

        /// <summary>
        /// Handles "Localization.LocaleChanged" event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void Localization_LocaleChanged(object sender, LocaleChangedEventArgs e) {
            UpdateComponentValue();
        }

        /// <summary>
        /// Updates the component value.
        /// </summary>
        protected abstract void UpdateComponentValue();
    }

}

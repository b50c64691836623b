/*
 * Switches the shared localization instance to an entry of the configured language list, chosen by
 * fixed position.
 */
using UnityEngine;

namespace GameToolkit.Localization
{
    /// <summary>
    /// Sets the language of the localization instance.
    /// </summary>
    public class SetLanguage : MonoBehaviour
    {
        public GameObject ruFader;
        public GameObject enFader;

        public void Ru()
        {
            // Index 1 needs at least two configured languages; En uses index 0.
            Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[1];
        }

        public void En()
        {
            Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[0];
        }
    }
}

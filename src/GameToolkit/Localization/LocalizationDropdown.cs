using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace GameToolkit.Localization {
    /// <summary>
    /// Populates and handles localization dropdown.
    /// </summary>
    [RequireComponent(typeof(Dropdown))]
    public class LocalizationDropdown : MonoBehaviour {
        [SerializeField]
        private LocalizedText m_Languages;

        private void Start() {

            //Получение списка локалей в виде строк
            var options = LocalizationSettings.Instance.AvailableLanguages
                .Select(language => m_Languages.GetLocaleValue(language))
                .ToList();

            var dropdown = GetComponent<Dropdown>();
            dropdown.AddOptions(options);

            //Смена языка при выборе пункта списка
            dropdown.onValueChanged.AddListener(a => Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[dropdown.value]);
            //Установка конкретного значения
            dropdown.value = LocalizationSettings.Instance.AvailableLanguages.IndexOf(Localization.Instance.CurrentLanguage);
        }
    }
}

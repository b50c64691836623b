using UnityEngine;

namespace Pet {
    public class CodeExamples : MonoBehaviour {
        public GameToolkit.Localization.LocalizedAssetBase textAsset1With1Param;

        public GameToolkit.Localization.LocalizedAssetBase textAsset2NoParams;

        System.Text.StringBuilder strBuilder;
        LocalizationStrings curLocalization;

        // Вызывается при переключении
        private void OnEnable() {
            // Handlers are added here and removed in OnDisable, so the static event does not keep
            // calling a disabled object.
            LocalizationManager.OnLocaleChange += ExampleHowTo1;
            LocalizationManager.OnLocaleChange += ExampleHowTo2;
        }
        // Вызывается при закрытии
        private void OnDisable() {
            LocalizationManager.OnLocaleChange -= ExampleHowTo1;
            LocalizationManager.OnLocaleChange -= ExampleHowTo2;
        }

        private void Awake() {
            strBuilder = new System.Text.StringBuilder();
        }

        //Формат с одним входным параметром
        void ExampleHowTo1() {
            ///Создать строку
            strBuilder.Length = 0;

            //Входной параметр
            float somefloatNum = 0.5f;
            //Сформировать строку локализацойного ключа ("Time - {0:F1} hour.") с одним входным параметром {0}
            string format = LocalizationManager.Instance.GetLocalizedString(textAsset1With1Param.name);
            // An asset with no item for the language gives the "{EmptyString}" placeholder, which is no format.
            if (format == "{EmptyString}") strBuilder.Append(format);
            else strBuilder.AppendFormat(format, somefloatNum);
            Debug.Log(strBuilder.ToString());
        }

        //Формат без входных параметров
        void ExampleHowTo2() {
            ///Создать строку
            strBuilder = new System.Text.StringBuilder(30);
            strBuilder.Length = 0;
            curLocalization = LocalizationManager.Instance.GetCurrentLocalization();
            //Сформировать строку локализацойного ключа без параметров
            strBuilder.Append(curLocalization.dictionary[textAsset2NoParams.name]);
            Debug.Log(strBuilder.ToString());
        }
    }
}

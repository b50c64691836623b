using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// The LocalizedFontNGUIBehaviour is attached to components which need to be updated depending on a locale.
    /// </summary>
    public class LocalizedFontNGUIBehaviour : LocalizedGenericAssetBehaviour<LocalizedFontNGUI, UIFont> {
       
    }
}

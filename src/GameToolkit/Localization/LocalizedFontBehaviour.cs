using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// The LocalizedFontBehaviour is attached to components which need to be updated depending on a locale.
    /// </summary>
    public class LocalizedFontBehaviour : LocalizedGenericAssetBehaviour<LocalizedFont, Font> {
       
    }
}

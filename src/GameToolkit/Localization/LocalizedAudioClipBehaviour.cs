using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// The LocalizedAudioClipBehaviour is attached to components which need to be updated depending on a locale.
    /// </summary>
    public class LocalizedAudioClipBehaviour : LocalizedGenericAssetBehaviour<LocalizedAudioClip, AudioClip> {
       
    }
}

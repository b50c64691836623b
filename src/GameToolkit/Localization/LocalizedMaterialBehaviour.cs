/*
 * Puts LocalizedTexture.Value into the material property named by PropertyName when enabled and
 * after each locale change, only if both references are set.
 */
using UnityEngine;

namespace GameToolkit.Localization {
    public class LocalizedMaterialBehaviour : LocalizedAssetBehaviour {
        public Material Material;
        public LocalizedTexture LocalizedTexture;
        public string PropertyName = "_MainTex";
       
        protected override void UpdateComponentValue() {
            if (Material && LocalizedTexture) {
                Material.SetTexture(PropertyName, LocalizedTexture.Value);
            }
        }
    }
}

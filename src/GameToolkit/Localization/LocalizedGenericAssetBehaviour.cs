using System.Linq;
using UnityEngine;

namespace GameToolkit.Localization {
    /// <summary>
    /// Sets a public property or field of a component to the localized asset's value, on enable
    /// and on every locale change.
    /// </summary>
    public abstract class LocalizedGenericAssetBehaviour<TAsset, TValue> : LocalizedAssetBehaviour
        where TAsset : LocalizedAsset<TValue> where TValue : class {
        public Component Component;
        public string PropertyName;
        public TAsset Asset;

        protected override void UpdateComponentValue() {
            // Does nothing unless the component and the asset are assigned.
            if (!Component || !Asset) {
                return;
            }
            var type = Component.GetType();
            var property = type.GetProperties().FirstOrDefault(p => p.Name == PropertyName && p.CanWrite
                && p.PropertyType.IsAssignableFrom(typeof(TValue)));
            if (property != null) {
                property.SetValue(Component, Asset.Value);
                return;
            }
            var field = type.GetField(PropertyName);
            if (field != null && field.FieldType.IsAssignableFrom(typeof(TValue))) {
                field.SetValue(Component, Asset.Value);
            }
        }
    }
}

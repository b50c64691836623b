using UnityEngine;

/// <summary>
/// Палитры уровней: цвета частей колец и столба
/// </summary>
public class ColorsSettings : MonoBehaviour
{
    public static ColorsSettings Instance;

    [System.Serializable]
    public class ColorSetting
    {
        public Color partColor;
        public Color deathColor;
        public Color cylinderColor;
    }

    public ColorSetting[] colorSettings;
    public int currentSettings;

    public Renderer cylinderRenderer;

    /// <summary>
    /// Материал частей, разбитых неуязвимым шариком
    /// </summary>
    public Material basicTransparentMaterial;

    private void Awake()
    {
        Instance = this;
    }

    public void SetSettings(int index)
    {
        currentSettings = index;
        ColorSetting settings = colorSettings[index];

        // The type materials are shared by every part, so new rings and parts restored by the
        // second chance take the palette too.
        foreach (var item in BlockGenerator.Instance.typePart_Properties)
        {
            if (item.material == null)
            {
                continue;
            }
            if (item.typePart == TypePart.Normal)
            {
                item.material.color = settings.partColor;
            }
            else if (item.typePart == TypePart.Death)
            {
                item.material.color = settings.deathColor;
            }
        }
        cylinderRenderer.material.color = settings.cylinderColor;
    }
}

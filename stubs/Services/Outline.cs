// Stand-in for the outline effect component Outline (outside code, not rebuilt): keeps its mode, colour and width; draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public enum Mode { OutlineAll, OutlineVisible, OutlineHidden, OutlineAndSilhouette, SilhouetteOnly }

    [SerializeField] Mode outlineMode;
    [SerializeField] Color outlineColor = Color.white;
    [SerializeField, Range(0f, 10f)] float outlineWidth = 2f;

    public Mode OutlineMode { get => outlineMode; set => outlineMode = value; }
    public Color OutlineColor { get => outlineColor; set => outlineColor = value; }
    public float OutlineWidth { get => outlineWidth; set => outlineWidth = value; }
}

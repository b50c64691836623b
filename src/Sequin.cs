/*
 * Per-sequin state. SequinsController reads sides, shadows and isUp to swap the visible face and
 * to choose which flip sound to play.
 */
using UnityEngine;

public class Sequin : MonoBehaviour
{
    public bool isUp;
    public bool isBackground;
    public bool success;
    public Vector2[] uv;
    public GameObject[] sides;
    public GameObject[] shadows;
    public Material[] materials;
    public int side;
    public Color color;
    public Color currentColor;
    public GameObject number;
    public int index;
}

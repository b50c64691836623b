using GameToolkit.Localization;
using UnityEngine;

public class SetPainterSettings : MonoBehaviour
{
    public static  SetPainterSettings I;

    void Awake()
    {        
        I = this;
    }

    /// <summary>
    /// Passes the colour to a SetBrushColor method on this GameObject's components via SendMessage.
    /// </summary>
    public void SetColor(Color color)
    {
        SendMessage("SetBrushColor", color);
    }
}

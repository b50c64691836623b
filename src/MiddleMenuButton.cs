/*
 * On an NGUI click, stores this button's mode and announces the press so that all buttons dim.
 */
using UnityEngine;

public class MiddleMenuButton : MonoBehaviour
{
    public int mode;

    public delegate void OnPress();
    public static event OnPress onPress;

    void OnClick()
    {
        MiddleMenu.Instance.mode = mode;
        PlayerPrefs.SetInt("MiddleMenuMode", mode);
        onPress();
        // Colour is set after the event has dimmed every button. White also puts this button's
        // alpha back to 1.
        GetComponent<UI2DSprite>().color = Color.white;
    }
}

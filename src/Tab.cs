/*
 * Switches a tab between its on and off sprites.
 */
using UnityEngine;

public class Tab : MonoBehaviour 
{
    public Sprite spriteOn;
    public Sprite spriteOff;
	
	public void TabSetActive(bool isOn)
    {
        GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;
        // The button's normal sprite is updated as well, so it does not restore the old sprite
        // after hover or press.
        if (GetComponent<UIButton>() != null)
            GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
    }

    public void TabSetActive_True()
    {
        TabSetActive(true);
    }

    public void TabSetActive_False()
    {
        TabSetActive(false);
    }
}

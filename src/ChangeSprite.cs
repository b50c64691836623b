/*
 * Cycles a UI2DSprite through the sprites array, wrapping from the last entry back to the first on
 * each Change call.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour {

    public int counter = 0;
    public UI2DSprite btn;
    public Sprite[] sprites;

    public void Change()
    {
        if (counter < sprites.Length-1)
            counter++;
        else
            counter = 0;
        btn.sprite2D = sprites[counter];
    }
}

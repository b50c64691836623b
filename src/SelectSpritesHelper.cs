/*
 * Holds a sprite array on a prefab; SelectGenerator.LoadSpritesByCatIndex reads it.
 */
using UnityEngine;

public class SelectSpritesHelper : MonoBehaviour
{
    public Sprite[] itemsSprites;
}

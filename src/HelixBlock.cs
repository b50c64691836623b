using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Кольцо башни из частей HelixPart
/// </summary>
public class HelixBlock : MonoBehaviour
{
    public PositionInfo posInfo;
    public List<HelixPart> parts = new List<HelixPart>();

    public bool isThrown;
    public float destroyDelay = 2; //время полёта разбитых частей

    public void ThrowBlock(bool _isImmortalDestroy)
    {
        // A ring broken by the immortal ball is thrown again by HelixGame once the ball is
        // below it; it counts only once.
        if (isThrown)
        {
            return;
        }
        isThrown = true;

        foreach (var item in parts)
        {
            item.ThrowPart(_isImmortalDestroy);
        }
        HelixGame.Instance.BlockWasThrow(_isImmortalDestroy);

        Destroy(gameObject, destroyDelay);
    }

    public void SecondChanceWasActivated()
    {
        foreach (var item in parts)
        {
            if (item.isDeath)
            {
                item.SecondChanceWasActivated();
            }
        }
    }
}

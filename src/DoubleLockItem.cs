/*
 * Hides a lock overlay if its LockItem is already available on enable, and then, while enabled,
 * whenever an unlock event reports that item's index.
 */
using UnityEngine;

public class DoubleLockItem : MonoBehaviour
{
    public LockItem lockItem;
    public GameObject lockObj;

    private void OnEnable()
    {
        if (lockItem.available)
        {
            lockObj.SetActive(false);
        }
        LockItem.OnLockItemUnlock += CheckUnlock;
    }

    private void OnDisable()
    {
        LockItem.OnLockItemUnlock -= CheckUnlock;
    }

    public void CheckUnlock(int index)
    {
        if (index == lockItem.itemIndex)
        {
            lockObj.SetActive(false);
        }
    }
}

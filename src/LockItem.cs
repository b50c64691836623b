/*
 * Keeps an item's locked or unlocked state in PlayerPrefs under lockitem_<itemIndex>, with 1 for
 * unlocked and 0 for locked. It shows lock or shop UI to match, either through the shared
 * RewardedVideoController or through the item's own local objects. ShowLockDialog sends the player
 * to the right dialog. Unlock, reached from a reward or from Buy, saves the state, refreshes the
 * UI and raises OnLockItemUnlock. With useGlobalLock, every shown rewarded video runs InitLockItem
 * again to reapply the saved state.
 */
using UnityEngine;

public enum TypeOfLock
{
    Regular,
    Shop
}
public class LockItem : MonoBehaviour
{
    public delegate void LockItemUnlock(int index);
    /// <summary>
    /// Raised on every Unlock call with the item's index, even when the item was already unlocked.
    /// </summary>
    public static event LockItemUnlock OnLockItemUnlock;
    public TypeOfLock typeLock;
    public bool lockOnStart;
    public bool available;
    public bool useChoice;
    public int levelNumber;
    public bool useGlobalLock = true;
    public int price = 100;
    public int itemIndex;

    public GameObject localLockUI;
    public GameObject localShopUI;
    public RewardedVideoController RVC;

    [HideInInspector]
    public bool isInitialized;

    void OnEnable()
    {
        InitLockItem();
        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown += InitLockItem;
        }
    }
    void OnDisable()
    {
        RVC.CloseLockUI(typeLock);
        if (useGlobalLock)
        {
            AdMob.OnRewardedVideoShown -= InitLockItem;
        }
    }

    public virtual void InitLockItem()
    {
        RVC = RewardedVideoController.Instance;
        int avail = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0);
        available = avail == 1 ? true : false;
        CreateAnalitycsEvent();
        if (localLockUI)
        {
            localLockUI.SetActive(false);
        }
        if (localShopUI)
        {
            localShopUI.SetActive(false);
        }
        // The first call, from OnEnable, only marks the item initialized; later calls apply Lock
        // or Unlock, and only when lockOnStart is set.
        if (isInitialized)
        {
            if (useGlobalLock)
            {
                RVC.SetLockItem(this);
            }
            if(lockOnStart && !available)
            {
                Lock();
            }
            else if (lockOnStart)
            {
                Unlock();
            }
        }
        else
        {
            isInitialized = true;
        }
    }

    private void CreateAnalitycsEvent()
    {
    }

    /// <summary>
    /// flag is the available state: true hides the local lock or shop UI, false shows it.
    /// </summary>
    void UpdateLockUI(bool flag)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
            {
                RVC.UpdateLockUI(typeLock, flag);
            }
        }
        else if (typeLock == TypeOfLock.Regular)
        {
            if (localLockUI != null)
            {
                localLockUI.SetActive(!flag);
            }
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            if (localShopUI != null)
            {
                localShopUI.SetActive(!flag);
                localShopUI.GetComponentInChildren<UILabel>().text = price.ToString();
            }
        }
    }

    public virtual void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);
            PlayerPrefs.SetInt("CurrentLockItem", itemIndex);
            PlayerPrefs.SetInt("LevelNumber", levelNumber);
            if (typeLock == TypeOfLock.Regular)
            {
                RVC.ShowSimpleLockDialog();
            }
            else if(typeLock == TypeOfLock.Shop && useChoice)
            {
                RVC.ShowChoiceLockDialog();
            }
            else if(typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }
    }

    public void Unlock()
    {
        // The achievement counts only the first unlock, while the key is still 0; integer division
        // selects indexes 2000 to 2999, so 2015 gives 2 and counts, while 1999 gives 1 and does
        // not.
        if (PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 0)
        {
            if (itemIndex/1000 == 2)
            {
                if (AchieveManager.Instance != null)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.BuyColor, 1);
                }
            }
        }
        available = true;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);
        UpdateLockUI(available);
        AdMob.OnRewardedVideoShown -= Unlock;
        if(OnLockItemUnlock != null)
        {
            OnLockItemUnlock(itemIndex);
        }
    }

    public void Lock()
    {
        available = false;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }

    public virtual void Buy()
    {
        // The price is taken off with AddCurrency(-price, -1) before unlocking; if CanBuy refuses,
        // nothing changes.
        if (RVC.CanBuy(price))
        {
            RVC.AddCurrency(-price, -1);
            Unlock();
        }
    }
}

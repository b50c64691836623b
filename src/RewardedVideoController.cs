/*
 * Manages unlockable items, an in-game currency and reward dialogs around rewarded video ads.
 * Awake wires sound and dialog-closing handlers to AdMob's video events and raises OnPreInit so
 * listeners can replace lockItems. It then indexes the items, sets their multipliers, initialises
 * each LockItem, computes shop prices and loads the saved balance from PlayerPrefs. UI buttons
 * then call SetLockItem and the Show, Close and Yes dialog methods, which subscribe the selected
 * item or reward to AdMob.OnRewardedVideoShown and unsubscribe it when it is cleared. Every
 * currency change goes through AddCurrency, which saves it at once, while Update animates the
 * labels toward the new balance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Contains everything about rewarded video functions
/// </summary>
public class RewardedVideoController : MonoBehaviour
{
    public delegate void RVPreInitEvent();
    /// <summary>
    /// Raised in Awake before any lock list is processed, so a subscriber can swap lockItems and
    /// the new list is the one that gets indexed and priced.
    /// </summary>
    public static event RVPreInitEvent OnPreInit;

    /// <summary>
    /// Set in Awake, so if several controllers exist, the one whose Awake ran last is kept.
    /// </summary>
    public static RewardedVideoController Instance;

    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart;

    public bool debug;

    [Header("LockItem Settings")]
    public bool noLockItems;
    /// <summary>
    /// One entry per category; a category's position in this list becomes the hundreds part of each
    /// of its items' itemIndex.
    /// </summary>
    public List<ListOfList> lockItems = new List<ListOfList>();
    public LockItem currentLockItem;
    /// <summary>
    /// Indexed by an item's position within its category in InitListItems, by itemIndex - 1 in
    /// SetLockItem and by the caller's index in AddCurrency.
    /// </summary>
    public float[] itemsRewardMultiplier = new float[] {1, 1.25f, 1.25f, 2, 3, 4, 5};

    [Header("Shop Settings")]
    public bool autogenerateShopPrices;
    public bool useCustomCurrency;
    public int currency = 0;
    /// <summary>
    /// Filled by InitLockItems with each Shop-type item; every call appends again.
    /// </summary>
    List<LockItem> shopItems = new List<LockItem>();
    public int videoRewardAmount = 2000;
    public int freeRewardAmount = 500;
    public bool dontUseMultipliers;
    /// <summary>
    /// AddCurrency overwrites this with max(100, |value|) per second, so a single unmultiplied
    /// change of value units animates in at most about one second.
    /// </summary>
    public float currencyUpdateSpeed = 100;
    public UILabel multiplierLabel;
    public UILabel currencyLabel;
    public UILabel currencyLabel2;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    [Header("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    [Header("Shop Lock UI")]
    public GameObject shopLockUI;
    public GameObject shopLockDialogUI;
    public GameObject shopChoiceLockDialogUI;
    public GameObject noMoneyDialogUI;

    [Header("Reward Settings")]
    public GameObject rewardDialogUI;
    public UILabel rewardAmountLabel;
    public GameObject rewardDialogUIFree;
    public UILabel rewardAmountLabelFree;
    TimeBasedItem currentTimeBasedItem;

    [Header("Audio Settings")]
    [SerializeField]
    public AudioClip successSound;
    public AudioClip denySound;
    AudioSource aSource;

    [Header("BonusWindow")]
    public GameObject bonusDialogUI;

    /// <summary>
    /// Snapshot of the Inspector reward taken in Awake; shop prices are computed from it.
    /// </summary>
    int startVideoRewardAmount;
    TypeOfReward currentRewardType;
    int startCurrency;
    /// <summary>
    /// The balance as currently drawn; it is a float so it can move toward currency by fractional
    /// steps each frame.
    /// </summary>
    float showedCurrencyValue;

    /// <summary>
    /// Static scratch fields used by SecondsToTime and shared by every call.
    /// </summary>
    static int secs;
    static int mins;
    static int hours;
    static float microsecs;
    static string result = string.Empty;

    void Awake()
    {
        Instance = this;

        // Both a shown and a failed video close the three dialogs, so none of them stays open
        // after a video attempt.
        AdMob.OnRewardedVideoShown_RVC += PlaySuccess;
        AdMob.OnRewardedVideoShown_RVC += CloseRewardDialog;
        AdMob.OnRewardedVideoShown_RVC += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown_RVC += CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        if (OnPreInit != null)
            OnPreInit();

        // Taken before InitLockItems, which reads it for shop prices.
        startVideoRewardAmount = videoRewardAmount;

        UpdateRewardLabel();
        UpdateRewardLabelFree();

        CheckForVideoAds();
        InitAudioSource();

        // InitListItems must run first because InitLockItems reads each ListItem's multiplier and
        // useMultiplier when it computes prices.
        InitListItems();



        GenerateLockItemsIndexes();
        InitLockItems();

        // The Inspector value is kept aside because currency is replaced by the saved balance, or
        // 0 when nothing is saved.
        startCurrency = currency;
        currency = PlayerPrefs.GetInt("shopcurrency", 0);
        // AddCurrency saves the balance, so the debug grant persists, and the key then exists, so
        // the custom starting balance below is skipped.
        if (debug && currency == 0) AddCurrency(9999999);
        if(useCustomCurrency)
        {
            // The starting balance is granted only on a first run, when no balance has been saved.
            if (!PlayerPrefs.HasKey("shopcurrency"))
                AddCurrency(startCurrency);
        }
        // Starting the drawn value equal to the balance keeps the labels from animating at
        // startup.
        showedCurrencyValue = currency;

        if (currencyLabel)
            currencyLabel.text = showedCurrencyValue.ToString();

        if (currencyLabel2)
            currencyLabel2.text = showedCurrencyValue.ToString();

        if (dontUseMultipliers && multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive(false);
    }

    public delegate void RVLoadedEvent();
    /// <summary>
    /// Raised from Start, so listeners run after Awake has initialised the items and loaded the
    /// balance.
    /// </summary>
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;
    void Start()
    {
        if (OnRewardedVideoControllerLoad != null)
            OnRewardedVideoControllerLoad();
    }
    void OnDestroy()
    {
        // Mirrors the subscriptions made in Awake.
        AdMob.OnRewardedVideoShown_RVC -= PlaySuccess;
        AdMob.OnRewardedVideoShown_RVC -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown_RVC -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown_RVC -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;

    }

    public void FreeReward()
    {
        // No itemIndex is passed, so no multiplier applies and exactly freeRewardAmount is added.
        AddCurrency(freeRewardAmount);
    }
    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }


    void Update()
    {
        UpdateCurrencyUI();
    }

    void CheckForVideoAds()
    {
        if (AdMob.Instance != null)
        {
            if (!AdMob.Instance.useRewardBasedVideo)
            {
                // The rest of Awake still runs after this; the AdMob subscriptions stay until
                // OnDestroy removes them.
                gameObject.SetActive(false);
            }
        }
    }


    // Main parts

    public string GetLockItemCategoryName(LockItem lItem)
    {
        // Returned when the item is in no category; the break leaves only the inner loop, so if an
        // item sits in several categories, the last of them is returned.
        string categoryName = "NoNameCategory";
        for (int i = 0; i < lockItems.Count; i++)
        {
            foreach (var item in lockItems[i].listItems)
            {
                if (item.lockItem == lItem)
                {
                    categoryName = lockItems[i].name;
                    break;
                }
            }
        }
        return categoryName;
    }

    // Generates main lock items
    public void GenerateLockItemsIndexes()
    {
        for (int i = 0; i < lockItems.Count; i++)
        {
            int itmIndex = lockItems[i].startingIndex;

            int realItemIndex = lockItems[i].startingIndex;
            foreach (ListItem lockItem in lockItems[i].listItems)
            {
                // Example: category 2 with startingIndex 1 gives its items 201, 202, 203 and so
                // on; InitLockItems later rewrites the same values for items that have a LockItem.
                lockItem.itemIndex = i * 100 + realItemIndex;
                if (lockItem.typeLock == TypeOfLock.Shop)
                    itmIndex++;

                realItemIndex++;
            }
        }
    }

    // Initialise lock items from all arrays
    void InitListItems()
    {
        for (int i = 0; i < lockItems.Count; i++)
        {
            // Counts positions within each category from 0, without startingIndex.
            int itmIndex = 0;
            foreach (ListItem listItm in lockItems[i].listItems)
            {
                listItm.useMultiplier = dontUseMultipliers ? false : true;

                if (itmIndex < itemsRewardMultiplier.Length)
                {
                    // With the default table the third item of a category gets 1.25 and sortOrder
                    // 3.
                    listItm.multiplier = itemsRewardMultiplier[itmIndex];

                    itmIndex++;

                    if (!lockItems[i].customSortOrder)
                        listItm.sortOrder = itmIndex;
                }
                else
                {
                    // Entries past the end of the table keep the multiplier and sortOrder they
                    // already had.
                    Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
                }
            }
        }
    }

    // Initialise all lock items
    public void InitLockItems()
    {
        // With noLockItems set, nothing is initialised, shopItems stays empty and the reward
        // labels are not refreshed here.
        if (!noLockItems)
        {
            if (lockItems.Count == 0)
            {
                Debug.LogError("Lock items array is empty!");
            }
            else
            {
                for (int i = 0; i < lockItems.Count; i++)
                {
                    // Counts only Shop items, starting at the category's startingIndex, and feeds
                    // the price formula.
                    int itmIndex = lockItems[i].startingIndex;

                    int realItemIndex = lockItems[i].startingIndex;
                    foreach (ListItem lockItem in lockItems[i].listItems)
                    {
                        LockItem lockItm = lockItem.lockItem;

                        // Entries without a LockItem are skipped but still advance realItemIndex,
                        // so later items keep their positional index.
                        if (lockItm)
                        {
                            // The LockItem's index is set before InitLockItem is called and copied
                            // back to the ListItem.
                            lockItm.itemIndex = i * 100 + realItemIndex;
                            lockItem.itemIndex = lockItm.itemIndex;

                            lockItm.InitLockItem();

                            if (lockItm.typeLock == TypeOfLock.Shop)
                            {
                                if (autogenerateShopPrices)
                                {
                                    float mult = 1;

                                    if (lockItem.useMultiplier)
                                        mult = lockItem.multiplier;

                                    // Example with freeRewardAmount 500 and startVideoRewardAmount
                                    // 2000: shop counter 1 with multiplier 1 gives 0 + 1000 =
                                    // 1000, and counter 2 with 1.25 gives 500 + (int)(1000 * 2.5)
                                    // = 3000; 2000 / 2 is integer division.
                                    lockItem.price = lockItm.price = freeRewardAmount * (itmIndex - 1) + (int)((startVideoRewardAmount / 2) * (itmIndex * mult));
                                }

                                shopItems.Add(lockItm);

                                itmIndex++;
                            }
                        }
                        
                        realItemIndex++;
                    }
                }
            }
            CheckForVideoRewardIncrease();
        }
    }

    void InitAudioSource()
    {
        aSource = gameObject.AddComponent<AudioSource>();
        // A spatialBlend of 0 makes the sounds fully 2D, so their volume does not depend on where
        // the listener is.
        aSource.spatialBlend = 0;
    }

    // Set lock item to current
    public void SetLockItem(LockItem item)
    {
        // While a global-lock item is selected, this call only deselects it and returns, so a
        // second call is needed to select the new item.
        if (currentLockItem != null && currentLockItem.useGlobalLock)
        {
            ClearLockItem();
            return;
        }

        ClearLockItem();

        currentLockItem = item;

        // Regular items without CustomVideoCountLI unlock when a video is shown; ClearLockItem
        // removes this handler.
        if (currentLockItem.typeLock == TypeOfLock.Regular && currentLockItem.GetComponent<CustomVideoCountLI>() == null)
        {
            AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
        }
        else if (currentLockItem.typeLock == TypeOfLock.Shop)
        {
            if (currentLockItemPriceLabel)
                currentLockItemPriceLabel.text = currentLockItem.price.ToString();

            // Shown as a deduction, for example "-3000".
            buyPriceLabel.text = "-" + currentLockItem.price.ToString();
        }

        if (!dontUseMultipliers && item.itemIndex != 1 && multiplierLabel)
        {
            // With indexes from InitLockItems, only first-category items whose index lies from 2
            // to the table length update the label, for example index 3 shows
            // itemsRewardMultiplier[2], which is 1.25 by default.
            if (item.itemIndex - 1 > 0 && item.itemIndex - 1 < itemsRewardMultiplier.Length)
            {
                multiplierLabel.text = itemsRewardMultiplier[item.itemIndex - 1].ToString();
                multiplierLabel.transform.parent.gameObject.SetActive(true);
            }
        }
    }
    public delegate void ClearLockItemEvent();
    public static event ClearLockItemEvent OnClearLockItem;
    public void ClearLockItem()
    {
        if (currentLockItem != null)
        {
            // Listeners are told before the handler is removed and the reference dropped; removing
            // Unlock when it was never added, as for shop items, does nothing.
            if (OnClearLockItem != null)
                OnClearLockItem();

            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;

            currentLockItem = null;
        }
    }

    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;

        // Removed by ClearTimeBasedItem, which CloseRewardDialog and SimpleLockDialogYes call.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }
    void ClearTimeBasedItem()
    {
        if (currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }

    public void ShowVideoBanner()
    {
        // Without an AdMob instance this only logs, and nothing here raises the AdMob events that
        // would close the dialogs.
        if (AdMob.Instance)
            AdMob.Instance.ShowVideoBanner();
        else
            Debug.Log("Video Show");
    }

    /// <summary>
    /// Called after initialisation and after each purchase; its only visible effect is refreshing
    /// both reward labels from videoRewardAmount and freeRewardAmount.
    /// </summary>
    void CheckForVideoRewardIncrease()
    {
        int itemsAvailable = 0;
        int maxUnlock = 100;
        if (startVideoRewardAmount < maxUnlock)
            maxUnlock /= 10;

        foreach (LockItem lockItem in shopItems)
        {
            if (lockItem.available)
                itemsAvailable += 50;
        }

        UpdateRewardLabel();
        UpdateRewardLabelFree();
    }

    void UpdateRewardLabel(int value = -1)
    {
        // -1 is the sentinel for "use the field", so -1 itself can never be displayed.
        if(value == -1)
            rewardAmountLabel.text = "+" + videoRewardAmount;
        else
            rewardAmountLabel.text = "+" + value;
    }

    void UpdateRewardLabelFree(int value = -1)
    {
        if (value == -1)
            rewardAmountLabelFree.text = "+" + freeRewardAmount;
        else
            rewardAmountLabelFree.text = "+" + value;
    }






    // Lock UI Parts

    public void UpdateLockUI(TypeOfLock typeLock, bool flag)
    {
        // A true flag hides the lock overlay for that type; other lock types change nothing.
        if (typeLock == TypeOfLock.Regular)
        {
            simpleLockUI.SetActive(!flag);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            shopLockUI.SetActive(!flag);
        }
    }

    public void CloseLockUI(TypeOfLock typeLock)
    {
        if (typeLock == TypeOfLock.Regular)
        {
            if (simpleLockUI)
                simpleLockUI.SetActive(false);
        }
        else if (typeLock == TypeOfLock.Shop)
        {
            if (shopLockUI)
                shopLockUI.SetActive(false);
        }

        // The multiplier panel is hidden whatever the lock type.
        if(multiplierLabel)
            multiplierLabel.transform.parent.gameObject.SetActive(false);
    }

    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);
        // Runs after every video attempt through the AdMob events; an item with a global lock
        // stays selected.
        if (currentLockItem != null)
        {
            if(!currentLockItem.useGlobalLock)
                ClearLockItem();
        }
    }
    public void SimpleLockDialogYes()
    {
        // The time-based item is unsubscribed first, so this video does not also count for it.
        ClearTimeBasedItem();

        ShowVideoBanner();
    }

    public void ShowChoiceLockDialog()
    {
        shopChoiceLockDialogUI.SetActive(true);
    }
    public void CloseChoiceShopLockDialog()
    {
        ClearLockItem();
        shopChoiceLockDialogUI.SetActive(false);
    }
    public void ShowShopLockDialog()
    {
        // Either the no-money dialog or the confirm dialog opens, and the choice dialog is hidden;
        // CloseShopLockDialog shows it again for useChoice items.
        if (!CanBuy(currentLockItem.price))
        {
            if (noMoneyDialogUI)
                noMoneyDialogUI.SetActive(true);
        }
        else
            shopLockDialogUI.SetActive(true);

        if(currentLockItem)
        {
            if (currentLockItem.useChoice)
                shopChoiceLockDialogUI.SetActive(false);
        }
    }

    public void CloseShopLockDialog() 
    {
        shopLockDialogUI.SetActive(false);

        if (currentLockItem != null)
        {
            if(currentLockItem.useChoice)
                shopChoiceLockDialogUI.SetActive(true);
        }

        if (noMoneyDialogUI)
            noMoneyDialogUI.SetActive(false);
    }
    public void ShopLockDialogYes()
    {
        // The balance is checked again because it may have changed since the dialog opened.
        if (CanBuy(currentLockItem.price))
        {
            shopLockDialogUI.SetActive(false);

            currentLockItem.Buy();

            // The item is deselected after Buy, and the labels are refreshed afterwards.
            ClearLockItem();

            CheckForVideoRewardIncrease();

            PlaySound(successSound);
        }
        else
        {
            PlaySound(denySound);
        }
    }

    public void ShowRewardDialog(TypeOfReward rewardType, bool changeRewardTypeOnly = false)
    {
        // The type is stored even when changeRewardTypeOnly skips the dialog, so a later
        // RewardDialogYes acts on it.
        currentRewardType = rewardType;

        if (!changeRewardTypeOnly)
        {
            if (rewardType == TypeOfReward.Free)
            {
                // Free rewards skip the dialog and pay out at once.
                RewardDialogYes();
            }
            else if (rewardType == TypeOfReward.Video)
            {
                UpdateRewardLabel(videoRewardAmount);
                // Pays once the video is watched; CloseRewardDialog removes the handler.
                AdMob.OnRewardedVideoShown += VideoReward;

                rewardDialogUI.SetActive(true);
            }
            else if (rewardType == TypeOfReward.Bonus)
            {
                bonusDialogUI.SetActive(true);
            }
        }
    }

    public void CloseRewardDialog()
    {
        ClearTimeBasedItem();
        // Both video outcomes call this through the AdMob events, so VideoReward pays for at most
        // one shown video per dialog.
        AdMob.OnRewardedVideoShown -= VideoReward;

        rewardDialogUI.SetActive(false);
        rewardDialogUIFree.SetActive(false);
    }

    public void RewardDialogYes()
    {
        LockItem rememberItem = currentLockItem;

        // Clearing raises OnClearLockItem and removes any Unlock handler before the reward is
        // handled.
        ClearLockItem();

        if (currentRewardType == TypeOfReward.Video)
        {
            ShowVideoBanner();
        }
        else if (currentRewardType == TypeOfReward.Free)
        {
            // The free path needs a time-based item set by SetTimeBasedItem and calls its handler
            // directly instead of waiting for a video.
            currentTimeBasedItem.OnVideoShown();

            CloseRewardDialog();
            PlaySuccess();

            // The previous item is selected again, but its Unlock handler is not added back.
            currentLockItem = rememberItem;
        }
        else if (currentRewardType == TypeOfReward.Bonus)
        {
            ShowVideoBanner();
        }
    }

    public void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets overlapping sounds play on the one shared source.
        aSource.PlayOneShot(clip);
    }

    void PlayDeny()
    {
        PlaySound(denySound);
    }

    void PlaySuccess()
    {
        PlaySound(successSound);
    }







    // Money parts

    public static string SecondsToTime(float seconds)
    {
        microsecs = seconds - (int)seconds;

        // Example: 3725 gives "1h:02m", 125.7 gives "2m:05s", and exactly 3600 stays in the
        // minutes branch as "60m:00s".
        if (seconds > 3600)
        {
            hours = (int)seconds / 3600;
            mins = (int)seconds / 60 - hours * 60;

            result = string.Format("{0:0}h:{1:00}m", hours, mins);
        }
        else
        {
            secs = (int)seconds % 60;
            mins = (int)seconds / 60;

            result = string.Format("{0:0}m:{1:00}s", mins, secs);
        }

        return result;
    }

    public int AddCurrency(int value, int itemIndex = -1)
    {
        // Achievements get the unmultiplied value and only for gains; negative values still lower
        // currency, with no floor at zero.
        if (value > 0 && AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.CollectMoney, value);
        }

        float mult = 1;

        if(!dontUseMultipliers && itemIndex != -1)
        {
            // Example: value 2000 with itemIndex 1 uses 1.25 and adds 2500; an index past the end
            // keeps a multiplier of 1, and the cast truncates fractions.
            if(itemIndex < itemsRewardMultiplier.Length)
                mult = itemsRewardMultiplier[itemIndex];
        }

        currencyUpdateSpeed = Mathf.Max(100, Mathf.Abs(value));

        currency += (int)(value * mult);
        
        SaveCurrency();

        // Callers that pass an index get the amount actually added; the others get the value they
        // passed.
        if(itemIndex != -1)
            return (int)(value * mult);

        return value;
    }

    public int GetItemRewardMultiplierByIndex(int itemIndex)
    {
        // The cast truncates, so 1.25 comes back as 1.
        return (int)itemsRewardMultiplier[itemIndex];
    }

    public bool CanBuy(int price)
    {
        // A balance equal to the price is enough to buy.
        if (currency >= price)
            return true;

        return false;
    }

    public void UpdateCurrencyUI()
    {
        if (showedCurrencyValue != currency)
        {
            // MoveTowards never overshoots, so the drawn value stops exactly at the balance, and
            // the labels show it truncated to an int.
            showedCurrencyValue = Mathf.MoveTowards(showedCurrencyValue, currency, RealTime.deltaTime * currencyUpdateSpeed);
            if (currencyLabel)
                currencyLabel.text = ((int)showedCurrencyValue).ToString();

            if (currencyLabel2)
                currencyLabel2.text = ((int)showedCurrencyValue).ToString();
        }
    }

    public void SaveCurrency()
    {
        // Uses the same key that Awake reads and checks with HasKey.
        PlayerPrefs.SetInt("shopcurrency", currency);
    }
}

/// <summary>
/// One category of lock items; startingIndex offsets both itemIndex and the shop price counter, and
/// customSortOrder keeps the sortOrder set in the Inspector.
/// </summary>
[System.Serializable]
public class ListOfList
{
    public string name;
    public int startingIndex;
    public bool customSortOrder;
    public bool sorted;

    public List<ListItem> listItems = new List<ListItem>();
}

/// <summary>
/// Inspector data for one slot; itemIndex, multiplier, useMultiplier, sortOrder and, for
/// auto-priced shop items, price are overwritten during Awake.
/// </summary>
[System.Serializable]
public class ListItem
{
    public TypeOfLock typeLock;
    public bool lockOnStart;
    public bool useChoice;
    public int levelNumber = 10;
    public int videosToUnlock;
    public float multiplier = 1;

    public int itemIndex;
    public int price = 100;
    public bool useMultiplier = true;
    public int sortOrder = 999999;

    public LockItem lockItem;
}

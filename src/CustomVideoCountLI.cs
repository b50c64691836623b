/*
 * Lock item that unlocks only after a set number of rewarded videos, counted per item in
 * PlayerPrefs. Enabling reloads the count and the label. A Regular lock dialog subscribes
 * OnRewardedVideoShown for one video. That subscription is dropped when the video is shown or not
 * shown, when RewardedVideoController clears it, or when the item is disabled.
 */
using UnityEngine;


public class CustomVideoCountLI : LockItem
{
    public UILabel videosLeftLabel;
    public GameObject inAppLocker;
    public bool isInappBuy;
    public int videosToUnlock = 4;
    /// <summary>
    /// Stays -1 until OnEnable loads the saved count; with nothing saved it starts at
    /// videosToUnlock.
    /// </summary>
    public int videosLeft = -1;

    private string videosLeftPrefKey = "VideosLeft";
    
    private void OnEnable()
    {
        RewardedVideoController.OnClearLockItem += ClearAdmobEvent;
        AdMob.OnRewardedVideoNotShown += ClearAdmobEvent;
        videosLeft = PlayerPrefs.GetInt(videosLeftPrefKey + "_ForItem" + itemIndex, videosToUnlock);
        UpdateLabel();
        InitLockItem();
    }
    private void OnDisable()
    {
        RewardedVideoController.OnClearLockItem -= ClearAdmobEvent;
        AdMob.OnRewardedVideoNotShown -= ClearAdmobEvent;
        ClearAdmobEvent();
        RVC.CloseLockUI(typeLock);
    }

    public override void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);
            PlayerPrefs.SetInt("CurrentLockItem", itemIndex);
            PlayerPrefs.SetInt("LevelNumber", levelNumber);
            if (typeLock == TypeOfLock.Regular)
            {
                AdMob.OnRewardedVideoShown += OnRewardedVideoShown;
                RVC.ShowSimpleLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop && useChoice)
            {
                RVC.ShowChoiceLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }
    }
    private void ClearAdmobEvent()
    {
        AdMob.OnRewardedVideoShown -= OnRewardedVideoShown;
    }
    private void OnRewardedVideoShown()
    {
        AdMob.OnRewardedVideoShown -= OnRewardedVideoShown;
        videosLeft--;
        // Unlocks only on reaching exactly 0; with videosToUnlock 4, the fourth shown video
        // unlocks.
        if (videosLeft == 0)
        {
            Unlock();
        }
        PlayerPrefs.SetInt(videosLeftPrefKey + "_ForItem" + itemIndex, videosLeft);
        UpdateLabel();
        InitLockItem();
    }

    private void UpdateLabel()
    {
        if (videosLeftLabel != null)
        {
            // A single-video lock needs no counter, so the label is hidden when videosToUnlock is
            // 1 or less.
            if (videosToUnlock <= 1)
            {
                videosLeftLabel.gameObject.SetActive(false);
            }
            else
            {
                videosLeftLabel.gameObject.SetActive(true);
            }
            // Hiding the parent hides the whole counter once no videos are left, whatever the
            // check above set.
            if (videosLeft > 0)
            {
                videosLeftLabel.text = "x" + videosLeft;
                videosLeftLabel.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                videosLeftLabel.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}

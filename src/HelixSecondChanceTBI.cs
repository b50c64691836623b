/*
 * Time-based reward that, once its rewarded video is shown, grants a second chance in the running
 * HelixGame, then marks itself unavailable and calls UpdateLastTime. OnClick hands the item to
 * RewardedVideoController and accepts the reward dialog straight away.
 */
using UnityEngine;

public class HelixSecondChanceTBI : TimeBasedItem
{
    private void OnEnable()
    {
    }
    private void OnDisable()
    {
    }

    private void Awake()
    {
    }

    public override void OnVideoShown()
    {
        if (HelixGame.Instance != null)
        {
            HelixGame.Instance.ActivateSecondChance();
        }
        available = false;
        UpdateLastTime();
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect()
    {
        
    }

    public override void CreateAnalitycsEvent()
    {
    }

    private void OnClick()
    {
        if (RewardedVideoController.Instance)
        {
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType, true);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }
}

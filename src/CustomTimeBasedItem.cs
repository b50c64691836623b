/*
 * Runs a roulette reward slot that switches between a free spin and a spin paid for with a
 * rewarded video. UpdateEffect runs again each time the roulette stops. It picks the mode from the
 * inherited available flag and from the coin count saved under a per-item PlayerPrefs key. OnClick
 * hands the item to RewardedVideoController, and OnVideoShown applies the spin and saves the
 * roulette's coins for the next UpdateEffect.
 */
using UnityEngine;

public class CustomTimeBasedItem : TimeBasedItem
{
    public Roulette rouletteScript;
    public GameObject freeButton;
    public GameObject videoButton;
    /// <summary>
    /// Coin count read back from PlayerPrefs; roulette's maxCoins when nothing is saved.
    /// </summary>
    public int rouletteVideoShown;

    private void OnEnable()
    {
        Roulette.OnRouletteStopped += UpdateEffect;
    }
    private void OnDisable()
    {
        Roulette.OnRouletteStopped -= UpdateEffect;
    }

    private void Awake()
    {
    }
    public override void OnVideoShown()
    {
        if (rewardType == TypeOfReward.Video)
        {
            rouletteScript.ApplyRotation();
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (rewardType == TypeOfReward.Free)
        {
            rouletteScript.ApplyRotation();
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
            available = false;
            UpdateLastTime();
        }
        // Removes itself so a later rewarded video does not spin this roulette again.
        AdMob.OnRewardedVideoShown -= OnVideoShown;
    }

    public override void UpdateEffect()
    {
        rouletteVideoShown = PlayerPrefs.GetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.maxCoins);
        if (available)
        {
            rewardType = TypeOfReward.Free;
            timerLabel.gameObject.SetActive(false);
            // Free mode restores the full coin count and saves it.
            rouletteScript.coins = rouletteScript.maxCoins;
            freeButton.SetActive(true);
            videoButton.SetActive(false);
            rouletteScript.theButton.enabled = true;
            PlayerPrefs.SetInt("timebaseditem_" + itemIndex + "_video_shown", rouletteScript.coins);
        }
        else if (!available)
        {
            rewardType = TypeOfReward.Video;
            timerLabel.gameObject.SetActive(true);
            freeButton.SetActive(false);
            rouletteScript.coins = rouletteVideoShown;
            // Video spins are offered only while the saved count is strictly between 0 and
            // maxCoins; with maxCoins 5, a saved 3 shows the video button, while 0 or 5 hides it
            // and disables the roulette button.
            if (rouletteVideoShown > 0 && rouletteVideoShown < rouletteScript.maxCoins)
            {
                videoButton.SetActive(true);
                rouletteScript.theButton.enabled = true;
            }
            else
            {
                videoButton.SetActive(false);
                rouletteScript.theButton.enabled = false;
            }
        }
        CreateAnalitycsEvent();
    }

    public override void CreateAnalitycsEvent()
    {
    }

    private void OnClick()
    {
        if (RewardedVideoController.Instance)
        {
            // The roulette button is disabled first so a second spin can't start; the dialog is
            // then accepted at once, with no wait for the player.
            rouletteScript.DisableButton();
            RewardedVideoController.Instance.SetTimeBasedItem(this);
            RewardedVideoController.Instance.ShowRewardDialog(rewardType, true);
            RewardedVideoController.Instance.RewardDialogYes();
        }
    }
}

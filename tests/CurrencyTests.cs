/*
 * Plays the Main scene through the Play and Engine helpers and checks how shop currency is stored
 * under the "shopcurrency" preference, shown on labels and paid out by the free, video and bonus
 * reward buttons. Each test starts its own scene. In the first test, the restart with keepData:
 * true must still read 250, which shows the balance is reloaded from the saved preference.
 */
using UnityEngine;
using Xunit;

public class CurrencyTests
{
    [Fact]
    public void AddedCurrencyIsSavedAndCountedUpOnTheLabel()
    {
        Play.Start("Main");
        RewardedVideoController.Instance.AddCurrency(250);
        Assert.Equal(250, PlayerPrefs.GetInt("shopcurrency"));
        // The label counts up to the new balance over time, so 90 frames pass before its text is
        // compared.
        Engine.Frames(90);
        Assert.Equal("250", Play.Get<UILabel>("UI Root/Main/Currency").text);
        Play.Start("Main", 5, keepData: true);
        Assert.Equal(250, RewardedVideoController.Instance.currency);
        Play.NoErrors();
    }

    [Fact]
    public void RewardButtonsPayFreeAndPlayVideoAndBonus()
    {
        Play.Start("Main");
        Play.Do("click UI Root/Main/FreeReward");
        Play.Do("click UI Root/Dialogs/RewardDialogFree/Yes");
        Assert.False(Play.Find("UI Root/Dialogs/RewardDialogFree").activeSelf);
        // The free reward pays 500, which shows on the second currency label after 60 frames.
        Assert.Equal(500, PlayerPrefs.GetInt("shopcurrency"));
        Engine.Frames(60);
        Assert.Equal("500", Play.Get<UILabel>("UI Root/Dialogs/Currency2").text);
        Play.Do("click UI Root/Main/VideoReward");
        Assert.True(Play.Find("UI Root/Dialogs/RewardDialog").activeSelf);
        Assert.Equal("+2000", Play.Get<UILabel>("UI Root/Dialogs/RewardAmount").text);
        // Videos are counted from the value before the click, because the test never resets the
        // counter.
        int videos = AdMob.RewardedVideosShown;
        Play.Do("click UI Root/Dialogs/RewardDialog/Yes");
        Assert.Equal(videos + 1, AdMob.RewardedVideosShown);
        Assert.False(Play.Find("UI Root/Dialogs/RewardDialog").activeSelf);
        Play.Do("click UI Root/Main/Bonus");
        Play.Do("click UI Root/Dialogs/BonusDialog/Yes");
        // The bonus button also shows a rewarded video, so the count has grown by two.
        Assert.Equal(videos + 2, AdMob.RewardedVideosShown);
        Play.NoErrors();
    }

    [Fact]
    public void VideoRewardPaysOncePerWatchedVideoOfItsOwnDialog()
    {
        Play.Start("Main");
        Play.Do("click UI Root/Main/VideoReward");
        Play.Do("click UI Root/Dialogs/RewardDialog/Yes");
        Assert.Equal(2000, PlayerPrefs.GetInt("shopcurrency"));
        Play.WithoutVideo(() =>
        {
            Play.Do("click UI Root/Main/VideoReward");
            Play.Do("click UI Root/Dialogs/RewardDialog/Yes");
        });
        // The bonus dialog's video is shown here, but it must not pay the video reward's 2000
        // again, and the unwatched one inside WithoutVideo paid nothing.
        Play.Do("click UI Root/Main/Bonus");
        Play.Do("click UI Root/Dialogs/BonusDialog/Yes");
        Assert.Equal(2000, PlayerPrefs.GetInt("shopcurrency"));
        Play.NoErrors();
    }
}

/*
 * Drives the main scene through the Play and Engine helpers and checks several features against
 * saved prefs: achievement rewards, achievement progress and thresholds, the time-in-game and
 * return-days counters, the daily reward panel and the paint-in-all-categories check. Dates are
 * stored in PlayerPrefs as ToBinary numbers written as text. Relaunch starts Main again with data
 * kept, so a test can write prefs and then see what start-up makes of them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using TA = AchieveManager.TypeAchive;

public class AchievementTests
{
    static Achieve A(TA t) { return AchieveManager.Instance.achieves.First(a => a.type == t); }
    static string Label(TA t) { return A(t).label.text; }
    /// <summary>
    /// Saved reverses SetDate; long.Parse throws if the key holds anything but such a number.
    /// </summary>
    static DateTime Saved(string key) { return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key))); }
    static void SetDate(string key, DateTime d) { PlayerPrefs.SetString(key, d.ToBinary().ToString()); }
    static void Relaunch() { PlayerPrefs.Save(); Play.Start("Main", 5, keepData: true); }
    static GameObject Tile(int i) { return Play.Find("UI Root/BonusPanel/Days").transform.GetChild(i).gameObject; }

    [Fact]
    public void AchievementsListShowsProgressAndGetRewardPaysAndMovesToTheNextTier()
    {
        Play.Start("Main", 0);
        Play.Do("click UI Root/Main/AchievementsBtn");
        // Clicked straight after starting, the button leaves the panel shut; after five frames the
        // same click opens it.
        Assert.False(Play.Find("UI Root/Achievements").activeSelf);
        Engine.Frames(5);
        Play.Do("click UI Root/Main/AchievementsBtn");
        Assert.True(Play.Find("UI Root/Achievements").activeSelf);
        Assert.Equal(23, Play.Find("UI Root/Achievements/Grid").transform.childCount);
        Assert.Equal("Make pictures: 0/1", Label(TA.MakeItem));
        RewardedVideoController.Instance.AddCurrency(1000);
        Achieve money = A(TA.CollectMoney);
        Assert.Equal("Collect coins: 1000/1000", money.label.text);
        Assert.Equal(1f, money.statusFill.fillAmount);
        Assert.Equal("100", money.rewardAmount.text);
        // With the 1000 target met, claiming adds its 100 coins (1000 + 100 = 1100). It stores 1
        // claimed tier under achieve_reward_CollectMoney and moves the label on to 5000, with the
        // first dot lit and the button hidden.
        UICamera.Click(money.btnGet);
        Engine.Step();
        Assert.Equal(1100, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal("Collect coins: 1100/5000", money.label.text);
        Assert.Equal(1, PlayerPrefs.GetInt("achieve_reward_CollectMoney"));
        Assert.True(money.dots[0].activeSelf);
        Assert.False(money.dots[1].activeSelf || money.btnGet.activeSelf);
        Play.Do("click UI Root/Achievements/Close");
        Assert.False(Play.Find("UI Root/Achievements").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void InitLoadsSavedProgressAndRebuildsTwentyPercentThresholdsFromLockItemsQuizAndHelix()
    {
        Play.Start("Main", 0);
        // Written after start but before the frames in which the achievements load, so these
        // values shape their labels and thresholds.
        PlayerPrefs.SetInt("lockitem_" + RewardedVideoController.Instance.lockItems[1].listItems[3].itemIndex, 1);
        PlayerPrefs.SetInt("HelixGame_CurrentLevel", 7);
        // 60 passes SpinWheel's last target of 50, and reward index 5 marks every tier claimed. So
        // the label is capped at 50/50, the button and bar hide, and all dots light.
        PlayerPrefs.SetFloat("achieve_level_SpinWheel", 60);
        PlayerPrefs.SetInt("achieve_reward_SpinWheel", 5);
        Engine.Frames(5);
        Achieve a = A(TA.SpinWheel);
        Assert.Equal("Spin the wheel: 50/50", a.label.text);
        Assert.False(a.btnGetParent.activeSelf || a.statusFill.transform.parent.gameObject.activeSelf);
        Assert.True(a.dots.All(d => d.activeSelf));
        // Each list rises in fifths of its last entry, rounded down: 21 × 0.2 = 4.2 → 4, then 8.4
        // → 8, 12.6 → 12 and 16.8 → 16.
        Assert.Equal(new float[] { 1, 3, 5, 7, 9 }, A(TA.BuyAllSequinsEasy).levels);
        Assert.Equal("Easy pictures: 1/1", Label(TA.BuyAllSequinsEasy));
        Assert.Equal(new float[] { 4, 8, 12, 16, 21 }, A(TA.BuyAllSequinsHard).levels);
        Assert.Equal("Hard pictures: 0/4", Label(TA.BuyAllSequinsHard));
        Assert.Equal(new float[] { 20, 40, 60, 80, 100 }, A(TA.QuizAllLevelsComplete).levels);
        Assert.Equal("Quiz levels: 0/20", Label(TA.QuizAllLevelsComplete));
        Assert.Equal("Helix level: 7/5", Label(TA.HelixLevelReached));
        Play.NoErrors();
    }

    [Fact]
    public void TimeInGameCountsInBatchesOnlyWhileAPictureIsPlayed()
    {
        Play.Start("Main", 5);
        // At ten times speed, 40 frames on the menu still leave TimeInGame at 0; it counts only
        // once a picture is open.
        Time.timeScale = 10f;
        Play.Do("frames 40");
        Assert.Equal(0f, A(TA.TimeInGame).level);
        Play.Do("click UI Root/Main/Tabs/Easy");
        Play.Do("click UI Root/Main/Scroll/Grid/LockItemRegular0");
        // After 25 frames in a picture nothing is saved yet; within the next 10 frames one batch
        // of about ten seconds lands at once.
        Play.Do("frames 25");
        Assert.Equal(0f, PlayerPrefs.GetFloat("achieve_level_TimeInGame"));
        Play.Do("frames 10");
        Assert.InRange(PlayerPrefs.GetFloat("achieve_level_TimeInGame"), 10f, 10.5f);
        Assert.Equal("Time in game: 0:00:10/0:10:00", Label(TA.TimeInGame));
        // 10 + 3715 = 3725 s, which is 1 h 2 min 5 s and is shown as 1:02:05 even though it passes
        // the 0:10:00 target.
        AchieveManager.Instance.AddLevel(TA.TimeInGame, 3715f);
        Assert.Equal("Time in game: 1:02:05/0:10:00", Label(TA.TimeInGame));
        Play.NoErrors();
    }

    [Fact]
    public void ReturnDaysCountOnceADayOnlyInsideTheWindowAfterTheSavedMidnight()
    {
        Play.Start("Main", 5);
        // The first launch counts day 1 and saves the coming midnight, to within a second, as the
        // start of the next window.
        Assert.Equal(1f, A(TA.ReturnDays).level);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardDay"));
        Assert.InRange(Saved("DailyRewardLastClaimDate") - DateTime.Today.AddDays(1), TimeSpan.Zero, TimeSpan.FromSeconds(1));
        SetDate("DailyRewardLastClaimDate", DateTime.Now.AddHours(1));
        Relaunch();
        Assert.Equal(1f, A(TA.ReturnDays).level);
        // A saved midnight an hour ahead counted nothing. One an hour past lies inside the window,
        // so this relaunch counts and saves day 2.
        SetDate("DailyRewardLastClaimDate", DateTime.Now.AddHours(-1));
        Relaunch();
        Assert.Equal(2f, A(TA.ReturnDays).level);
        Assert.Equal(2, PlayerPrefs.GetInt("DailyRewardDay"));
        // Two days past is outside the window, so nothing is counted, but the saved midnight is
        // moved into the future.
        SetDate("DailyRewardLastClaimDate", DateTime.Now.AddDays(-2));
        Relaunch();
        Assert.Equal(2f, A(TA.ReturnDays).level);
        Assert.True(Saved("DailyRewardLastClaimDate") > DateTime.Now, "a missed day moves the saved midnight on");
        Play.NoErrors();
    }

    [Fact]
    public void DailyRewardIsClaimedOnceADayAndTheStreakGoesOnOrRestarts()
    {
        Play.Start("Main", 5);
        Play.Do("click UI Root/Main/BonusBtn");
        Assert.True(Play.Find("UI Root/BonusPanel").activeSelf);
        Assert.False(Play.Find("UI Root/Main").activeSelf);
        Assert.Equal(7, Play.Find("UI Root/BonusPanel/Days").transform.childCount);
        var first = Tile(0).GetComponent<Pet.DailyRewardItemMono>();
        Assert.Equal("Day 1", first.dayLabel.text);
        Assert.Equal("100", first.rewardValueLabel.text);
        Assert.True(first.activeBg.activeSelf);
        // A second claim on the same day pays nothing, and neither does the direct ClaimReward
        // call below; the Claim collider is switched off.
        Play.Do("click UI Root/BonusPanel/Claim");
        Play.Do("click UI Root/BonusPanel/Claim");
        Assert.Equal(100, PlayerPrefs.GetInt("shopcurrency"));
        Assert.True(first.claimedBg.activeSelf);
        Assert.False(first.activeBg.activeSelf);
        Assert.False(Play.Get<Collider>("UI Root/BonusPanel/Claim").enabled);
        Pet.DailyRewardsController.Instance.ClaimReward();
        Assert.Equal(100, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardDay"));
        Assert.Equal(1f, A(TA.ReturnDays).level);

        // The panel uses its own keys, DailyRewardsNextClaimDate and DailyRewardsClaimDay. An hour
        // past the next claim, one step makes day 2 active, and claiming it pays 150 (250 in all).
        SetDate("DailyRewardsNextClaimDate", DateTime.Now.AddHours(-1));
        Engine.Step();
        Assert.True(Tile(1).GetComponent<Pet.DailyRewardItemMono>().activeBg.activeSelf);
        Play.Do("click UI Root/BonusPanel/Claim");
        Assert.Equal(250, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(2, PlayerPrefs.GetInt("DailyRewardsClaimDay"));

        // Two days past the next claim breaks the streak: on reopening, day 1 is active again and
        // day 2 shows as unclaimed.
        SetDate("DailyRewardsNextClaimDate", DateTime.Now.AddDays(-2));
        Play.Do("click UI Root/BonusPanel/Close");
        Assert.True(Play.Find("UI Root/Main").activeSelf);
        Play.Do("click UI Root/Main/BonusBtn");
        Assert.True(first.activeBg.activeSelf);
        Assert.False(Tile(1).GetComponent<Pet.DailyRewardItemMono>().claimedBg.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void PaintInAllCategoriesNeedsTheCurrentLevelInEveryCategory()
    {
        Play.Start("Main", 0);
        // Each key joins category and level: c = 3 writes PolyByNumbersPrize31, while category 7
        // is written at level 20 as PolyByNumbersPrize720.
        for (int c = 1; c <= 7; c++) PlayerPrefs.SetInt("PolyByNumbersPrize" + c + (c == 7 ? 20 : 1), 1);
        Relaunch();
        // At level 1 the check passes and stores 1 in levelPainted; at level 2, for which no
        // prizes were written, it fails.
        AchieveManager.Instance.SetLevel(TA.PaintInAllCategories, 1);
        Assert.True(ColorsByNumbersHelper.Instance.CheckPaintedLevelByIndex());
        Assert.Equal(1, ColorsByNumbersHelper.Instance.levelPainted);
        AchieveManager.Instance.SetLevel(TA.PaintInAllCategories, 2);
        Assert.False(ColorsByNumbersHelper.Instance.CheckPaintedLevelByIndex());
        Play.NoErrors();
    }
}

/*
 * Drives the roulette dialog through scripted clicks and frame steps, then checks the paid
 * currency, the saved preferences, the counts of rewarded videos shown and which spin buttons and
 * timer are visible. Every test reopens the main scene with Open and reaches the wheel through the
 * W path prefix. Target reads the tween's end rotation to work out which prize the running spin
 * will land on, so a payout can be checked before the spin finishes. Passing keepData to Open
 * restarts the scene with saved data kept, which lets the tests check free-spin timing and
 * video-spin counts across restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RouletteTests
{
    const string W = "UI Root/Dialogs/Roulette/";
    static Roulette Wheel => Play.Get<Roulette>(W + "Wheel");
    static int Cash => RewardedVideoController.Instance.currency;
    static bool On(string path) => Play.Find(W + path).activeSelf;

    static void Open(bool keepData = false)
    {
        Play.Start("Main", 5, keepData);
        Play.Do("click UI Root/Main/WheelBtn");
    }

    static void Spin(int frames = 100)
    {
        Play.Do("click " + W + "Spin");
        Engine.Frames(frames);
    }

    static void SpinAndStop()
    {
        Spin(1);
        Play.Do("click " + W + "Stop");
    }

    /// <summary>The prize at the angle the current spin stops at.</summary>
    static RoulettePrize Target()
    {
        // The tween's end angle carries four extra full turns, 4 × 360 = 1440 degrees, so
        // subtracting them gives the prize's own angle. For example, to.z = 1530 gives 90. Single
        // throws unless exactly one prize matches that angle.
        float a = Wheel.GetComponent<TweenRotation>().to.z - 360 * 4;
        return Wheel.roulettePrizes.Single(p => Mathf.Approximately(p.angle, a));
    }

    [Fact]
    public void FreeSpinTurnsTheWheelToAPrizeAndPaysIt()
    {
        Open();
        Assert.Equal(8, Wheel.roulettePrizes.Count);
        Assert.Equal("150", Play.Get<UILabel>(W + "Wheel/Prize3/Text").text);
        Assert.True(On("Spin/Free"));
        Assert.False(On("Timer"));
        int videos = AdMob.RewardedVideosShown;
        // Thirty frames into the spin nothing has been paid, so the test expects payment only when
        // the spin ends, which has happened by the 100th frame.
        Spin(30);
        Assert.Equal(0, Cash);
        Engine.Frames(70);
        RoulettePrize won = Target();
        // DeltaAngle handles wrap-around, so a wheel resting at 359.99 still matches a prize angle
        // of 0 to two decimal places.
        Assert.Equal(0f, Mathf.DeltaAngle(Wheel.transform.localEulerAngles.z, won.angle), 2);
        Assert.Equal(won.num, Cash);
        Assert.Equal(won.num, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(videos, AdMob.RewardedVideosShown);
        Assert.False(On("Spin/Free"));
        Assert.True(On("Spin/Video"));
        Assert.True(On("Timer"));
        Assert.Equal("3h:59m", Play.Get<UILabel>(W + "Timer").text);
        Play.NoErrors();
    }

    [Fact]
    public void PrizeIsTheFirstWhoseCumulativeChanceExceedsTheRollElseTheFirst()
    {
        Open();
        Roulette r = Wheel;
        int[] chances = { 10, 20, 30, 0, 0, 0, 0, 0 };
        for (int i = 0; i < chances.Length; i++) r.roulettePrizes[i].chance = chances[i];
        var seen = new HashSet<int>();
        for (int seed = 1; seed <= 30; seed++)
        {
            // Rolls one value from 0 to 99 with this seed, the same way the wheel is expected to,
            // so the test can work out the expected prize band.
            UnityEngine.Random.InitState(seed);
            int roll = UnityEngine.Random.Range(0, 100);
            // Cumulative chances are 10, 30 and 60. A roll of 0–9 gives band 0, 10–29 gives band
            // 1, 30–59 gives band 2, and 60–99 exceeds no total, so it gives band 3. For example,
            // a roll of 45 gives band 2.
            int band = roll < 10 ? 0 : roll < 30 ? 1 : roll < 60 ? 2 : 3;
            seen.Add(band);
            int before = Cash;
            // Reseeding makes Random replay the same sequence, so the draw inside ApplyRotation
            // sees the roll computed above.
            UnityEngine.Random.InitState(seed);
            r.ApplyRotation();
            r.StopRouletteAndGivePrize();
            // band % 3 turns the fallback band 3 into prize 0, the first prize.
            Assert.Equal(r.roulettePrizes[band % 3].num, Cash - before);
        }
        // Across the 30 seeds all four bands occur, so the fallback case is exercised too.
        Assert.Equal(4, seen.Count);
        Play.NoErrors();
    }

    [Fact]
    public void EachSpinPaysOnceWhetherStoppedEarlyOrLeftToEnd()
    {
        Open();
        Spin(10);
        int won = Target().num;
        Play.Do("click " + W + "Stop");
        Assert.Equal(won, Cash);
        Assert.False(Wheel.GetComponent<TweenRotation>().enabled);
        // A second Stop, and letting the tween run out, must not pay the prize again.
        Play.Do("click " + W + "Stop");
        Engine.Frames(100);
        Assert.Equal(won, Cash);

        Spin();
        int total = won + Target().num;
        Assert.Equal(total, Cash);
        Play.Do("click " + W + "Stop");
        Engine.Frames(10);
        Assert.Equal(total, Cash);
        Play.NoErrors();
    }

    [Fact]
    public void FreeSpinComesBackOnlyWhenThePeriodHasPassed()
    {
        Open();
        SpinAndStop();
        Open(true);
        var item = Play.Get<CustomTimeBasedItem>(W + "Spin");
        Assert.False(item.available);
        Assert.False(On("Spin/Free"));
        Assert.True(On("Timer"));

        string key = "timebaseditem_" + item.itemIndex + "_last_time";
        // Backdates the stored last-use time so that only 90 seconds of the period remain. The
        // timer should then read one minute and some seconds.
        PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-item.periodSeconds + 90).ToBinary().ToString());
        Engine.Frames(1);
        Assert.False(item.available);
        Assert.StartsWith("1m:", Play.Get<UILabel>(W + "Timer").text);

        // One second past the period, the free spin becomes available again without a scene
        // restart.
        PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-item.periodSeconds - 1).ToBinary().ToString());
        Engine.Frames(1);
        Assert.True(item.available);
        Assert.True(On("Spin/Free"));
        Assert.False(On("Spin/Video"));
        Assert.False(On("Timer"));
        int videos = AdMob.RewardedVideosShown, cash = Cash;
        SpinAndStop();
        Assert.Equal(cash + Target().num, Cash);
        Assert.Equal(videos, AdMob.RewardedVideosShown);
        Play.NoErrors();
    }

    [Fact]
    public void VideoSpinsFollowTheFreeSpinUntilMaxCoinsAreUsed()
    {
        Open();
        SpinAndStop();
        int videos = AdMob.RewardedVideosShown;
        // Runs maxCoins − 1 video spins after the free one, and each spin must pay its prize.
        for (int i = 1; i < Wheel.maxCoins; i++)
        {
            Assert.True(On("Spin/Video"));
            int cash = Cash;
            SpinAndStop();
            Assert.Equal(cash + Target().num, Cash);
        }
        Assert.Equal(videos + Wheel.maxCoins - 1, AdMob.RewardedVideosShown);
        // After every video spin is used up, the saved count under this key reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("timebaseditem_0_video_shown"));
        Assert.False(On("Spin/Video"));
        Assert.False(Wheel.theButton.enabled);
        int left = Cash;
        SpinAndStop();
        Assert.Equal(left, Cash);
        Assert.Equal(videos + Wheel.maxCoins - 1, AdMob.RewardedVideosShown);
        Play.NoErrors();
    }

    [Fact]
    public void VideoSpinsGoOnFromTheSavedCountAfterARestart()
    {
        Open();
        SpinAndStop();
        SpinAndStop();
        // After a restart, two more video spins exhaust the allowance only if the count saved
        // before the restart was kept.
        Open(true);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(On("Spin/Video"));
            SpinAndStop();
        }
        Assert.Equal(0, PlayerPrefs.GetInt("timebaseditem_0_video_shown"));
        Assert.False(On("Spin/Video"));
        Play.NoErrors();
    }

    [Fact]
    public void AnUnwatchedVideoGivesNoSpin()
    {
        Open();
        SpinAndStop();
        int cash = Cash;
        // The video is declined, so no prize is paid, the wheel does not turn, and the saved count
        // stays at maxCoins − 1.
        Play.WithoutVideo(() => Spin(5));
        Assert.Equal(cash, Cash);
        Assert.False(Wheel.GetComponent<TweenRotation>().enabled);
        Assert.Equal(Wheel.maxCoins - 1, PlayerPrefs.GetInt("timebaseditem_0_video_shown"));
        Play.NoErrors();
    }
}

/*
 * Checks the locked items in the Main grid. Video locks count watched videos down in
 * "VideosLeft_ForItem" and set "lockitem_" on unlock. Shop locks weigh the "shopcurrency" balance
 * against a price and open a choice, purchase or no-money dialog. In-app lockers open the shop,
 * and the controller hands out item indexes, reward multipliers and the current lock item.
 * WatchFor clicks a cell's lock and accepts its dialog, which plays a video unless the test runs
 * inside WithoutVideo.
 */
using UnityEngine;
using Xunit;

public class LockTests
{
    const string Grid = "UI Root/Main/Scroll/Grid/", D = "UI Root/Dialogs/";
    static RewardedVideoController Rvc => RewardedVideoController.Instance;
    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent also counts as off.
    /// </summary>
    static bool On(string path) => Play.Find(path).activeInHierarchy;
    static CustomVideoCountLI Cell(string name) => Play.Get<CustomVideoCountLI>(Grid + name);

    static void WatchFor(string cell)
    {
        Play.Do("click " + Grid + cell + "/Lock");
        // The lock dialog must be open before its Yes button is clicked.
        Assert.True(On(D + "SimpleLockDialog"));
        Play.Do("click " + D + "SimpleLockDialog/Yes");
    }

    [Fact]
    public void VideoLockCountsItsVideosAndUnlocksAtZero()
    {
        Play.Start("Main");
        WatchFor("LockItemRegular3");
        Assert.False(On(D + "SimpleLockDialog"));
        // This cell's preferences use item 4. One watched video leaves one more, shown as x1.
        Assert.Equal("x1", Play.Get<UILabel>(Grid + "LockItemRegular3/Videos/Label").text);
        Assert.Equal(1, PlayerPrefs.GetInt("VideosLeft_ForItem4"));
        Assert.Equal(0, PlayerPrefs.GetInt("lockitem_4"));
        WatchFor("LockItemRegular3");
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_4"));
        Assert.False(On(Grid + "LockItemRegular3/Lock"));
        Assert.False(On(Grid + "LockItemRegular3/Videos"));
        Play.NoErrors();
    }

    [Fact]
    public void ShopLockOffersChoiceOrBuysForItsPrice()
    {
        Play.Start("Main");
        // Price: free * (n - 1) + (video / 2) * n * multiplier of the entry's position; n counts shop items.
        Assert.Equal(1000 * 1 * 2, Cell("LockItemShop4").price);
        // 5500 is more than the starting balance, so the click opens the no-money dialog.
        Assert.Equal("5500", Play.Get<UILabel>(Grid + "LockItemShop6/Shop/Price").text);
        Play.Do("click " + Grid + "LockItemShop6/Shop");
        Assert.True(On(D + "NoMoneyDialog"));
        Play.Do("click " + D + "NoMoneyDialog/No");
        // The cheaper Shop4 opens the choice dialog and stores item 5 and level 10. Yes there
        // leads to no-money, and No returns to the choice.
        Play.Do("click " + Grid + "LockItemShop4/Shop");
        Assert.True(On(D + "ShopChoiceDialog"));
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLockItem"));
        Assert.Equal(10, PlayerPrefs.GetInt("LevelNumber"));
        Play.Do("click " + D + "ShopChoiceDialog/Yes");
        Assert.False(On(D + "ShopChoiceDialog"));
        Assert.True(On(D + "NoMoneyDialog"));
        Play.Do("click " + D + "NoMoneyDialog/No");
        Assert.True(On(D + "ShopChoiceDialog"));
        // No closes the choice and clears the current lock item.
        Play.Do("click " + D + "ShopChoiceDialog/No");
        Assert.False(On(D + "ShopChoiceDialog"));
        Assert.Null(Rvc.currentLockItem);
        // With 6000, the 5500 purchase leaves 500 and sets lockitem_7, and the unlock survives a
        // restart.
        Rvc.AddCurrency(6000);
        Play.Do("click " + Grid + "LockItemShop6/Shop");
        Assert.Equal("-5500", Play.Get<UILabel>(D + "ShopLockDialog/Price").text);
        Play.Do("click " + D + "ShopLockDialog/Yes");
        Assert.Equal(500, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_7"));
        Assert.False(On(Grid + "LockItemShop6/Shop"));
        Assert.Null(Rvc.currentLockItem);
        Play.Start("Main", 30, keepData: true);
        Assert.False(On(Grid + "LockItemShop6/Shop"));
        Assert.True(Cell("LockItemShop6").available);
        Play.NoErrors();
    }

    [Fact]
    public void InAppCategoriesOpenTheShopAndUnlockOnlyWhenBought()
    {
        Play.Start("Main");
        Assert.False(On(Grid + "LockItemRegular3/InAppLocker"));
        // The in-app locker shows under Food only until isUnlockInapp4 is set. Switching tabs away
        // and back refreshes the cell, and Space still shows its locker.
        Play.Do("click UI Root/Main/MiddleMenu/Food");
        Assert.True(On(Grid + "LockItemRegular3/InAppLocker"));
        Play.Do("click " + Grid + "LockItemRegular3/InAppLocker");
        Assert.True(Pet.InAppUIController.Instance.shopOpen);
        Assert.False(PlayerPrefs.HasKey("isUnlockInapp4"));
        SelectGenerator.Instance.Unlock();
        Assert.Equal(1, PlayerPrefs.GetInt("isUnlockInapp4"));
        Play.Do("click UI Root/Main/MiddleMenu/Hard");
        Play.Do("click UI Root/Main/MiddleMenu/Food");
        Assert.False(On(Grid + "LockItemRegular3/InAppLocker"));
        Play.Do("click UI Root/Main/MiddleMenu/Space");
        Assert.True(On(Grid + "LockItemRegular3/InAppLocker"));
        Play.NoErrors();
    }

    [Fact]
    public void IndexesMultipliersAndTheGlobalLock()
    {
        Play.Start("Main");
        // itemIndex is list * 100 + 1 + position, so list 2, entry 5 gives 206.
        Assert.Equal(2 * 100 + 1 + 5, Rvc.lockItems[2].listItems[5].itemIndex);
        // AddCurrency returns what it added. Multiplier index 4 doubles 100 to 200, while an index
        // equal to the array length adds 100 unchanged.
        Assert.Equal(200, Rvc.AddCurrency(100, 4));
        Assert.Equal(100, Rvc.AddCurrency(100, Rvc.itemsRewardMultiplier.Length));
        Assert.Equal(300, Rvc.currency);
        Play.Do("click " + Grid + "LockItemRegular3/Lock");
        // Clicking the lock shows this item's multiplier, 1.75.
        Assert.Equal("1.75", Rvc.multiplierLabel.text);
        CustomVideoCountLI a = Cell("LockItemRegular3"), b = Cell("LockItemRegular5");
        Assert.Same(a, Rvc.currentLockItem);
        // While the current item uses the global lock, the first SetLockItem(b) only clears it; a
        // second call selects b.
        a.useGlobalLock = true;
        Rvc.SetLockItem(b);
        Assert.Null(Rvc.currentLockItem);
        Rvc.SetLockItem(b);
        Assert.Same(b, Rvc.currentLockItem);
        Play.NoErrors();
    }

    [Fact]
    public void OnlyAShownVideoCountingToExactlyZeroUnlocks()
    {
        Play.Start("Main");
        Play.WithoutVideo(() =>
        {
            // Without a video the dialog still closes, but nothing is counted.
            WatchFor("LockItemRegular3");
            Assert.False(On(D + "SimpleLockDialog"));
        });
        // A reward video from another dialog does not count for the lock, so two videos still
        // remain.
        Play.Do("click UI Root/Main/VideoReward");
        Play.Do("click " + D + "RewardDialog/Yes");
        Assert.Equal(2, Cell("LockItemRegular3").videosLeft);
        Assert.True(On(Grid + "LockItemRegular3/Lock"));

        // The count is forced to 0 and reloaded by switching tabs. The next video takes it to -1,
        // which does not unlock, because only reaching exactly 0 does.
        PlayerPrefs.SetInt("VideosLeft_ForItem4", 0);
        Play.Do("click UI Root/Main/MiddleMenu/Easy");
        Play.Do("click UI Root/Main/MiddleMenu/Hard");
        WatchFor("LockItemRegular3");
        Assert.Equal(-1, PlayerPrefs.GetInt("VideosLeft_ForItem4"));
        Assert.Equal(0, PlayerPrefs.GetInt("lockitem_4"));
        Assert.True(On(Grid + "LockItemRegular3/Lock"));
        Play.NoErrors();
    }
}

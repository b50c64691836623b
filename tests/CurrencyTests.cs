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
        Engine.Frames(90);
        Assert.Equal("250", Play.Get<UILabel>("UI Root/Main/Currency").text);
        Play.Start("Main", 5, keepData: true);
        Assert.Equal(250, RewardedVideoController.Instance.currency);
        Play.NoErrors();
    }
}

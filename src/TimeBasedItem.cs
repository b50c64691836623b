using System;
using UnityEngine;

/// <summary>
/// An offer that becomes available again a period after it was last used. The last use time is
/// saved under "timebaseditem_{itemIndex}_last_time"; a missing key means available.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType;
    public int itemIndex;
    public bool available;
    public UILabel timerLabel;

    [Tooltip("Seconds from the last use until the item is available again")]
    public float periodSeconds = 14400;

    string LastTimeKey
    {
        get { return "timebaseditem_" + itemIndex + "_last_time"; }
    }

    protected void Start()
    {
        available = SecondsLeft() <= 0;
        UpdateIndicator();
        UpdateEffect();
    }

    protected void Update()
    {
        UpdateIndicator();
    }

    public void UpdateLastTime()
    {
        PlayerPrefs.SetString(LastTimeKey, DateTime.Now.ToBinary().ToString());
        PlayerPrefs.Save();
        UpdateIndicator();
    }

    /// <summary>
    /// Reads availability from the saved time, shows the time left, and calls UpdateEffect when
    /// availability changed.
    /// </summary>
    public void UpdateIndicator()
    {
        double left = SecondsLeft();
        if (timerLabel != null)
        {
            timerLabel.text = RewardedVideoController.SecondsToTime((float)Math.Max(left, 0));
        }
        if (available != left <= 0)
        {
            available = left <= 0;
            UpdateEffect();
        }
    }

    /// <summary>
    /// A saved time in the future (clock turned back) waits at most one period.
    /// </summary>
    double SecondsLeft()
    {
        if (!PlayerPrefs.HasKey(LastTimeKey))
        {
            return 0;
        }
        DateTime lastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LastTimeKey)));
        return Math.Min(periodSeconds - (DateTime.Now - lastTime).TotalSeconds, periodSeconds);
    }

    public virtual void OnVideoShown()
    {
    }

    public virtual void UpdateEffect()
    {
    }

    public virtual void CreateAnalitycsEvent()
    {
    }
}

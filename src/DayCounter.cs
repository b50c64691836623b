/*
 * Counts the days on which the game is opened and adds one ReturnDays step for each counted day.
 * It starts from AchieveManager.OnAchievementsInit, so the achievement exists before AddLevel is
 * called, then compares now with the saved next midnight and either counts the day, does nothing,
 * or only moves that midnight on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayCounter : MonoBehaviour
{
	public bool debug;

	private string prefKey = "DailyRewardDay";

	/// <summary>
	/// Holds DateTime.ToBinary of the next midnight after the last counted day, stored as a string.
	/// </summary>
	private string prefTimeKey = "DailyRewardLastClaimDate";

	public int currentRewardDay;

	private bool needCountDown;

	private System.DateTime currentDate;

	private System.DateTime currentInternetDate;

	private System.DateTime nextClaimDate;

	private System.TimeSpan difference;

	public int updateDayTimeDebug = 30;

	[Tooltip("Defaul value 86401")]
	public int updateDayTime = 86401;

	private void OnEnable()
	{
		AchieveManager.OnAchievementsInit += Init;
	}

	private void OnDisable()
	{
		AchieveManager.OnAchievementsInit -= Init;
	}

	private void Start()
	{
	}

	private void Init()
	{
		currentRewardDay = LoadRewardData();
		CheckLastTime();
	}

	private void CheckLastTime()
	{
		currentDate = System.DateTime.Now;
		needCountDown = PlayerPrefs.HasKey(prefTimeKey);
		if (needCountDown)
		{
			long dateData = System.Convert.ToInt64(PlayerPrefs.GetString(prefTimeKey, currentDate.ToBinary().ToString()));
			nextClaimDate = System.DateTime.FromBinary(dateData);
			difference = currentDate.Subtract(nextClaimDate);
			// Counts the day only when now falls within updateDayTime after the saved midnight; an
			// earlier time means today was already counted.
			if (!(difference.TotalSeconds >= 0.0) || !(difference.TotalSeconds < (double)updateDayTime))
			{
				// A missed day moves the saved midnight on, so the next day counts again.
				if (difference.TotalSeconds >= 0.0) UpdateLastTime();
				return;
			}
			GetDailyAchieve();
		}
		else
		{
			GetDailyAchieve();
		}
	}

	private void GetDailyAchieve()
	{
		currentRewardDay++;
		if (AchieveManager.Instance != null)
		{
			AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.ReturnDays, 1);
		}
		SaveRewardData();
	}

	private void SaveRewardData()
	{
		UpdateLastTime();
		PlayerPrefs.SetInt(prefKey, currentRewardDay);
		PlayerPrefs.Save();
	}

	public void UpdateLastTime()
	{
		// Span to the next midnight at whole-second precision: at 22:30:15 it is 1 h 29 min 45 s,
		// giving 00:00:00 the next day. It reads currentDate, so CheckLastTime must set that
		// first.
		System.TimeSpan span = new System.TimeSpan(0, 24 - currentDate.Hour - 1, 60 - currentDate.Minute - 1, 60 - currentDate.Second);
		nextClaimDate = currentDate.Add(span);
		PlayerPrefs.SetString(prefTimeKey, nextClaimDate.ToBinary().ToString());
		needCountDown = PlayerPrefs.HasKey(prefTimeKey);
	}

	private int LoadRewardData()
	{
		return PlayerPrefs.GetInt(prefKey, 0);
	}
}

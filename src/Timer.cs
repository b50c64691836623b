/*
 * Holds the remaining hint seconds and the ad-offer timestamps measured against Time.time, saving
 * most of them to PlayerPrefs so that a countdown survives a restart. The owning MonoBehaviour
 * calls CheckTimer every frame while a hint runs, and calls the two ad checks to schedule the
 * offer.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer
{
	public float timeOnStartScene;

	public float timeOnStartHint;

	public float hintTime;

	public float difference;

	public float timeOnShowHint4Ad;

	public float ShowHint4AdDelay;

	public float saveTime;

	public float ShowHint4AdTime;

	public float currentHintTimer;

	public void SetStartSceneTime(float time)
	{
		timeOnStartScene = time;
	}

	public void SetStartHintTime(float time)
	{
		timeOnStartHint = time;
		PlayerPrefs.SetFloat("StartHintTime", timeOnStartHint);
	}

	public void SetHintTime(float time)
	{
		hintTime = time;
	}

	public void CheckTimerOnStart()
	{
		// Falls back to the full hintTime when no countdown was saved.
		currentHintTimer = PlayerPrefs.GetFloat("HintTimerValue", hintTime);
	}

	public void ResetTimer()
	{
		currentHintTimer = hintTime;
		PlayerPrefs.SetFloat("HintTimerValue", currentHintTimer);
	}

	public bool CheckTimer()
	{
		// The countdown pauses while SaveController reports isFinished as 1, and it is saved every
		// frame.
		if (SaveController.Instance.isFinished != 1 && currentHintTimer > 0f)
		{
			currentHintTimer -= Time.deltaTime;
			PlayerPrefs.SetFloat("HintTimerValue", currentHintTimer);
		}
		if (currentHintTimer <= 0f)
		{
			return true;
		}
		return false;
	}

	public void SetShowHint4AdTime(float time)
	{
		timeOnShowHint4Ad = time;
		PlayerPrefs.SetFloat("TimeOnShowHint4Ad", timeOnShowHint4Ad);
	}

	public bool CheckAdTimerDelay()
	{
		PlayerPrefs.SetFloat("Hint4AdTimeDifference", Time.time - timeOnShowHint4Ad);
		if (Time.time - timeOnShowHint4Ad > ShowHint4AdDelay)
		{
			return true;
		}
		return false;
	}

	public bool CheckAdTimerShow()
	{
		if (Time.time - saveTime > ShowHint4AdTime)
		{
			return true;
		}
		return false;
	}
}

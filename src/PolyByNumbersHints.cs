/*
 * Keeps a hint count saved in PlayerPrefs, lets the player spend one hint to start a timed hint
 * period, and now and then offers two extra hints for watching a rewarded video. Start restores
 * the count, the active flag and the timer anchors from PlayerPrefs. Update counts the active hint
 * down through Timer and raises OnHintFinish when it runs out. It also shows and then hides the ad
 * offer on two Timer delays. TakeHint spends a hint and resets the countdown, while AdDialogYes
 * subscribes GiveHints to the rewarded-video event to add two hints, capped at maxHints. The
 * button's sprite and collider show whether a hint can be taken.
 */
using System;
using UnityEngine;

public class PolyByNumbersHints : MonoBehaviour
{
	public delegate void TimeEvent();

	public static PolyByNumbersHints Instance;

	public int hintCount;

	public bool active;

	public bool available;

	public bool HintForAdShow;

	public bool stopTimer;

	public GameObject HintForAd;

	public GameObject HintForAdDialog;

	public TweenScale hintpingponganim;

	public UI2DSprite button;

	public Sprite[] buttonSprites;

	public UILabel hintLable;

	public Timer timer;

	public UILabel timerLable;

	private TimeSpan ts;

	public bool canShowHintForAd = true;

	/// <summary>
	/// Upper bound for hintCount; once the count reaches it, the ad offer is switched off.
	/// </summary>
	public int maxHints = 99;

	public event TimeEvent OnHintFinish;

	public event TimeEvent OnHintStart;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		timer.CheckTimerOnStart();
		if (PlayerPrefs.HasKey("HintActive"))
		{
			active = PlayerPrefs.GetInt("HintActive") == 1;
		}
		if (PlayerPrefs.HasKey("StartHintTime"))
		{
			timer.SetStartHintTime(PlayerPrefs.GetFloat("StartHintTime"));
		}
		// Time.time restarts from zero on each launch, so a saved start time later than now is
		// rebuilt from a stored difference.
		if (timer.timeOnStartHint > Time.time)
		{
			timer.SetStartHintTime(Time.time - PlayerPrefs.GetFloat("HintTimeDifference"));
		}
		// A stored difference of zero or less means the offer was showing or never timed, so the
		// offer delay starts again from now.
		if (PlayerPrefs.GetFloat("Hint4AdTimeDifference") > 0f)
		{
			timer.SetShowHint4AdTime(Time.time - PlayerPrefs.GetFloat("Hint4AdTimeDifference"));
		}
		else
		{
			timer.SetShowHint4AdTime(Time.time);
		}
		OnHintFinish += HintOff;
		if (active)
		{
			UseHint(PolyGameScript.Instance.indexModel);
		}
		if (PlayerPrefs.HasKey("PolyByNumbersHintCount"))
		{
			hintCount = PlayerPrefs.GetInt("PolyByNumbersHintCount");
			// A count sitting exactly at the cap keeps the ad offer off after a relaunch.
			if (hintCount == maxHints)
			{
				canShowHintForAd = false;
			}
		}
		else
		{
			// First run: grants two hints and saves them.
			hintCount = 2;
			PlayerPrefs.SetInt("PolyByNumbersHintCount", hintCount);
		}
		hintLable.text = hintCount.ToString();
		UpdateButton(hintCount > 0);
		timerLable.gameObject.SetActive(active);
	}

	private void Update()
	{
		if (!stopTimer)
		{
			// CheckTimer ticks the countdown every frame and returns true once it reaches zero,
			// which ends the hint.
			if (active && timer.CheckTimer())
			{
				active = false;
				UpdateButton(hintCount > 0);
				PlayerPrefs.SetInt("HintActive", 0);
				if (this.OnHintFinish != null)
				{
					this.OnHintFinish();
				}
				timerLable.gameObject.SetActive(false);
			}
			else
			{
				ts = TimeSpan.FromSeconds(timer.currentHintTimer);
				// For example, 75.4 seconds left displays as "1:15".
				timerLable.text = ts.Minutes + ":" + ts.Seconds.ToString("00");
			}
			// The offer appears once ShowHint4AdDelay seconds have passed since timeOnShowHint4Ad.
			// Storing -1 stops a relaunch from resuming a partly elapsed delay.
			if (canShowHintForAd && !HintForAdShow && timer.CheckAdTimerDelay())
			{
				hintpingponganim.enabled = true;
				hintpingponganim.PlayForward();
				HintForAdShow = true;
				HintForAd.SetActive(true);
				HintForAd.GetComponent<TweenScaleAnimation>().PlayForward();
				timer.saveTime = Time.time;
				PlayerPrefs.SetFloat("Hint4AdTimeDifference", -1f);
			}
			// Hides the offer ShowHint4AdTime seconds after saveTime and restarts the offer delay.
			if (HintForAdShow && timer.CheckAdTimerShow())
			{
				hintpingponganim.enabled = false;
				hintpingponganim.ResetToBeginning();
				HintForAdShow = false;
				HintForAd.GetComponent<TweenScaleAnimation>().PlayReverse();
				timer.SetShowHint4AdTime(Time.time);
			}
		}
	}

	[ContextMenu("TakeHint")]
	public void TakeHint()
	{
		if (!active && hintCount > 0)
		{
			timer.SetStartHintTime(Time.time);
			// Taking a hint also restarts the ad-offer delay.
			timer.SetShowHint4AdTime(Time.time);
			PlayerPrefs.SetInt("HintActive", 1);
			timerLable.gameObject.SetActive(true);
			active = true;
			UpdateButton(false);
			UseHint(PolyGameScript.Instance.indexModel);
			hintCount--;
			hintLable.text = hintCount.ToString();
			PlayerPrefs.SetInt("PolyByNumbersHintCount", hintCount);
			timer.ResetTimer();
			if (AchieveManager.Instance != null)
			{
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.UseHint, 1);
			}
		}
	}

	private void UpdateButton(bool hasHints)
	{
		// Sprite 1 with an enabled collider only when hints remain and none is running; otherwise
		// sprite 0 and no clicks.
		if (hasHints && !active)
		{
			button.sprite2D = buttonSprites[1];
			button.transform.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			button.sprite2D = buttonSprites[0];
			button.transform.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void UseHint(int number)
	{
	}

	private void HintOff()
	{
	}

	private void OnDestroy()
	{
		// A handler left on by an unwatched video goes with the scene.
		AdMob.OnRewardedVideoShown -= GiveHints;
	}

	public void OpenAdDialog()
	{
		HintForAdDialog.SetActive(true);
	}

	public void CloseAdDialog()
	{
		if (HintForAdDialog)
		{
			HintForAdDialog.SetActive(false);
		}
	}

	public void AdDialogYes()
	{
		CloseAdDialog();
		// The handler removes itself when called, and an offer whose video was not watched left it
		// on, so it is taken off first: each accepted offer rewards once.
		AdMob.OnRewardedVideoShown -= GiveHints;
		AdMob.OnRewardedVideoShown += GiveHints;
		RewardedVideoController.Instance.ShowVideoBanner();
	}

	public void GiveHints()
	{
		AdMob.OnRewardedVideoShown -= GiveHints;
		// With maxHints 99, a count of 97 becomes 99 and stops further offers, while a count of 5
		// becomes 7.
		if (hintCount + 2 >= maxHints)
		{
			hintCount = maxHints;
			canShowHintForAd = false;
		}
		else
		{
			hintCount += 2;
		}
		hintLable.text = hintCount.ToString();
		PlayerPrefs.SetInt("PolyByNumbersHintCount", hintCount);
		HintForAdShow = false;
		HintForAd.SetActive(false);
		timer.SetShowHint4AdTime(Time.time);
		// Passing true still leaves the button disabled if a hint is running.
		UpdateButton(true);
	}
}

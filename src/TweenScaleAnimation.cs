/*
 * Plays a two-stage scale animation by chaining two TweenScale components on the same object.
 * Forward goes from start to middle, then middle to end. Reverse goes from end to middle, then
 * middle to start. The OnFinished delegates are attached to whichever stage runs last. The
 * animation starts on enable or on click, depending on startOnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenScaleAnimation : MonoBehaviour
{
	public float startSize = 1f;

	public float middleSize = 0.7f;

	public float endSize = 1f;

	public float startSpeed = 0.1f;

	public float middleSpeed = 0.1f;

	public bool startOnEnable;

	private TweenScale startTween;

	private TweenScale endTween;

	private bool forward;

	public List<EventDelegate> OnFinished;

	private void OnEnable()
	{
		if (startOnEnable)
		{
			PlayForward();
		}
	}

	private void OnClick()
	{
		if (!startOnEnable)
		{
			PlayForward();
		}
	}

	public void PlayForward()
	{
		forward = true;
		InitTweens();
		startTween.from = new Vector3(startSize, startSize, 1f);
		startTween.to = new Vector3(middleSize, middleSize, 1f);
		endTween.from = new Vector3(middleSize, middleSize, 1f);
		endTween.to = new Vector3(endSize, endSize, 1f);
		StartTween();
	}

	public void PlayReverse()
	{
		forward = false;
		InitTweens();
		startTween.to = new Vector3(startSize, startSize, 1f);
		startTween.from = new Vector3(middleSize, middleSize, 1f);
		endTween.to = new Vector3(middleSize, middleSize, 1f);
		endTween.from = new Vector3(endSize, endSize, 1f);
		// Reverse begins with endTween, going from endSize to middleSize, and that tween's finish
		// callback then chains into StartTween.
		StartMidleTween();
	}

	/// <summary>
	/// Creates each tween the first time only. On later plays it replaces the onFinished lists, so
	/// callbacks chained by an earlier play neither pile up nor fire again. Both tweens are
	/// disabled so neither runs until StartTween or StartMidleTween enables it.
	/// </summary>
	public void InitTweens()
	{
		if (startTween)
		{
			startTween.onFinished = new List<EventDelegate>();
		}
		else
		{
			startTween = gameObject.AddComponent<TweenScale>();
		}
		if (endTween)
		{
			endTween.onFinished = new List<EventDelegate>();
		}
		else
		{
			endTween = gameObject.AddComponent<TweenScale>();
		}
		startTween.enabled = false;
		endTween.enabled = false;
	}

	public void StartTween()
	{
		// Rewinds to the from value set just before, so a replay does not continue from where the
		// last run stopped.
		startTween.ResetToBeginning();
		startTween.duration = startSpeed;
		if (forward)
		{
			EventDelegate.Add(startTween.onFinished, StartMidleTween);
		}
		else
		{
			foreach (EventDelegate item in OnFinished)
			{
				EventDelegate.Add(startTween.onFinished, item);
			}
		}
		startTween.enabled = true;
	}

	public void StartMidleTween()
	{
		endTween.ResetToBeginning();
		endTween.duration = middleSpeed;
		if (forward)
		{
			foreach (EventDelegate item in OnFinished)
			{
				EventDelegate.Add(endTween.onFinished, item);
			}
		}
		else
		{
			EventDelegate.Add(endTween.onFinished, StartTween);
		}
		endTween.enabled = true;
	}
}

/*
 * On click, scales the object from 1 to midleSize and, when that tween finishes, back to 1, each
 * taking speed seconds. When the second tween finishes, the listed objects are set active or
 * inactive according to stateActive, and the OnFinished delegates run. Both TweenScale components
 * are created on the first click and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenButton : MonoBehaviour {
  
    public float midleSize;
    public float speed;

	private TweenScale startTween;
	private TweenScale endTween;
    public GameObject[] setActiveStateOnFinished;
    public bool stateActive = false;
    public List<EventDelegate> OnFinished;

    void OnClick()
    {
        if (!startTween)
            startTween = gameObject.AddComponent<TweenScale>();

        startTween.enabled = false;
        startTween.from = new Vector3(1, 1, 1);
        startTween.to = new Vector3(midleSize, midleSize, 1);
        startTween.ResetToBeginning();
        startTween.duration = speed;

        // The chain continues when this tween finishes, through StartMidleTween.
        EventDelegate.Add(startTween.onFinished, StartMidleTween);

        startTween.enabled = true;
    }

    public void StartMidleTween()
    {
        if (!endTween)
            endTween = gameObject.AddComponent<TweenScale>();

        endTween.enabled = false;
        endTween.from = new Vector3(midleSize, midleSize, 1);
        endTween.to = new Vector3(1, 1, 1);
        endTween.ResetToBeginning();
        endTween.duration = speed;
        if (setActiveStateOnFinished.Length > 0)
        {
            // SetState is added only when there are objects to change.
            EventDelegate.Add(endTween.onFinished, SetState);
        }

        if (OnFinished.Count > 0)
        {
            foreach (var item in OnFinished)
            {
                EventDelegate.Add(endTween.onFinished, item);
            }
        }

        endTween.enabled = true;
    }

    void SetState()
    {
        foreach (var item in setActiveStateOnFinished)
        {
            // Every listed object gets the same active state.
            item.SetActive(stateActive);
        }
    }
}

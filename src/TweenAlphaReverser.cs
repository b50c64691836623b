using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds a TweenAlpha in Start and plays it back and forth between 0 and 1 without end. Each leg's
/// handler removes itself from onFinished and adds the handler for the other direction, so the
/// finish of each leg starts the next. The first leg depends on startAlfa and waits for delay
/// seconds when it is not 0.
/// </summary>
public class TweenAlphaReverser : MonoBehaviour {

    public int startAlfa;
    public List<EventDelegate> OnFinishedForward;
    public List<EventDelegate> OnFinishedReverse;
    private TweenAlpha tween;
    public float duration;
    public float delay = 0;
    // Use this for initialization
    void Start ()
    {
        tween = gameObject.AddComponent<TweenAlpha>();
        tween.duration = duration;
        tween.enabled = false;

        // Any value other than 1 takes the 0 to 1 branch.
        if (startAlfa == 1)
        {
            tween.from = 1;
            tween.to = 0;
            if (delay == 0)
                RevertTween();
            else
                Invoke("RevertTween", delay);
        }
        else
        {
            tween.from = 0;
            tween.to = 1;
            if (delay == 0)
                ResetTween();
            else
                Invoke("ResetTween", delay);
        }
	}

    public void RevertTween()
    {
        tween.enabled = true;
        // Removes this handler and adds ResetTween, so the next finish plays forward.
        tween.RemoveOnFinished(new EventDelegate(RevertTween));
        EventDelegate.Add(tween.onFinished, ResetTween);
        // These delegates run as the reverse leg starts, not when it finishes.
        EventDelegate.Execute(OnFinishedReverse);
        tween.PlayReverse();
    }

    public void ResetTween()
    {
        tween.enabled = true;
        tween.RemoveOnFinished(new EventDelegate(ResetTween));
        EventDelegate.Add(tween.onFinished, RevertTween);
        // These delegates run as the forward leg starts, not when it finishes.
        EventDelegate.Execute(OnFinishedForward);
        tween.PlayForward();
    }
}

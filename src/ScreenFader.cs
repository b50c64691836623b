using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class ScreenFader : MonoBehaviour
{
    /// <summary>
    /// Holds whichever ScreenFader ran Awake last. PlayTween depends on it being set.
    /// </summary>
    public static ScreenFader Instance;

    /// <summary>
    /// Goes 0→1→0 over the tween. With from 0 and to 1 the alpha rises and falls back; with from 1
    /// and to 0 it drops and returns.
    /// </summary>
    static AnimationCurve pingPongCurve = new AnimationCurve(new Keyframe[] {
        new Keyframe(0,0,0,0), // Начало стремится к 0
        new Keyframe(0.5f,1,0,0), // Средняя точка достигает 1
         new Keyframe(1,0,0,0), // Конец стремится к 0
     });
    /// <summary>
    /// Eases in one direction only, from the from value to the to value.
    /// </summary>
    static AnimationCurve defaultCurve = new AnimationCurve(new Keyframe[] {
        new Keyframe(0,0,0,1), // Начало стремится к 0
        new Keyframe(1,1,1,0), // Конец достигает 1
     });

    /// <summary>
    /// Static so the static PlayTween can reach it. It belongs to the last instance that ran Awake.
    /// </summary>
    static TweenAlpha tweenAlphaScript;

    private void Awake() {
        Instance = this;
        tweenAlphaScript = GetComponent<TweenAlpha>();
    }

    public static void PlayTween(ScreenFaderPlayDirection direction, float duration = -1) {
        if (ScreenFader.Instance != null) {
            // -1 keeps the current duration. Any other value stays in place for later calls.
            if (duration != -1) {
                tweenAlphaScript.duration = duration;
            }

            //Если перелистывание fadeInOut, то установить ping-pong график TweenAlpha и установить точки графика
            if (direction == ScreenFaderPlayDirection.FadeInOut) {
                tweenAlphaScript.animationCurve = pingPongCurve;
                tweenAlphaScript.from = 0f;
                tweenAlphaScript.to = 1f;
            } else
            //Если перелистывание fadeOutIn, то установить ping-pong график TweenAlpha и установить точки графика
            if (direction == ScreenFaderPlayDirection.FadeOutIn) {
                tweenAlphaScript.animationCurve = pingPongCurve;
                tweenAlphaScript.from = 1f;
                tweenAlphaScript.to = 0f;
            } else
            //Если перелистывание fadeIn, то установить дефолтный график TweenAlpha и установить точки графика
            if (direction == ScreenFaderPlayDirection.FadeIn) {
                tweenAlphaScript.animationCurve = defaultCurve;
                tweenAlphaScript.from = 0f;
                tweenAlphaScript.to = 1f;
            } else
            //Если перелистывание fadeOut, то установить дефолтный график TweenAlpha и установить точки графика
            if (direction == ScreenFaderPlayDirection.FadeOut) {
                tweenAlphaScript.animationCurve = defaultCurve;
                tweenAlphaScript.from = 1f;
                tweenAlphaScript.to = 0f;
            }
            // Resetting makes the tween start again from its from value, even if a fade is
            // running.
            tweenAlphaScript.ResetToBeginning();
            tweenAlphaScript.PlayForward();
        }
        else {
            Debug.LogError("ScreenFader script not initialized!");
        }
    }
}

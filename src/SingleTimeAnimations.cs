/*
 * Disables the listed TweenAlphaReverser components in Awake once the "SingleTimeAnimations"
 * PlayerPrefs key exists, so those animations run only until a run in which RemoveAnimation has
 * been called.
 */
using UnityEngine;

public class SingleTimeAnimations : MonoBehaviour {

    public TweenAlphaReverser[] tas;

    void Awake()
    {
        if (PlayerPrefs.HasKey("SingleTimeAnimations"))
        {
            foreach (var item in tas)
            {
                // Disabling in Awake keeps Start from running, so the reverser never creates or
                // starts its tween.
                item.enabled = false;
            }
        }
    }

    public void RemoveAnimation()
    {
        if (!PlayerPrefs.HasKey("SingleTimeAnimations"))
        {
            PlayerPrefs.SetInt("SingleTimeAnimations", 1);
        }
    }
	
}

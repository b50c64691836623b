using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen; its label counts dots ("Loading", "Loading.", ... "Loading...") while a
/// scene loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;

    public UILabel label;
    public float interval = 0.3f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Runs until its owner is destroyed with the scene. Real time, so a paused game still counts.
    /// </summary>
    public IEnumerator LabelUpdate()
    {
        string text = label.text.TrimEnd('.');
        int dots = 0;
        while (true)
        {
            label.text = text + new string('.', dots);
            dots = (dots + 1) % 4;
            yield return new WaitForSecondsRealtime(interval);
        }
    }
}

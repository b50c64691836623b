using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the average frame rate over half-second windows.
/// </summary>
public class FpsCounter : MonoBehaviour
{
    public Text lable;

    private float updateInterval = 0.5f;
    private float accum = 0;
    private float frames = 0;
    private float timeleft;
    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Time.timeScale divided by the frame time adds up per-frame rates; a paused frame, whose
        // frame time is 0, is left out.
        if (Time.deltaTime > 0)
        {
            accum += (Time.timeScale / Time.deltaTime);
            ++frames;
        }

        // Showing and then resetting once per interval smooths out the frame-to-frame noise.
        if (timeleft <= 0.0)
        {
            lable.text = (accum / frames).ToString();
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}

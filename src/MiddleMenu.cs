/*
 * Tracks which of several tab-like buttons is selected. MiddleMenuButton raises a static event
 * that dims all buttons, and UpdateMenu restores the saved mode, highlights its button and hands
 * that mode to SelectGenerator.
 */
using UnityEngine;

public class MiddleMenu : MonoBehaviour
{
    public static MiddleMenu Instance;
    public UI2DSprite[] buttons;
    public int mode;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed menu never receives the
        // static event.
        MiddleMenuButton.onPress += TurnOff;
    }

    void OnDestroy()
    {
        MiddleMenuButton.onPress -= TurnOff;
    }

    public void TurnOff()
    {
        foreach (UI2DSprite t in buttons)
        {
            t.alpha = 0.6f;
        }
    }

    public void UpdateMenu()
    {
        if (PlayerPrefs.HasKey("MiddleMenuMode"))
        {
            mode = PlayerPrefs.GetInt("MiddleMenuMode");
        }

        else
        {
            // Defaults to the first button. The mode must be a valid index into buttons.
            mode = 0;
        }
        

        TurnOff();

        buttons[mode].alpha = 1.0f;
        SelectGenerator.Instance.UpdateItemsAndShow(mode);
    }
}

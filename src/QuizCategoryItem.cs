/*
 * Drives one category button, keyed by its GameObject name, which matches the QuizMode string Quiz
 * builds its keys from. When enabled it shows completed levels from that name's progress key,
 * seeds the video count, and works out from the saved loss time stamp and the Available key
 * whether the category is open. While it is locked, Update counts down delay seconds; when the
 * wait ends it unlocks and writes the keys Quiz.Start reads: Available 1, Attempts 5 and NumAd 2.
 */
using System;
using UnityEngine;

public class QuizCategoryItem : MonoBehaviour
{

    public int numberLevels;
    public UILabel completeLevels;
    public UILabel timeLable;
    private DateTime currentDate;
    private DateTime savedDate;
    private System.TimeSpan difference;
    public float delay;
    public bool available;
    public UILabel rewardLabel;
    private int currentLvls;
    public int categoryReward = 3000;

    public Sprite[] sprites;

    private void OnEnable()
    {
        currentLvls = PlayerPrefs.GetInt(gameObject.name);
        completeLevels.text = currentLvls + "/" + numberLevels;
        UpdateRewardLabel();
        if (!PlayerPrefs.HasKey("NumAd" + gameObject.name) || PlayerPrefs.GetInt("NumAd" + gameObject.name) < 0)
        {
            PlayerPrefs.SetInt("NumAd" + gameObject.name, 2);
        }
        CheckLastTimeOnStart();
        // Read after CheckLastTimeOnStart, so the stored flag wins: a category opened by a video
        // has Available 1 while its loss time stamp is still recent.
        if (PlayerPrefs.HasKey("Available" + gameObject.name))
        {
            available = PlayerPrefs.GetInt("Available" + gameObject.name) == 1;
        }
        if (available)
        {
            timeLable.transform.parent.gameObject.SetActive(false);
            gameObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else
        {
            timeLable.transform.parent.gameObject.SetActive(true);
            gameObject.GetComponent<UI2DSprite>().color = Color.grey;
        }
        // Locked with no videos left: the button takes no clicks until the wait ends.
        if (PlayerPrefs.HasKey("NumAd" + gameObject.name) && PlayerPrefs.GetInt("NumAd" + gameObject.name) == 0 && PlayerPrefs.GetInt("Available" + gameObject.name) == 0)
        {
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void Update()
    {
        if (!available)
        {
            currentDate = System.DateTime.Now;
            difference = currentDate.Subtract(savedDate);
            UpdateTimer();
        }
    }

    void CheckLastTimeOnStart()
    {
        currentDate = System.DateTime.Now;
        if (PlayerPrefs.HasKey(gameObject.name + "Time"))
        {
            var lastTime = Convert.ToInt64(PlayerPrefs.GetString(gameObject.name + "Time"));
            savedDate = System.DateTime.FromBinary(lastTime);
            // Если текущие время не в секунду перед ранее сохранённым (запускал в AM/PM разное выходило, по этому вот это)
            if (savedDate != currentDate)
            {
                // выясняем разницу между текущим из самим собой в прошлый раз запуска приложения, сохраняем её
                difference = currentDate.Subtract(savedDate);
                // Если время прошло
                if (difference.TotalSeconds >= delay)
                {
                    // The wait has passed: reopen, refill attempts and, if spent, videos, for
                    // Quiz.Start to pick up.
                    available = true;
                    PlayerPrefs.SetInt("Available" + gameObject.name, 1);
                    PlayerPrefs.SetInt("Attempts" + gameObject.name, 5);
                    if (PlayerPrefs.HasKey("NumAd" + gameObject.name) && PlayerPrefs.GetInt("NumAd" + gameObject.name) == 0)
                    {
                        PlayerPrefs.SetInt("NumAd" + gameObject.name, 2);
                    }
                    timeLable.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    available = false;
                    timeLable.transform.parent.gameObject.SetActive(true);
                }
            }
        }
    }

    void UpdateTimer()
    {
        // Example: delay 3600 with 900 s since the loss shows 2700 s.
        float savedTime = delay - (float)difference.TotalSeconds;
        if (savedTime > 0)
        {
            timeLable.text = RewardedVideoController.SecondsToTime(savedTime);
        }
        else
        {
            available = true;
            timeLable.transform.parent.gameObject.SetActive(false);
            gameObject.GetComponent<UI2DSprite>().color = Color.white;
            gameObject.GetComponent<BoxCollider>().enabled = true;
            PlayerPrefs.SetInt("NumAd" + gameObject.name, 2);
            PlayerPrefs.SetInt("Available" + gameObject.name, 1);
            PlayerPrefs.SetInt("Attempts" + gameObject.name, 5);
        }
    }

    void UpdateRewardLabel()
    {
        if (rewardLabel)
        {
            rewardLabel.text = categoryReward.ToString();
        }
        // Once every level is complete the reward badge is hidden.
        if (rewardLabel && currentLvls == numberLevels)
        {
            rewardLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        // Hands this category's reward to Quiz.Start, which reads QuizModeReward with 3000 as the
        // fallback.
        PlayerPrefs.SetInt("QuizModeReward", categoryReward);
    }
}

/*
 * Tracks one tiered achievement: a progress value and the index of the next unclaimed tier. Both
 * are saved in PlayerPrefs under keys built from the type's enum name. AddLevel, SetLevel and
 * GetReward each save before calling UpdateUI to redraw the label, progress bar, claim button and
 * tier dots. Load restores the saved values, while OnEnable only redraws what is already in
 * memory.
 */
using UnityEngine;

public class Achieve : MonoBehaviour
{
    public AchieveManager.TypeAchive type;
    public AchieveManager.TypeRewardAchieve typeReward;
    public string achieveName;

    /// <summary>
    /// Parallel per-tier arrays: levels[k] is the progress needed for tier k and rewards[k] is the
    /// amount shown and paid for it, so rewards needs at least as many entries as levels.
    /// </summary>
    public float[] levels;
    public int[] rewards;

    public GameObject btnGet;
    public GameObject btnGetParent;


    public float level;
    /// <summary>
    /// Index of the next unclaimed tier; once it reaches levels.Length every tier is claimed and
    /// UpdateUI switches to its finished branch.
    /// </summary>
    int rewardNum;
    [Space(5)]
    public UI2DSprite icon;
    public UILabel label, rewardAmount;
    public UI2DSprite statusFill;
    public GameObject[] dots;

    [Header("TypeRewardAchieve")]
    public UI2DSprite currencyIcon;

    bool isShow = true;

    void Start()
    {
        
    }

    void Awake()
    {

    }

    public void Load()
    {
        level = 0;
        rewardNum = 0;

        // The keys depend only on type, so components sharing a type read and write the same saved
        // values.
        level = PlayerPrefs.GetFloat("achieve_level_" + type.ToString(), 0);
        rewardNum = PlayerPrefs.GetInt("achieve_reward_" + type.ToString(), 0);
        UpdateUI();
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    void Save()
    {
        PlayerPrefs.SetFloat("achieve_level_" + type.ToString(), level);
        PlayerPrefs.SetInt("achieve_reward_" + type.ToString(), rewardNum);
    }

    public void AddLevel(float val)
    {
        level += val;

        Save();

        UpdateUI();
    }
    public void AddLevel(int val)
    {
        level += val;

        Save();

        UpdateUI();
    }
    public void SetLevel(int val)
    {
        level = val;

        Save();

        UpdateUI();
    }

    /// <summary>
    /// Relies on UpdateUI showing btnGet only once level reaches the current threshold; only the
    /// Money reward type pays currency here, and other types just advance the tier.
    /// </summary>
    public void GetReward()
    {
        if (typeReward == AchieveManager.TypeRewardAchieve.Money)
        {
            RewardedVideoController.Instance.AddCurrency(rewards[rewardNum], -1);
        }

        isShow = true;

        rewardNum++;
        Save();
        UpdateUI();
    }

    public string TimeParser(float val)
    {
        string result = string.Empty;

        // Example: 3725 seconds gives sec 5, min 2 and hour 1, shown as 1:02:05; hours are not
        // wrapped.
        int sec = (int)(val % 60);
        int min = (int)(val / 60) % 60;
        int hour = (int)val / 3600;

        result = hour + ":" + min.ToString("00") + ":" + sec.ToString("00");

        return result;
    }

    public void UpdateUI()
    {
        if (rewardNum < levels.Length)
        {
            rewardAmount.text = rewards[rewardNum] + string.Empty;

            if (level < levels[rewardNum])
            {
                btnGet.SetActive(false);
            }
            else
            {
                if (isShow)
                {
                    isShow = false;
                }
                btnGet.SetActive(true);
            }

            // Example: level 30 toward a threshold of 50 gives a fill of 0.6.
            statusFill.fillAmount = level / levels[rewardNum];


            label.text = achieveName + ": " + level.ToString("0") + "/" + levels[rewardNum].ToString("0");

            if (type == AchieveManager.TypeAchive.TimeInGame)
            {
                label.text = achieveName + ": " + TimeParser(level) + "/" + TimeParser(levels[rewardNum]);
            }

            for (int i = 0; i < dots.Length; i++)
            {
                // One dot per claimed tier: with rewardNum 2, dots 0 and 1 are lit.
                dots[i].SetActive(rewardNum > i);
            }
        }
        else
        {
            // All tiers claimed: the claim button and bar container are hidden, and the label
            // shows the last threshold as reached.
            rewardAmount.text = string.Empty;
            btnGetParent.SetActive(false);
            statusFill.transform.parent.gameObject.SetActive(false);

            statusFill.fillAmount = 1f;

            label.text = achieveName + ": " + levels[levels.Length - 1].ToString("0") + "/" + levels[levels.Length - 1].ToString("0");

            for (int i = 0; i < dots.Length; i++)
            {
                dots[i].SetActive(true);
            }
        }

        
    }
}

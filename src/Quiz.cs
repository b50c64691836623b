/*
 * Runs one quiz category: a picture is hidden behind sequins, the player turns some of them in up
 * to three touches, then picks the picture's name from four answer labels. Start reads the
 * category, level and attempts from PlayerPrefs keys built from the stored QuizMode string, and
 * UpdateLevel builds each round. Update limits how many sequins each touch may turn and counts the
 * touches. CheckAnswer sends a right answer to Win or FinnishCategory, and a wrong one to the
 * attempt counter or to Lose. Both wins start a sweep in Update that flips every sequin and then
 * opens the matching dialog, while a loss locks the category until delay seconds pass from a saved
 * time stamp or a rewarded video is watched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// A category: each texture in lvl is one level, and the texture's name is the answer text that is
/// shown and checked.
/// </summary>
[Serializable]
public class LvlType
{
    public string name;
    public List<Texture2D> lvl;
}

public class Quiz : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach the quiz through it.
    /// </summary>
    public static Quiz I;
    public LvlType currentLvlType;
    public List<LvlType> lvlType;
    /// <summary>
    /// QuizMode value of the category; values from 100 up map to prefab index value / 10, so 120
    /// loads QuizCategory12 and 7 loads QuizCategory7.
    /// </summary>
    public int currentType = 0;
    /// <summary>
    /// Zero-based index into currentLvlType.lvl, shown to the player as currentLevel + 1.
    /// </summary>
    public int currentLevel = 0;
    /// <summary>
    /// Sequins one touch may turn before Update stops rotation while the finger is still down.
    /// </summary>
    public int maxSequins = 0;
    /// <summary>
    /// Sequins newly counted in the current touch; reset when a touch ends and when a level starts.
    /// </summary>
    public int counterSequins = 0;
    /// <summary>
    /// Finished touches this level, 0 to 3; a win scores 4 minus this, and answers are ignored
    /// while it is 0.
    /// </summary>
    public int counterTouches = 0;
    public UnityEngine.UI.Image lvlImage;
    public GameObject bg;
    /// <summary>
    /// Score of the win in progress; set back to 0 after Win saves it, so later SaveStars calls can
    /// only create a 0 entry.
    /// </summary>
    public int stars = 0;
    /// <summary>
    /// Rewarded videos still allowed to unlock the category while it is locked; refilled to 2 when
    /// the wait runs out.
    /// </summary>
    public int numAd = 0;
    public Sprite[] attemptsSprites;

    [Header("UI")]
    public UILabel[] answers;
    public UILabel levelLable;
    public GameObject winDialog;
    public GameObject[] winStars;
    public TweenAlpha bgTween;
    public TweenScale dialogTween;

    public GameObject congratsDialog;
    public GameObject[] congratsStars;
    public TweenAlpha congratsbgTween;
    public TweenScale congratsdialogTween;

    public GameObject winNextButton;
    public GameObject winMenuButton;

    public GameObject losebg;
    public UIButton attemptsObj;
    public UILabel attemptsLabel;
    public UILabel attemptsTime;
    public UI2DSprite adSprite;
    /// <summary>
    /// Wrong answers left; the attempts sprite fills 0.2 per attempt, so 5 fills it fully. Start
    /// replaces this default with the saved value or 5.
    /// </summary>
    public int attempts = 3;

    public int seconds;
    public int day;
    /// <summary>
    /// False while the category is locked after a loss; Update then runs the countdown and stops
    /// counting touches.
    /// </summary>
    public bool available = true;
    /// <summary>
    /// Lock length in seconds, compared with the time since the saved loss time stamp.
    /// </summary>
    public int delay = 3600;
    public float timer;

    public GameObject loseGlow;
    public TweenAlpha glowTween;

    public GameObject attemptsDialogAd;

    public Color side1Color, side2Color;
    DateTime currentDate;
    DateTime savedDate;
    System.TimeSpan difference;

    string locationsPath = "QuizPrefabs/";
    string itemPrefix = "QuizCategory";
    /// <summary>
    /// Replaced in Start by the level count of the loaded category; Win compares currentLevel with
    /// it to swap Next for Menu.
    /// </summary>
    int totalLvls = 30;

    GameObject levelPrefab;
    GameObject currentLevelObject;

    string allLevelsPref = "QuizAllLevels";
    string stars2Pref = "QuizAchieve2Stars";
    string stars3Pref = "QuizAchieve3Stars";
    public int categoryRewardAmount;
    public UILabel categoryRewardLabel;
    public GameObject categoryRewardContainer;

    private int completedLvls;
    private int categoryComplete;
    /// <summary>
    /// Decoy level indexes already placed this round, so UpdateLevel picks no decoy twice.
    /// </summary>
    public List<int> lastIndexes = new List<int>();
    private SequinsController sController;
    /// <summary>
    /// Screen y in pixels of the point the sequins turn toward during the win sweep, despite the
    /// name.
    /// </summary>
    private float lerpAngle;

    private bool rotate = false;

    /// <summary>
    /// Sequins already counted this level; cleared only in UpdateLevel, so a sequin counted in one
    /// touch is not counted again in a later one.
    /// </summary>
    private List<GameObject> lastRotate = new List<GameObject>();

	/// <summary>
	/// Which dialog follows the sweep: 1 for the win dialog, 2 for the category-finished dialog, 0
	/// for none.
	/// </summary>
	private int state = 0;

    private void LoadLevelByIndex(int lvlIndex) 
	{
        // Needs a prefab at Resources/QuizPrefabs/QuizCategory plus the index, carrying a
        // QuizLevelHelper that holds the category data.
        levelPrefab = Resources.Load(locationsPath + itemPrefix + lvlIndex, typeof(GameObject)) as GameObject;
        currentLvlType = levelPrefab.GetComponent<QuizLevelHelper>().currentLvlType;
	}

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        Segmenting.I.pattern = Segmenting.Pattern.mini;
        Segmenting.I.Change();
        sController = SequinsController.I;
        // Per-category keys join a fixed prefix with the QuizMode string, so each category keeps
        // its own attempts, lock and progress.
        if (PlayerPrefs.HasKey("Attempts" + PlayerPrefs.GetString("QuizMode")))
        {
            attempts = PlayerPrefs.GetInt("Attempts" + PlayerPrefs.GetString("QuizMode"));
        }
        else
        {
            attempts = 5;
        }

        attemptsLabel.text = attempts.ToString();
        attemptsObj.GetComponent<UI2DSprite>().fillAmount = 0.2f * attempts;

		// Level to resume; a missing key reads as 0, the first level.
		currentLevel = PlayerPrefs.GetInt(PlayerPrefs.GetString("QuizMode") + "QuizLevel");

        currentType = (int)TalleTix.EnumOperations.ParseEnum<Game.QuizMode>(PlayerPrefs.GetString("QuizMode"));

		if (currentType >= 100) 
		{
            LoadLevelByIndex(currentType / 10);
		} 
		else 
		{
			LoadLevelByIndex (currentType);
		}

        Segmenting.I.SetTexture(null, 1, side1Color);
        // Needs currentLvlType from the load above.
        UpdateLevel();

        // The time stamp is checked only when the category is saved as locked or has no Available
        // entry.
        if (PlayerPrefs.GetInt("Available" + PlayerPrefs.GetString("QuizMode")) == 0 || !PlayerPrefs.HasKey("Available" + PlayerPrefs.GetString("QuizMode")))
        {
            CheckLastTimeOnStart();
        }
        // Read after CheckLastTimeOnStart, so a refill to 2 written there is picked up before
        // CloseLevel uses it.
        numAd = PlayerPrefs.GetInt("NumAd" + PlayerPrefs.GetString("QuizMode"));
        if (!available)
        {
            CloseLevel();
        }

        // Written by QuizCategoryItem when its button is clicked; 3000 if nothing was stored.
        categoryRewardAmount = PlayerPrefs.GetInt("QuizModeReward", 3000);
        categoryRewardLabel.text = categoryRewardAmount.ToString();
        if (categoryRewardContainer)
        {
            categoryRewardContainer.SetActive(false);
        }

        // Completed-level count for this category, under the same key CheckAnswer raises.
        completedLvls = PlayerPrefs.GetInt(PlayerPrefs.GetString("QuizMode"));
        totalLvls = currentLvlType.lvl.Count;
        categoryComplete = PlayerPrefs.GetInt("CategoryComplete" + PlayerPrefs.GetString("QuizMode"), 0);
        winNextButton.SetActive(true);
        winMenuButton.SetActive(false);
    }

    private void Update()
    {
        // проверки на колличество кругов сколько можно вращать
        for (int i = 0; i < sController.objs.Count; i++)
        {
            // Goes by the z component of the sequin's rotation quaternion, and counts each sequin
            // at most once per level through lastRotate.
            if (sController.objs[i].transform.rotation.z >= 0f && !ExistInList(sController.objs[i], lastRotate))
            {
                counterSequins++;
                lastRotate.Add(sController.objs[i]);
            }
        }

        // Cuts off the touch in progress once it has turned maxSequins sequins.
        if (counterSequins >= maxSequins && sController.fingers.Count > 0)
        {
            sController.canRotate = false;
        }

        // Lifting the finger after turning at least one sequin ends the touch.
        if (counterSequins > 0 && sController.fingers.Count == 0)
        {
            sController.canRotate = false;
        }

        // Runs once per ended touch: the first and second ends turn rotation back on and raise
        // counterTouches to 1 and 2; the third leaves it off and raises it to 3, after which this
        // block stops running. A win after one touch thus scores 3 stars, after three touches 1.
        if (sController.canRotate == false && sController.fingers.Count == 0 && counterTouches <= 2 && available)
        {
            if (counterTouches < 2)
            {
                sController.canRotate = true;
            }
            counterSequins = 0;
            counterTouches++;
        }

        // Elapsed time is recomputed from savedDate each frame for the countdown label.
        if (!available)
        {
            currentDate = System.DateTime.Now;
            difference = currentDate.Subtract(savedDate);
            UpdateTimer();
        }

        if (rotate)
        {
            // Moves 2% of the remaining distance toward 200 px above the screen top each frame. On
            // a 1000 px screen it starts at 200, steps to 220, and the sweep ends once it reaches
            // 800.
            lerpAngle = Mathf.Lerp(lerpAngle, SequinsController.I.cam.pixelHeight + 200, 0.02f);
            foreach (GameObject g in SequinsController.I.objs)
            {
                // Converts the sweep point at the horizontal screen centre into a world position
                // on the main rect; each sequin is aimed at its height, 0.2 nearer along z.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, lerpAngle), SequinsController.I.cam, out SequinsController.I.mainPos);
                Vector3 targetRotationPos = new Vector3(g.transform.position.x, SequinsController.I.mainPos.y, g.transform.position.z - .2f);
                Vector3 relativePos = targetRotationPos - g.transform.position;
                Quaternion rotation = Quaternion.LookRotation(relativePos, Vector3.up);
                // The rotation is rebuilt from the look rotation's z, with a random y offset of up
                // to 0.2 either way per sequin.
                rotation = new Quaternion(0, 1 + UnityEngine.Random.Range(-.2f, .2f), rotation.z, 0);
                g.transform.rotation = rotation;
            }
            SequinsController.I.CheckActive();
            if (lerpAngle >= SequinsController.I.cam.pixelHeight - SequinsController.I.cam.pixelHeight / 5)
            {
                rotate = false;
				// The dialog opens one second after the sweep stops; state is cleared so it opens
				// once.
				if (state == 1) 
				{
                    Invoke("ShowWinDialog", 1f);
				} 
				else if (state == 2) 
				{
                    Invoke("ShowCongratsDialog", 1f);
				}
				state = 0;
            }
        }
    }

    /// <summary>
    /// Builds a round for currentLevel and resets all per-level state; called from Start and from
    /// LevelOn.
    /// </summary>
    public void UpdateLevel()
    {
        foreach (UILabel n in answers)
        {
            n.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
        sController.ClearFingers();
        EnableAnswerButtons();
        lastRotate.Clear();

        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            levelLable.text = "Уровень " + (currentLevel + 1).ToString() + "/" + currentLvlType.lvl.Count;
        }
        else
        {
            levelLable.text = "Level " + (currentLevel + 1).ToString() + "/" + currentLvlType.lvl.Count;            
        }
        
        lastIndexes = new List<int>();

        // The right name goes to a random slot, and the other slots of 0 to 3 get distinct decoys
        // that are not the current level. The category needs at least four levels, or the do-while
        // below cannot find three decoys.
        int rndIndex = UnityEngine.Random.Range(0, answers.Length);
        answers[rndIndex].text = currentLvlType.lvl[currentLevel].name;

        for (int i = 0; i < 4; i++)
        {
            if (i != rndIndex)
            {
                int rnd;

                do
                {
                    rnd = UnityEngine.Random.Range(0, currentLvlType.lvl.Count);
                } while (rnd == currentLevel || Same(rnd));
                lastIndexes.Add(rnd);
                answers[i].text = currentLvlType.lvl[rnd].name;               
            }
        }

        Segmenting.I.SetTexture(currentLvlType.lvl[currentLevel], 0, side2Color);
        counterSequins = 0;
        counterTouches = 0;
        sController.enabled = true;
        sController.canRotate = true;
        sController.RotateAllDown();
        bgTween.ResetToBeginning();
        bgTween.enabled = true;
        dialogTween.ResetToBeginning();
        dialogTween.enabled = true;
        winDialog.SetActive(false);
        for (int i = 0; i < winStars.Length; i++)
        {
            winStars[i].SetActive(false);
        }
        // Stars is 0 here, so this only creates a 0 entry for a level without one;
        // UpdateAchievements treats 0 as not yet won.
        SaveStars();
    }

    /// <summary>
    /// Takes the chosen label text and its button. Nothing happens until a touch that turned at
    /// least one sequin has ended.
    /// </summary>
    public void CheckAnswer(string label, GameObject button)
    {
        if (label == currentLvlType.lvl[currentLevel].name && counterTouches > 0) 
		{
            // проверка на последний уровень категории
            if (currentLevel >= currentLvlType.lvl.Count - 1)
            {
                // The reward path runs only on the first completion of the category; replays of
                // the last level go through Win.
                if (categoryComplete == 0)
                {
                    FinnishCategory();
                }
                else
                {
                    Win();
                }
            }
            else
            {
                Win();
            }

            // Win and FinnishCategory already raised currentLevel, so this stores the
            // completed-level count: finishing index 4 stores 5. It only ever rises, so replaying
            // an earlier level keeps the best.
            if (PlayerPrefs.HasKey(PlayerPrefs.GetString("QuizMode")) && PlayerPrefs.GetInt(PlayerPrefs.GetString("QuizMode")) < currentLevel)
            {
                PlayerPrefs.SetInt(PlayerPrefs.GetString("QuizMode"), currentLevel);
            }
            else if (!PlayerPrefs.HasKey(PlayerPrefs.GetString("QuizMode")))
            {
                PlayerPrefs.SetInt(PlayerPrefs.GetString("QuizMode"), currentLevel);         
            }
            // Hiding the pressed button stops the same answer from being chosen twice.
            button.SetActive(false);
        } 
        else if(counterTouches > 0) 
		{
            // Example: at 3 attempts a wrong answer leaves 2 and a 0.4 fill; at 1 it leaves 0 and
            // locks the category through Lose.
            if (attempts > 1)
            {
                attempts--;
                PlayerPrefs.SetInt("Attempts" + PlayerPrefs.GetString("QuizMode"), attempts);
                attemptsLabel.text = attempts.ToString();
                attemptsObj.GetComponent<UI2DSprite>().fillAmount = 0.2f * attempts;
                PlayGlowTween();
            }
            else
            {               
                attempts--;
                adSprite.gameObject.SetActive(false);
                attemptsLabel.gameObject.SetActive(false);
                Lose();
                PlayerPrefs.SetInt("Attempts" + PlayerPrefs.GetString("QuizMode"), attempts);
            }
            button.SetActive(false);
        }
    }

    /// <summary>
    /// Scores a solved level: answer colliders go off so no other answer registers, stars come from
    /// the touch count, and the sweep starts with state 1 for the win dialog.
    /// </summary>
    void Win()
    {
        foreach (UILabel n in answers)
        {
            n.transform.parent.GetComponent<BoxCollider>().enabled = false;
        }
        state = 1;
        lerpAngle = SequinsController.I.cam.pixelHeight / 5;
        rotate = true;
        stars = 4 - counterTouches;
        for (int i = 0; i < stars; i++)
        {
            winStars[i].SetActive(true);
        }

        // Must run before SaveStars so it compares against the score stored before this win.
        UpdateAchievements();

        // On the category's last level the dialog offers Menu instead of Next.
        if (currentLevel == totalLvls - 1)
        {
            winNextButton.SetActive(false);
            winMenuButton.SetActive(true);
        }

        // The first call stores this level's score under the old currentLevel; after stars is
        // cleared and the level advanced, the second creates a 0 entry for the next level.
        SaveStars();
        stars = 0;
        sController.canRotate = false;
        currentLevel++;
        SaveStars();
    }

    /// <summary>
    /// Credits star achievements from the best result stored before this win, so a replay counts
    /// only an improvement. Note this.stars is the new score and savedStars is the stored one.
    /// </summary>
    void UpdateAchievements()
    {
        bool isOpened = false;
        int savedStars = -1;

        int openedLevels = PlayerPrefs.GetInt(allLevelsPref, 0);
        int achieve2Stars = PlayerPrefs.GetInt(stars2Pref, 0);
        int achieve3Stars = PlayerPrefs.GetInt(stars3Pref, 0);

        // The key joins the 1-based level number and the type as digits: level 3 of type 120 reads
        // "Stars3120". The type values (0 to 9, then 100 to 190) keep the keys of different pairs
        // apart while a category has fewer than 110 levels.
        if (PlayerPrefs.HasKey("Stars" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString()))
        {
            savedStars = PlayerPrefs.GetInt("Stars" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString());
            // A stored 0, written when a level is only shown, counts as not yet won.
            isOpened = savedStars > 0;
        }

        if (AchieveManager.Instance != null)
        {
            // A first win counts a completion plus each star tier reached; a repeat win counts
            // only tiers newly crossed, so stored 1 and now 3 adds both the 2-star and the 3-star
            // credit.
            if (!isOpened)
            {
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.QuizAllLevelsComplete, 1);
                if (this.stars == 2)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz2StarComplete, 1);
                }
                else if (this.stars == 3)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz2StarComplete, 1);
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz3StarComplete, 1);
                }
            }
            else
            {
                if (savedStars == 1)
                {
                    if (this.stars == 2)
                    {
                        AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz2StarComplete, 1);
                    }
                    else if (this.stars == 3)
                    {
                        AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz2StarComplete, 1);
                        AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz3StarComplete, 1);
                    }
                }
                else if (savedStars == 2 && this.stars == 3)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.Quiz3StarComplete, 1);
                }
            }
        }
    }

    void ShowWinDialog()
    {
        winDialog.SetActive(true);
    }

    void ShowCongratsDialog()
    {       
        congratsDialog.SetActive(true);
    }

    /// <summary>
    /// First completion of the category's last level: like Win but with the congratulations dialog,
    /// and it saves the CategoryComplete flag and pays categoryRewardAmount.
    /// </summary>
    void FinnishCategory()
    {
        state = 2;
        lerpAngle = SequinsController.I.cam.pixelHeight / 5;
        rotate = true;
        stars = 4 - counterTouches;
        for (int i = 0; i < stars; i++)
        {
            congratsStars[i].SetActive(true);
        }
        SaveStars();
        sController.canRotate = false;
        currentLevel++;
        categoryComplete = 1;
        PlayerPrefs.SetInt("CategoryComplete" + PlayerPrefs.GetString("QuizMode"), categoryComplete);
        if (categoryRewardContainer)
        {        
            categoryRewardContainer.SetActive(true);
        }

        if (RewardedVideoController.Instance != null)
        {
            RewardedVideoController.Instance.AddCurrency(categoryRewardAmount, -1);
        }
    }

    /// <summary>
    /// Locks the category after the last attempt: the time stamp starts the countdown, and
    /// Available 0 makes Start check that stamp on the next load.
    /// </summary>
    void Lose()
    {
        sController.canRotate = false;
        losebg.SetActive(true);
        available = false;
        UpdateLastTime();
        CloseLevel();
        PlayerPrefs.SetInt("NumAd" + PlayerPrefs.GetString("QuizMode"), numAd);
        PlayerPrefs.SetInt("Available" + PlayerPrefs.GetString("QuizMode"), 0);
        attemptsObj.GetComponent<UI2DSprite>().fillAmount = 0f;
    }

    /// <summary>
    /// Stored as DateTime.ToBinary text, which CheckLastTimeOnStart here and in QuizCategoryItem
    /// reads back with FromBinary. Setting savedDate lets Update count down right away.
    /// </summary>
    public void UpdateLastTime()
    {
        currentDate = System.DateTime.Now;
        PlayerPrefs.SetString(PlayerPrefs.GetString("QuizMode") + "Time", currentDate.ToBinary().ToString());
        savedDate = currentDate;
    }

    void UpdateTimer()
    {
        if (!available)
        {
            // Example: delay 3600 with 600 s elapsed shows 3000 s; at 0 or below the category
            // reopens and the video count is refilled to 2.
            float savedTime = delay - (float)difference.TotalSeconds;
            if (savedTime > 0)
            {
                if (Application.systemLanguage == SystemLanguage.Russian)
                {
                    attemptsTime.text = "Бесплатно через: " + RewardedVideoController.SecondsToTime(savedTime);
                }
                else
                {
                    attemptsTime.text = "Free in: " + RewardedVideoController.SecondsToTime(savedTime);        
                }
            }
            else
            {
                LevelOn();
                numAd = 2;
                PlayerPrefs.SetInt("NumAd" + PlayerPrefs.GetString("QuizMode"), numAd);
            }
        }
    }

    /// <summary>
    /// Unlocks after the wait or a video: restores the answer buttons and five attempts, saves the
    /// attempts, and rebuilds the current level with new decoys through UpdateLevel.
    /// </summary>
    void LevelOn()
    {
        foreach (UILabel n in answers)
        {
            n.transform.parent.gameObject.SetActive(true);
        }
        losebg.SetActive(false);
        attemptsLabel.gameObject.SetActive(true);
        available = true;
        attemptsTime.gameObject.SetActive(false);
        adSprite.gameObject.SetActive(false);
        attempts = 5;
        PlayerPrefs.SetInt("Attempts" + PlayerPrefs.GetString("QuizMode"), attempts);
        attemptsLabel.text = attempts.ToString();
        attemptsObj.GetComponent<UI2DSprite>().fillAmount = 0.2f * attempts;
        UpdateLevel();
    }

    /// <summary>
    /// Without a saved time stamp nothing changes and the category stays available.
    /// </summary>
    void CheckLastTimeOnStart()
    {
        currentDate = System.DateTime.Now;
        if (PlayerPrefs.HasKey(PlayerPrefs.GetString("QuizMode") + "Time"))
        {
            var lastTime = Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefs.GetString("QuizMode") + "Time"));
            savedDate = System.DateTime.FromBinary(lastTime);
            // Если текущие время не в секунду перед ранее сохранённым (запускал в AM/PM разное выходило, по этому вот это)
            if (savedDate != currentDate)
            {
                // выясняем разницу между текущим из самим собой в прошлый раз запуска приложения, сохраняем её
                difference = currentDate.Subtract(savedDate);
                // Если время прошло
                if (difference.TotalSeconds >= delay)
                {
                    // Enough time has passed: unlock and save it; the video count is refilled only
                    // if it ran out.
                    LevelOn();
                    PlayerPrefs.SetInt("Available" + PlayerPrefs.GetString("QuizMode"), 1);
                    if (PlayerPrefs.HasKey("NumAd" + PlayerPrefs.GetString("QuizMode")) && PlayerPrefs.GetInt("NumAd" + PlayerPrefs.GetString("QuizMode")) == 0)
                    {
                        PlayerPrefs.SetInt("NumAd" + PlayerPrefs.GetString("QuizMode"), 2);
                    }
                }
                else
                {
                    // Still waiting: Start then calls CloseLevel, and Update counts down from
                    // savedDate.
                    available = false;
                }
            }
        }
    }

    /// <summary>
    /// Offers the video dialog only while locked and with videos left.
    /// </summary>
    public void GiveAttempsForAd()
    {
        if (!available && numAd > 0)
        {
            attemptsDialogAd.SetActive(true);
        }
    }

    public void GiveYes()
    {
        // Removed first and again in GiveAttemps, so a video that was not shown leaves no second
        // handler and the handler fires once per watched video.
        AdMob.OnRewardedVideoShown -= GiveAttemps;
        AdMob.OnRewardedVideoShown += GiveAttemps;
        RewardedVideoController.Instance.ShowVideoBanner();
    }

    public void GiveNo()
    {
        attemptsDialogAd.SetActive(false);
    }

    /// <summary>
    /// Handler for a watched video: unlocks, removes its own subscription, spends one video and
    /// saves the category as available.
    /// </summary>
    void GiveAttemps()
    {
        LevelOn();
        AdMob.OnRewardedVideoShown -= GiveAttemps;
        attemptsDialogAd.SetActive(false);
        numAd--;
        PlayerPrefs.SetInt("NumAd" + PlayerPrefs.GetString("QuizMode"), numAd);
        PlayerPrefs.SetInt("Available" + PlayerPrefs.GetString("QuizMode"), 1);
        attemptsObj.GetComponent<UI2DSprite>().fillAmount = 1f;
    }

    void OnDestroy()
    {
        // Removes the handler so a video shown after this component is gone does not call
        // GiveAttemps.
        AdMob.OnRewardedVideoShown -= GiveAttemps;
    }

    /// <summary>
    /// Shows the locked state: with videos left, the countdown and the video button; with none, the
    /// countdown and the attempts label.
    /// </summary>
    void CloseLevel()
    {
        losebg.SetActive(true);
        attemptsLabel.gameObject.SetActive(false);
        if (numAd > 0)
        {
            attemptsTime.gameObject.SetActive(true);
            adSprite.gameObject.SetActive(true);
        }
        else
        {
            attemptsLabel.text = attempts.ToString();
            attemptsLabel.gameObject.SetActive(true);
            attemptsTime.gameObject.SetActive(true);
        }
        sController.canRotate = false;
    }

    void PlayGlowTween()
    {
        glowTween.ResetToBeginning();
        glowTween.enabled = true;
        loseGlow.SetActive(true);
    }

    void EnableAnswerButtons()
    {
        foreach(UILabel l in answers)
        {
            l.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Keeps the best score per level: writes only when no entry exists or stars beats it, and then
    /// resets the matching State entry to 0.
    /// </summary>
    public void SaveStars()
    {
        if (!PlayerPrefs.HasKey("Stars" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString()) || PlayerPrefs.GetInt("Stars" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString()) < stars)
        {
            PlayerPrefs.SetInt("Stars" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString(), stars);
            PlayerPrefs.SetInt("State" + Convert.ToInt32(string.Empty + (currentLevel + 1) + currentType).ToString(), 0);
        }
    }

    private bool Same(int index) 
	{
        foreach(int i in lastIndexes)
        {
            if (i == index)
                return true;
        }
        return false;
	}

    bool ExistInList(GameObject obj, List<GameObject> list)
    {
        foreach (GameObject o in list)
        {
            if (o == obj)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets ModeToggle 1 and MenuState 7 for the Main scene and saves before leaving; stars is
    /// usually 0 here, so only a missing entry is created.
    /// </summary>
    public void SaveModeAndGoToMain()
    {
        PlayerPrefs.SetInt("ModeToggle", 1);
        PlayerPrefs.SetInt("MenuState", 7);
        SaveStars();
        SceneController.Instance.ShowLoadingScreen();
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Same as SaveModeAndGoToMain but leaves ModeToggle unchanged.
    /// </summary>
    public void SaveModeAndGoToMainCategories()
    {
        PlayerPrefs.SetInt("MenuState", 7);
        SaveStars();
        SceneController.Instance.ShowLoadingScreen();
        SceneManager.LoadScene("Main");
    }
}

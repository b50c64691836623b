/*
 * Runs the symmetry puzzle. It loads level prefabs from Resources into lvlContainer and sorts the
 * SequinsController sequins into those near the level's points (which should be flipped) and the
 * rest. It then polls CheckWin every second, comparing sequin rotations against percentage
 * thresholds. Start and NextLevel load levels, and each schedules UpdateSequins one second later
 * and CheckWin two seconds later, so both lists are filled before the first check. PlayerPrefs
 * hold the training flag, the level count and unlock state. Hints cost from a counter, either free
 * or through a rewarded video.
 */
using UnityEngine;
using System.Collections.Generic;

public class Symmetry : MonoBehaviour {

    public static Symmetry I;
    public List<GameObject> lvl;
    /// <summary>
    /// Pool of level indexes not yet played this session; an index is removed as it is drawn, so
    /// levels do not repeat.
    /// </summary>
    public List<int> lvlIndexes = new List<int>();
    public int maxLvlCount = 100;
    [Space(10)]
    public int currentLevel;
    public int levelNumber;
    public int levelCounter = 1;
    public bool HintWasUsed = false;
    public int HintNumber = 5;
    [Space(10)]
    public List<Transform> points;
    [Space(10)]
    public List<GameObject> sequinsRotate = new List<GameObject>();
    [Space(10)]
    public List<GameObject> sequinsNoRotate = new List<GameObject>();
    /// <summary>
    /// Only filled and cleared by NextLevel and read by AlreadyWas.
    /// </summary>
    public List<int> lastLevels = new List<int>();
    [Space(10)]
    [Header("UI")]
    public GameObject winDialog;
    public GameObject congratsDialog;
    public TweenAlpha bgTween;
    public TweenScale dialogTween;
    public UILabel levelLable;
    public GameObject hintDialog;
    public UILabel hintLabel;
    public GameObject trainingLevel;

    [Space(20)]
    [Header("Debug")]
    public GameObject sphere;
    public GameObject pivot;
    public float z;
    private int num;
    /// <summary>
    /// CheckWin declares a win only while this is true; NextLevel sets it, and a win clears it so
    /// each level is won once.
    /// </summary>
    public bool play = false;
    public int fallibility;
    public UILabel debugLable;
    public UILabel debugLable1;

    [Space(20)]
    public UI2DSprite sprite;
    public UIWidget widget;
    public Color side1Color;
    public Color side2Color;

    [Header("Cameras")]
    public Camera mainCam;
    public GameObject UICam;

    public GameObject lvlContainer;
    private string locationsPath = "SymmetryPrefabs/";
    /// <summary>
    /// Combined with a level index by LoadLevelByIndex to form the Resources path of a level
    /// prefab.
    /// </summary>
    private string itemPrefix = "Lvl (2х2) #";
    private GameObject levelPrefab;
    private GameObject currentLevelObject;
    private SequinsController sController;

    void Awake()
    {
        I = this;
    }

	// Use this for initialization
	void Start () {
        sController = SequinsController.I;

        // Fills the pool with 0 to maxLvlCount - 1; index 0 is the training level and is never
        // drawn, because every draw starts at position 1 and position 0 is never removed.
        for (int i = 0; i < maxLvlCount; i++)
        {
            lvlIndexes.Add(i);
        }

        Segmenting.I.SetTexture(null, 1, side1Color);
        Segmenting.I.SetTexture(null, 0, side2Color);

        // GetInt returns 0 when the key is missing, which is also the last level counter value the
        // label and win logic compare against.
        levelNumber = PlayerPrefs.GetInt("LevelNumber");

        if (PlayerPrefs.HasKey("Training"))
        {
            // Random.Range with ints excludes the maximum, so the position is between 1 and Count
            // - 1.
            int randomlvlIndex = Random.Range(1, lvlIndexes.Count);
            currentLevel = lvlIndexes[randomlvlIndex];
            lvlIndexes.RemoveAt(randomlvlIndex);
        }
        else
        {
            // The first run loads the training level 0 and level 1 together, and hints are blocked
            // by marking one as already used.
            HintWasUsed = true;
            currentLevel = 1;
            lvlIndexes.Remove(currentLevel);
            trainingLevel = LoadLevelByIndex(0);
        }

            // This load happens last, so currentLevelObject refers to the playable level and not
            // to the training level.
            LoadLevelByIndex(currentLevel);

        levelLable.text = "level " + levelCounter + "/" + levelNumber;
        
        // CheckWin at 2 seconds comes after UpdateSequins at 1 second, and from then on it
        // re-invokes itself every second.
        Invoke("UpdateSequins", 1f);
        sController.RotateAllDown();
        Invoke("CheckWin", 2f);

        Segmenting.I.pattern = Segmenting.Pattern.mini;
        Segmenting.I.Change();
    }

    GameObject LoadLevelByIndex(int lvlIndex)
    {
        levelPrefab = Resources.Load(locationsPath + itemPrefix + lvlIndex, typeof(GameObject)) as GameObject;
        // NGUITools.AddChild instantiates the prefab under lvlContainer; currentLevelObject is
        // updated, and the previous level is not destroyed here.
        currentLevelObject = NGUITools.AddChild(lvlContainer, levelPrefab);

        return currentLevelObject;
    }

    public void UpdateSequins()
    {
        points = currentLevelObject.GetComponent<SymmetryLevel>().points;

        // Every sequin first goes to the no-rotate list, and the loop below moves the ones near a
        // point across; CheckExist keeps both lists free of duplicates.
        for (int i = 0; i < sController.objs.Count; i++)
        {
            if (!CheckExist(sController.objs[i], sequinsNoRotate))
            {
                sequinsNoRotate.Add(sController.objs[i]);
            }
        }

            for (int i = 0; i < points.Count; i++)
        {
            // Points live in UI camera space, so each one is turned into screen coordinates and
            // back out through the main camera, with z forced to the sequin plane.
            var pos = mainCam.ScreenToWorldPoint(UICam.GetComponent<Camera>().WorldToScreenPoint(points[i].position));
            pos.z = z;
            for (int j = 0; j < sController.objs.Count; j++)
            {
                // A sequin within 0.3 world units counts as covered; for example, a point mapped
                // to (1, 2) and a sequin at (1.2, 2) are 0.2 apart, so that sequin must be
                // flipped.
                if(Vector3.Distance(sController.objs[j].transform.position, pos) < 0.3f && !CheckExist(sController.objs[j], sequinsRotate))
                {
                    sequinsRotate.Add(sController.objs[j]);
                    sequinsNoRotate.Remove(sController.objs[j]);
                }
            }
        }
        winDialog.SetActive(false);
    }

    void UpdateSpherePosition()
    {
        Debug.Log("num: " + num);
        // Moves the debug sphere to the next point once a second, wrapping num back to 0 after the
        // level's last child index.
        var pos = mainCam.ScreenToWorldPoint(UICam.GetComponent<Camera>().WorldToScreenPoint(points[num].transform.position));
        pos.z = z;
        sphere.transform.position = pos;

        if (num < currentLevelObject.transform.childCount - 1)
        {
            num++;
        }
        else
        {
            num = 0;
        }
        Invoke("UpdateSpherePosition", 1);
    }

    bool CheckSymmetry()
    {
        int rotateCorrect = 0;
        int totalRotate = sequinsRotate.Count;
        int totalNoRotate = sequinsNoRotate.Count;
        foreach (var item in sequinsRotate)
        {
            // rotation.z is the quaternion's z component, not an angle in degrees; above 0.1
            // counts as flipped.
            if (item.transform.rotation.z > 0.1f)
            {
                rotateCorrect++;
            }
        }
        int noRotateCorrect = 0;
        foreach (var item in sequinsNoRotate)
        {
            if (item.transform.rotation.z > 0.1f)
            {
                noRotateCorrect++;
            }
        }
        // Needs at least 90 percent of the marked sequins flipped and at most 30 percent of the
        // others; for example, 20 and 50 sequins give thresholds of 18 and 15. With both lists
        // empty, 0 >= 0 and 0 <= 0, so the check passes.
        if ( rotateCorrect >= Mathf.FloorToInt(totalRotate / 100f * 90f) && noRotateCorrect <= Mathf.FloorToInt(totalNoRotate / 100f * 30f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Compares by reference, the same test List.Contains would make.
    /// </summary>
    bool CheckExist(GameObject obj, List<GameObject> list)
    {
        foreach (var item in list)
        {
            if(item == obj)
            {
                return true;
            }
        }

        return false;
    }

    void CheckWin()
    {
        if (CheckSymmetry() && play)
        {
            play = false;
            // Reaching the stored level count shows the congrats dialog instead of the next-level
            // dialog.
            if (levelCounter == levelNumber)
            {
                congratsDialog.SetActive(true);
            }
            else
            {
                // The first win sets the Training flag and hides the training level, so later runs
                // draw a random first level.
                if (!PlayerPrefs.HasKey("Training"))
                {
                    PlayerPrefs.SetInt("Training", 1);
                    trainingLevel.SetActive(false);
                }
                winDialog.SetActive(true);
            }
            // Input is stopped until NextLevel enables the controller again.
            SequinsController.I.enabled = false;
        }
       // Rescheduled on every call, whether or not the level was won, so polling never stops on
       // its own.
       Invoke("CheckWin", 1);
    }

    public void NextLevel()
    {
        if(levelCounter == levelNumber)
        {
            // On the last level, NextLevel loads nothing; it unlocks the item whose index is
            // stored under "CurrentLockItem" and sets the menu state.
            PlayerPrefs.SetInt("lockitem_" + PlayerPrefs.GetInt("CurrentLockItem"), 1);
            PlayerPrefs.SetInt("MenuState", (int)Game.MenuState.Symmetry);
        }
        else
        {
            // The list grows until it holds levelNumber - 1 entries and is then emptied.
            if (lastLevels.Count < levelNumber - 1)
            {
                lastLevels.Add(currentLevel);
            }
            else
            {
                lastLevels.Clear();
            }

            // Draws from the remaining pool and removes the drawn index, just as Start does.
            int randomlvlIndex = Random.Range(1, lvlIndexes.Count);
                currentLevel = lvlIndexes[randomlvlIndex];
                lvlIndexes.RemoveAt(randomlvlIndex);
            Destroy(currentLevelObject);
            LoadLevelByIndex(currentLevel);
            
            HintWasUsed = false;

            levelCounter++;

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                levelLable.text = "Уровень " + levelCounter + "/" + levelNumber;
            }
            else
            {
                levelLable.text = "Level " + levelCounter + "/" + levelNumber;
            }

            bgTween.ResetToBeginning();
            bgTween.enabled = true;
            dialogTween.ResetToBeginning();
            dialogTween.enabled = true;

            winDialog.SetActive(false);

            sequinsRotate.Clear();
            sequinsNoRotate.Clear();

            // Cancelling first keeps a single CheckWin chain, because each chain re-invokes
            // itself.
            CancelInvoke("CheckWin");
            Invoke("UpdateSequins", 1f);
            Invoke("CheckWin", 2f);

            SequinsController.I.RotateAllDown();
            SequinsController.I.enabled = true;

            play = true;
        }
        // Runs on both branches, so any touches held are dropped when the dialog button is
        // pressed.
        SequinsController.I.ClearFingers();
    }

    /// <summary>
    /// Reports whether a level index is in lastLevels.
    /// </summary>
    bool AlreadyWas(int level)
    {
        foreach (var item in lastLevels)
        {
            if(item == level)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowHint()
    {
        if(HintNumber > 0)
        {
            // Hints are free while the counter is 3 or more; with the default of 5, the hints at
            // 5, 4 and 3 are free, leaving 2, which need the rewarded video. HintWasUsed allows
            // one hint per level.
            if (HintNumber >= 3 && !HintWasUsed)
            {
                HintWasUsed = true;
                HintNumber--;
                hintLabel.text = HintNumber.ToString();

                // Starts at child 1, leaving child 0 untouched, and makes each other child's
                // sprite fully opaque to reveal the answer.
                for (int i = 1; i < currentLevelObject.transform.childCount; i++)
                {
                    UI2DSprite sprite = currentLevelObject.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>();
                    Color someColor = sprite.color;
                    someColor.a = 1;
                    sprite.color = someColor;
                }
            }
            else
            {
                if (!HintWasUsed)
                {
                    hintDialog.SetActive(true);
                }
            }
        }
    }

    public void ShowHintWithAd()
    {
        // Only the last two hints, counts 1 and 2, go through a video, and only if no hint was
        // used on this level.
        if (HintNumber > 0 && HintNumber < 3 && !HintWasUsed)
        {
            // The handler removes itself in GiveHints, and a video not watched left it on, so it is
            // taken off first: each rewarded video grants one hint.
            AdMob.OnRewardedVideoShown -= GiveHints;
            AdMob.OnRewardedVideoShown += GiveHints;
            RewardedVideoController.Instance.ShowVideoBanner();
        }
    }

    /// <summary>
    /// Reveals the answer in the same way as a free hint, then spends one hint.
    /// </summary>
    void GiveHints()
    {
        for (int i = 1; i < currentLevelObject.transform.childCount; i++)
        {
            UI2DSprite sprite = currentLevelObject.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>();
            Color someColor = sprite.color;
            someColor.a = 1;
            sprite.color = someColor;
        }

        hintDialog.SetActive(false);
        HintNumber--;
        hintLabel.text = HintNumber.ToString();
        HintWasUsed = true;
        AdMob.OnRewardedVideoShown -= GiveHints;
    }

    public void CloseHintDialog()
    {
        hintDialog.SetActive(false);
    }

    void OnDestroy()
    {
        // A handler left on by a video not watched goes with the scene.
        AdMob.OnRewardedVideoShown -= GiveHints;
    }
}

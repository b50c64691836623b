/*
 * Loads the model picked by the saved category and index, places it under a parent, and hands its
 * Level to the button generator during Awake. While the save controller flags the model as
 * finished, Update spins it unless stopped and blocks ad hints. GameOver clears every part's
 * material, toggles the UI, then replays the painting part by part on a short timer. Ready records
 * achievements, saves progress and recenters the orbit camera.
 */
using UnityEngine;
using PolyPaint;
using System.Collections;
using System.Collections.Generic;


public class PolyGameScript : MonoBehaviour
{


    public static PolyGameScript Instance;
    [Header("Numbers Settings")]
    public GameObject numberPrefab;
    public Color numbersColor = Color.white;
    public Vector2 numberSizeBorders = new Vector2(0.01f, 0.04f);
    [Header("Sounds Settings")]
    public AudioClip startSound;
    public AudioClip sucsessItemSound;
    public AudioClip gameOverSound;
    public AudioClip gameMusic;
    public Material hintMaterial;
    public GameObject stopButton;
    public UITable table;
    [Header("Other Settings")]
    public float rotateSpeed = 10;
    [HideInInspector]
    public bool isStoped;
    [HideInInspector]
    public bool isDragObject = true;
    public GameObject[] switchObjects;
    public GameObject currentLevel, parent, prefabCurrentLevel;
    private string locationsPath = "PolyByNumbers/Category";
    private string itemPrefix = "_Item";
    public float maxTimeToSucsess;

    public int category, indexModel;
    public UILabel debugLabel;
    private int counter = 0;

    /// <summary>
    /// Filled by GenerateAchievementsTypesList with category numbers 1 to 7; other categories get
    /// no entry.
    /// </summary>
    public Dictionary<int, AchieveManager.TypeAchive> achievementsTypes = new Dictionary<int, AchieveManager.TypeAchive>();


    void Awake()
    {
        Instance = this;
        Init();
    }


    void Start()
    {
        SoundPlayer.Instance.PlayLoopSound(gameMusic, 0);
    }





    void Update()
    {
        // The flag is an int; 1 means finished and 0 means still painting.
        if (SaveController.Instance.isFinished == 1)
        {

            if (!isStoped)
            {
                // Scaled by deltaTime, so rotateSpeed is degrees per second, 10 by default.
                currentLevel.transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
            }
            PolyByNumbersHints.Instance.canShowHintForAd = false;
        }
    }

    public void Init()
    {
        indexModel = PlayerPrefs.GetInt("PolyByNumbersIndex");
        category = PlayerPrefs.GetInt("PolyByNumbersCategory");
        // The path joins prefix, category, suffix and index, e.g. category 3 and index 5 give
        // "PolyByNumbers/Category3_Item5"; Resources.Load returns null when no such asset exists.
        prefabCurrentLevel = Resources.Load(locationsPath + category + itemPrefix + indexModel) as GameObject;

        currentLevel = (GameObject)Instantiate(prefabCurrentLevel, parent.transform.position, Quaternion.identity);
        currentLevel.transform.parent = parent.transform;
        // Keeps the model's own x and z tilt but sets its yaw to 180 degrees.
        currentLevel.transform.rotation = Quaternion.Euler(currentLevel.transform.eulerAngles.x, 180, currentLevel.transform.eulerAngles.z);

        UIButtonsGenerator.Instance.level = currentLevel.GetComponent<PolyPaint.Level>();
    }

    public void GameOver()
    {
        SoundPlayer.Instance.PlaySound(gameOverSound, 1.0f);

        // Loops over the saved part count, not the level's own part list.
        for (int i = 0; i < SaveController.Instance.itemParts.Count; i++)
        {
            Instance.currentLevel.GetComponent<PolyPaint.Level>().SetPartMaterial(i, false);
        }
        // Replay reads counter as its next part, so it must start at 0.
        counter = 0;

        SwitchOnOffObjects();

        StartCoroutine(Replay());
    }

    private IEnumerator Replay()
    {
        // Each step waits 0.05 s, so replaying 20 parts takes about one second.
        yield return new WaitForSeconds(0.05f);

        // Ends once counter reaches countComplete; with zero completed parts nothing is replayed.
        if (counter != SaveController.Instance.countComplete)
        {
            currentLevel.GetComponent<PolyPaint.Level>().SetPartMaterial(counter, true);
            counter++;
            // Each step starts a new coroutine instead of looping inside this one.
            StartCoroutine(Replay());
        }
    }








    /// <summary>
    /// Stopping also blocks dragging; StartMachine turns both back on.
    /// </summary>
    public void StopMachine()
    {
        isStoped = true;
        isDragObject = false;
    }

    public void StartMachine()
    {
        isStoped = false;
        isDragObject = true;
    }
    public void DragObjectOn()
    {
        isDragObject = true;
    }

    public void DragObjectOff()
    {
        isDragObject = false;
    }



    public void SwitchOnOffObjects()
    {
        // Values other than 0 and 1 leave the button and objects as they are.
        if (SaveController.Instance.isFinished == 1)
        {
            stopButton.SetActive(true);
            foreach (GameObject go in switchObjects)
            {
                go.SetActive(false);
            }
        }
        else if (SaveController.Instance.isFinished == 0)
        {
            stopButton.SetActive(false);
            foreach (GameObject go in switchObjects)
            {
                go.SetActive(true);
            }
        }
    }


    private void GenerateAchievementsTypesList()
    {
        achievementsTypes.Add(1, AchieveManager.TypeAchive.CategoryForms);
        achievementsTypes.Add(2, AchieveManager.TypeAchive.CategoryFruits);
        achievementsTypes.Add(3, AchieveManager.TypeAchive.CategoryAnimals);
        achievementsTypes.Add(4, AchieveManager.TypeAchive.CategoryTransport);
        achievementsTypes.Add(5, AchieveManager.TypeAchive.CategoryEquipment);
        achievementsTypes.Add(6, AchieveManager.TypeAchive.CategoryCars);
        achievementsTypes.Add(7, AchieveManager.TypeAchive.CategoryMasks);
    }

    public void Ready()
    {
        GenerateAchievementsTypesList();

        if (AchieveManager.Instance != null)
        {
            if (ColorsByNumbersHelper.Instance != null && ColorsByNumbersHelper.Instance.CheckPaintedLevelByIndex())
            {
                // Adds this extra achievement only when the helper exists and its check returns
                // true.
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.PaintInAllCategories, 1);
            }
            // Indexes the map by category, so a category outside 1 to 7 throws
            // KeyNotFoundException.
            AchieveManager.Instance.AddLevel(achievementsTypes[category], 1);
        }

        if (SaveController.Instance)
        {
            SaveController.Instance.Save();
        }

        if (MouseOrbitZoom.Instance)
        {
            // Points the orbit camera back at the world origin.
            MouseOrbitZoom.Instance.SetTargetLocation(Vector3.zero);
        }
    }
}

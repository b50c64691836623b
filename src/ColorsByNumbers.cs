using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalleTix;

/// <summary>
/// Главный класс раскраски по номерам.
/// </summary>
public class ColorsByNumbers : MonoBehaviour
{
    /// <summary>
    /// Ссылка на экземпляр данного класса.
    /// </summary>
    public static ColorsByNumbers Instance;

    /// <summary>
    /// Префаб для палитры.
    /// </summary>
    public GameObject pickerPrefab;

    /// <summary>
    /// Сетка для палитры.
    /// </summary>
    public GameObject[] pickerGridObjs;

    /// <summary>
    /// Множитель для прозрачности объекта.
    /// </summary>
    public Color multiplier;

    /// <summary>
    /// Цвет заливки для неправильных блесток.
    /// </summary>
    public Color wrong;

    /// <summary>
    /// Доступные материалы.
    /// </summary>
    public Material[] materials;

    /// <summary>
    /// Список всех объектов.
    /// </summary>
    public List<Sequin> currentSequins;

    /// <summary>
    /// Все успешно раскрашенные блестки.
    /// </summary>
    public bool[] successSequins;

    /// <summary>
    /// Ссылка на префаб цифры.
    /// </summary>
    public GameObject number;

    /// <summary>
    /// Смещение цифры по Y.
    /// </summary>
    public float offset;

    /// <summary>
    /// Ссылка на основную камеру.
    /// </summary>
    public Camera mainCam;

    /// <summary>
    /// Ссылка на вторую камеру.
    /// </summary>
    public Camera secCam;

    /// <summary>
    /// Ссылка на камеру для UI.
    /// </summary>
    public Camera UICam;

    /// <summary>
    /// Ссылка на объект кнопки "Старт".
    /// </summary>
    public GameObject playBtn;

    /// <summary>
    /// Ссылка на объект кнопки "Выбор".
    /// </summary>
    public GameObject selectBtn;

    /// <summary>
    /// Ссылка на объект валюты.
    /// </summary>
    public GameObject currency;

    /// <summary>
    /// Цвет незакрашенной блестки.
    /// </summary>
    public Color defaultColor;

    /// <summary>
    /// Цвет подсказки.
    /// </summary>
    public Color hintColor;

    /// <summary>
    /// Цветовые схемы для фонов.
    /// </summary>
    public Color[] bgColors;

    /// <summary>
    /// Объекты для открытого выбора.
    /// </summary>
    public GameObject[] selectObjs;

    /// <summary>
    /// Цвета для палитры.
    /// </summary>
    [HideInInspector]
    public List<Color> colors;

    /// <summary>
    /// Объекты для палитры.
    /// </summary>
    [HideInInspector]
    public List<GameObject> pickers;

    /// <summary>
    /// Индекс раскраски.
    /// </summary>
    private int index;

    /// <summary>
    /// Индекс категории раскраски.
    /// </summary>
    private int category;

    /// <summary>
    /// Текстура раскраски.
    /// </summary>
    public Texture2D currentTexture;

    /// <summary>
    /// Ссылка на локацию с текстурами.
    /// </summary>
    private string locationsPath = "ColorsByNumbers/Category";

    /// <summary>
    /// Префикс текстуры.
    /// </summary>
    private string itemPrefix = "_Item";

    /// <summary>
    /// Текущий цвет.
    /// </summary>
    [HideInInspector]
    public Color currentColor;

    /// <summary>
    /// Текущий номер.
    /// </summary>
    [HideInInspector]
    public int currentNumber;

    /// <summary>
    /// Side.
    /// </summary>
    public enum Side
    {
        first,
        second,
        both
    };

    /// <summary>
    /// Текущая сторона.
    /// </summary>
    public Side currentSide;

    /// <summary>
    /// Ссылка на основную трансформную структуру.
    /// </summary>
    private GameObject pattern;

    /// <summary>
    /// Временный вектор.
    /// </summary>
    Vector3 pos = new Vector3();

    /// <summary>
    /// Счетчик.
    /// </summary>
    private int counter;

    /// <summary>
    /// Счетчик успеха.
    /// </summary>
    private int counterSuccess;

    /// <summary>
    /// Окончательная проверка.
    /// </summary>
    private bool checkMode = true;

    /// <summary>
    /// Флаг запуска.
    /// </summary>
    private bool isPlaying;

    /// <summary>
    /// Ссылка для эффекта.
    /// </summary>
    public GameObject RM;

    /// <summary>
    /// Ссылка для эффекта.
    /// </summary>
    public GameObject TM;

    /// <summary>
    /// Список для подсчетов количества блесток для каждого цвета.
    /// </summary>
    public List<int> countNumbers;

    /// <summary>
    /// Для сообщения об успешности всех блесток с одинаковым цветом.
    /// </summary>
    private bool[] successColors;

    /// <summary>
    /// Пути и префиксы для сохраниня.
    /// </summary>
    private string saveFilePath, saveFilePrefix;

    /// <summary>
    /// Флаг автосохранения.
    /// </summary>
    private bool canSave = true;

    // Флаг отдаления камеры.
    private bool unzoomCam;

    // Assigned level, from dictionary, depending on currently open category.
    public Dictionary<int, AchieveManager.TypeAchive> achievementsTypes = new Dictionary<int, AchieveManager.TypeAchive>();

    // Autosave in seconds.
    public float autoSaveTime = 5f;

    /// <summary>
    /// Счетчик кадров для определения режимов.
    /// </summary>
    public int frameCount;

    /// <summary>
    /// Режим управления.
    /// </summary>
    private int dragMode;

    /// <summary>
    /// Режим зума камеры.
    /// </summary>
    private int mode;

    /// <summary>
    /// Векторы пальцев.
    /// </summary>
    Vector2 fingerPos, fingerPosUI;

    /// <summary>
    /// Дистанция между пальцами.
    /// </summary>
    private float distance;

    /// <summary>
    /// Дельта изменения дистанции.
    /// </summary>
    private float delta;

    /// <summary>
    /// Смещение.
    /// </summary>
    float rtcamOffsetX, rtcamOffsetY;

    /// <summary>
    /// Векторы пальцев.
    /// </summary>
    Vector2 firstFinger, firstFingerLast, secondFinger, secondFingerLast;

    /// <summary>
    /// Стартовые позиции.
    /// </summary>
    Vector3 startCamPos, startRM, startMT, startLM, startMB;

    /// <summary>
    /// Позиция пальца для драга .
    /// </summary>
    Vector2 fingerPosForDrag;

    /// <summary>
    /// Закраска.
    /// </summary>
    private bool paint;

    /// <summary>
    /// Наведение на элемент интерфейса.
    /// </summary>
    private bool isUI;

    /// <summary>
    /// Выход из всех функций.
    /// </summary>
    private bool cancel;

    /// <summary>
    /// Перетаскивание.
    /// </summary>
    private bool drag;

    /// <summary>
    /// Флаг окошка выбора.
    /// </summary>
    private bool show;

    /// <summary>
    /// Set in Awake so that any other object's Start can already reach this screen through
    /// Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The pattern is switched before Initialized, which reads the pattern's children and their uv
    /// to sample the picture.
    /// </summary>
    void Start()
    {
        // Assigned current uv.
        if (Segmenting.I)
        {
            Segmenting.I.ChangePattern();
        }

        // Must be set before Initialized, which loads the saved progress from this path.
        saveFilePath = Application.persistentDataPath + "/Saves/ColorsByNumbers";

        saveFilePrefix = "/Model_";

        // Input handlers are subscribed here, and ResetSequins removes them again.
        Initialized();

        // Start pos of camera.
        startCamPos = mainCam.transform.position;

        // Keep edge positions.
        startRM = mainCam.ScreenToWorldPoint(
            new Vector3(
                Screen.width,
                Screen.height / 2,
                mainCam.nearClipPlane
            )
        );

        startLM = mainCam.ScreenToWorldPoint(
            new Vector3(
                0,
                Screen.height / 2,
                mainCam.nearClipPlane
            )
        );

        startMT = mainCam.ScreenToWorldPoint(
            new Vector3(
                Screen.width / 2,
                Screen.height,
                mainCam.nearClipPlane
            )
        );

        startMB = mainCam.ScreenToWorldPoint(
            new Vector3(
                Screen.width / 2,
                0,
                mainCam.nearClipPlane
            )
        );
    }

    void Update()
    {
        // After win, unzoom.
        if (unzoomCam)
        {
            // Steps 0.1 units per frame toward 4.5, which is the zoom-out limit used by the pinch
            // code. For example, going from size 1 takes 35 frames.
            float targetSize = mainCam.orthographicSize;
            targetSize = Mathf.MoveTowards(targetSize, 4.5f, 0.1f);

            mainCam.orthographicSize = targetSize;
            secCam.orthographicSize = targetSize;

            if (targetSize >= 4.5f)
            {
                unzoomCam = false;
            }
        }
        // Finger moved?
        if ((SequinsController.I.fingers.Count > 0) && (checkMode))
        {
            // Frames are counted only while the gesture is still undecided (dragMode 0).
            if (dragMode == 0)
            {
                frameCount++;
            }

            // A press is classified after more than 5 frames or more than 5 pixels of travel. A
            // finger held still becomes paint mode 2, and a moving finger becomes pan mode 1.
            if ((frameCount > 5) || (Vector2.Distance(fingerPosForDrag, SequinsController.I.fingers[0].data.position) > 5))
            {
                if (Vector2.Distance(fingerPosForDrag, SequinsController.I.fingers[0].data.position) < 5)
                {
                    dragMode = 2;

                    // Leaving checkMode false stops reclassification until the next OnDown sets it
                    // again.
                    frameCount = 0;
                }
                else
                {
                    dragMode = 1;
                }

                // Prevent entry into a second iteration. 
                checkMode = false;
            }
        }

        // Move mode.
        if ((dragMode == 2) && (!isPlaying))
        {
            // Painting is allowed only for a single-finger gesture (mode 1, or 3 after panning),
            // never during a pinch.
            if ((mode == 1) || (mode == 3))
            {
                RaycastHit hit;

                if ((!isUI) && (RayFromScreen(mainCam, SequinsController.I.fingers[0].data.position, out hit)) && (hit.transform.tag == "Sequin") && (!hit.transform.GetComponent<Sequin>().isBackground))
                {
                    // Get component.
                    Sequin current = hit.transform.GetComponent<Sequin>();
                    
                    // Get color.
                    Color currentColorSequin = hit.transform.GetChild(1).GetComponent<MeshRenderer>().material.color;

                    // Check color.
                    if (currentColor == current.color)
                    {
                        // A sequin that already shows the filled colour is skipped, so the
                        // counters are never decremented twice for it.
                        if (currentColorSequin != currentColor * multiplier)
                        {
                            // counterSuccess also counts sequins restored from the save, so this
                            // fires only on a picture that had nothing filled.
                            if (counterSuccess == 0 && AchieveManager.Instance != null)
                            {
                                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.StartPaint, 1);
                            }

                            // Set new color.
                            hit.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = currentColor * multiplier;
                            current.currentColor = currentColor * multiplier;
                            current.number.SetActive(false);
                            
                            current.success = true;
                            counterSuccess++;
                            
                            // Save count.
                            successSequins[current.index] = true;

                            // Count update.
                            countNumbers[Convert.ToInt32(current.number.GetComponent<TextMesh>().text) - 1]--;
                            
                            // Save, unless StopSave was called.
                            if (canSave)
                            {
                                Serialization.SaveToBinnary(saveFilePath + saveFilePrefix + category + "_" + index, successSequins);
                                // Progress is stored as a whole percent. For example, 37 of 200
                                // sequins gives 37 / 2 = 18.
                                PlayerPrefs.SetInt("ColorsByNumbersProcent" + category + index, (int)(counterSuccess / (successSequins.Length * 0.01f)));
                            }
                        }
                    }
                }
            }
            // Check current progress.
            Check();
        }
    }

    // Position of camera in edges
    void LateUpdate()
    {
        // These are the half-width and half-height of the current view in world units. They shrink
        // as the camera zooms in.
        rtcamOffsetX = Vector3.Distance(mainCam.transform.position, mainCam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, mainCam.nearClipPlane)));
        rtcamOffsetY = Vector3.Distance(mainCam.transform.position, mainCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, mainCam.nearClipPlane)));

        Vector3 tempPos = mainCam.transform.position;
        // Keeps the visible edges inside the bounds recorded in Start, so panning can never show
        // past the starting frame.
        tempPos = new Vector3(Mathf.Clamp(tempPos.x, startLM.x + rtcamOffsetX, startRM.x - rtcamOffsetX),
                        Mathf.Clamp(tempPos.y, startMB.y + rtcamOffsetY, startMT.y - rtcamOffsetY),
                        tempPos.z);
        mainCam.transform.position = tempPos;
    }

    void OnDrag()
    {
        // Draw or drag mode.
        if ((!isPlaying) && (dragMode == 1))
        {
            if ((mode == 1) || (mode == 3))
            {
                if (!isUI)
                {
                    mode = 3;

                    firstFinger = SequinsController.I.fingers[0].data.position;

                    float dragDeltaX = firstFinger.x - firstFingerLast.x;
                    float dragDeltaY = firstFinger.y - firstFingerLast.y;

                    Vector3 tempPos = mainCam.transform.position;
                    // Pan speed scales with the view half-width, so the same swipe moves the
                    // camera less when zoomed in.
                    tempPos.x -= dragDeltaX * rtcamOffsetX * 0.0025f;
                    tempPos.y -= dragDeltaY * rtcamOffsetX * 0.0025f;
                    mainCam.transform.position = tempPos;

                    firstFingerLast = firstFinger;
                }
            }

            if (mode == 2)
            {
                UpdateFingers();

                // delta is positive when the fingers spread apart. That lowers orthographicSize,
                // which zooms in. A 100 pixel spread changes the size by 0.5.
                delta = Vector2.Distance(firstFinger, secondFinger) - distance;
                distance = Vector2.Distance(firstFinger, secondFinger);

                mainCam.orthographicSize -= delta * 0.005f;
                if (mainCam.orthographicSize < 1)
                {
                    mainCam.orthographicSize = 1;
                }

                if (mainCam.orthographicSize > 4.5)
                {
                    mainCam.orthographicSize = 4.5f;
                }

                // The second camera gets the same change and limits so both views stay at one
                // size.
                secCam.orthographicSize -= delta * 0.005f;
                if (secCam.orthographicSize < 1)
                {
                    secCam.orthographicSize = 1;
                }
                if (secCam.orthographicSize > 4.5)
                {
                    secCam.orthographicSize = 4.5f;
                }

                float dragDeltaXf = firstFinger.x - firstFingerLast.x;
                float dragDeltaYf = firstFinger.y - firstFingerLast.y;
                float dragDeltaXs = secondFinger.x - secondFingerLast.x;
                float dragDeltaYs = secondFinger.y - secondFingerLast.y;

                Vector3 tempPos = mainCam.transform.position;
                // Both fingers' movements are summed, so a two-finger slide pans while pinching.
                // The factor is smaller than the one-finger pan to make up for the doubled delta.
                tempPos.x -= (dragDeltaXf + dragDeltaXs) * rtcamOffsetX * 0.001f;
                tempPos.y -= (dragDeltaYf + dragDeltaYs) * rtcamOffsetX * 0.001f;
                mainCam.transform.position = tempPos;

                firstFingerLast = firstFinger;
                secondFingerLast = secondFinger;
            }
        }
    }

    void UpdateFingers()
    {
        firstFinger = SequinsController.I.fingers[0].data.position;
        secondFinger = SequinsController.I.fingers[1].data.position;
    }

    /// <summary>
    /// A quick tap (dragMode still 0) paints here. A long press paints in Update instead.
    /// </summary>
    void OnUp()
    {
        drag = false;

        // Check mode.
        if ((dragMode == 0) && (!isPlaying))
        {
            if ((mode == 1) || (mode == 3))
            {
                RaycastHit hit;

                if ((!isUI) && (RayFromScreen(mainCam, SequinsController.I.fingers[0].data.position, out hit)) && (hit.transform.tag == "Sequin") && (!hit.transform.GetComponent<Sequin>().isBackground))
                {
                    // Get component.
                    Sequin current = hit.transform.GetComponent<Sequin>();
                    
                    // Get color.
                    Color currentColorSequin = hit.transform.GetChild(1).GetComponent<MeshRenderer>().material.color;

                    // Check color.
                    if (currentColor == current.color)
                    {
                        if (currentColorSequin != currentColor * multiplier)
                        {
                            // Set new color.
                            hit.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = currentColor * multiplier;
                            current.currentColor = currentColor * multiplier;
                            current.number.SetActive(false);
                            current.success = true;
                            counterSuccess++;
                            
                            // Save count.
                            successSequins[current.index] = true;
                            
                            // Update count.
                            countNumbers[Convert.ToInt32(current.number.GetComponent<TextMesh>().text) - 1]--;
                            
                            // Save, unless StopSave was called.
                            if (canSave)
                            {
                                Serialization.SaveToBinnary(saveFilePath + saveFilePrefix + category + "_" + index, successSequins);
                                PlayerPrefs.SetInt("ColorsByNumbersProcent" + category + index, (int)(counterSuccess / (successSequins.Length * 0.01f)));
                            }
                        }
                    }
                    else
                    {
                        // A wrong tap marks the sequin with the wrong colour and shows its number
                        // again, but never on a sequin already painted correctly.
                        if (currentColorSequin != currentColor * multiplier)
                        {
                            if (!current.success)
                            {
                                // Set wrong color.
                                hit.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = wrong;
                                current.currentColor = wrong;
                                current.number.SetActive(true);
                            }
                        }
                    }
                }
            }
            // Check current progress.
            Check();
        }
        // Reset so the next press is classified from scratch.
        dragMode = 0;
    }

    /// <summary>
    /// Runs on every press. It restarts the tap-or-drag decision and decides whether the touch is
    /// on the interface.
    /// </summary>
    void OnDown()
    {
        checkMode = true;
        frameCount = 0;
        cancel = true;
        drag = true;

        if (!isPlaying)
        {
            // For compare in OnUp.
            fingerPosForDrag = SequinsController.I.fingers[0].data.position;

            RaycastHit hit;

            // Check hit. If UI - cancel.
            if (!RayFromScreen(UICam, SequinsController.I.fingers[0].data.position, out hit))
            {
                // The finger count at press time picks the mode: one finger gives 1 (tap or pan),
                // two fingers give 2 (pinch).
                if (SequinsController.I.fingers.Count == 1)
                {
                    mode = 1;
                    fingerPos = SequinsController.I.fingers[0].data.position;
                    firstFingerLast = fingerPos;
                }

                if (SequinsController.I.fingers.Count == 2)
                {
                    mode = 2;
                    UpdateFingers();
                    // The starting spread is stored so the first pinch delta is measured from it
                    // rather than from an old value.
                    distance = Vector2.Distance(firstFinger, secondFinger);
                    firstFingerLast = firstFinger;
                    secondFingerLast = secondFinger;
                }
                isUI = false;
            }
            else
            {
                isUI = true;
            }

        }
    }

    /// <summary>
    /// Try to get object.
    /// </summary>
    /// <param name="cam">Camera.</param>
    /// <param name="screenPosition">Screen position.</param>
    /// <param name="hit">Ray hit.</param>
    /// <returns>true - found.</returns>
    bool RayFromScreen(Camera cam, Vector3 screenPosition, out RaycastHit hit)
    {
        Ray ray = cam.ScreenPointToRay(screenPosition);

        if (Physics.Raycast(ray, out hit))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fast check for UI.
    /// </summary>
    /// <param name="cam">Camera.</param>
    /// <param name="screenPosition">Screen position to check.</param>
    /// <returns>true - found.</returns>
    private bool RayFromScreen(Camera cam, Vector3 screenPosition)
    {
        Ray ray = cam.ScreenPointToRay(screenPosition);

        if (Physics.Raycast(ray))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Check if all sequins with current number are success.
    /// </summary>
    private void Check()
    {
        // Check colors (counters).
        for (int i = 0, max = countNumbers.Count; i < max; i++)
        {
            if (countNumbers[i] == 0)
            {
                successColors[i] = true;

                // Success color.
                Transform tempPicker = pickerGridObjs[0].transform.GetChild(i);

                tempPicker.GetComponent<UI2DSprite>().color = wrong;
                tempPicker.GetComponent<BoxCollider>().enabled = false;
                tempPicker.GetChild(0).gameObject.SetActive(false);
                tempPicker.GetChild(2).gameObject.SetActive(true);
            }
        }

        // Check picture.
        if (counterSuccess == currentSequins.Count)
        {
            Ready();
        }
    }

    /// <summary>
    /// Ready looks up the current category here, so only categories 1 to 3 have an achievement
    /// entry.
    /// </summary>
    private void GenerateAchievementsTypesList()
    {
        achievementsTypes.Add(1, AchieveManager.TypeAchive.CategoryForms);
        achievementsTypes.Add(2, AchieveManager.TypeAchive.CategoryFruits);
        achievementsTypes.Add(3, AchieveManager.TypeAchive.CategoryAnimals);
    }

    /// <summary>
    /// Finishes the picture.
    /// </summary>
    private void Ready()
    {
        GenerateAchievementsTypesList();

        // Default state.
        isPlaying = true;

        // Update then zooms the camera out to 4.5.
        unzoomCam = true;

        // Clear color picker.
        foreach (GameObject go in pickerGridObjs)
        {
            go.SetActive(false);
        }

        playBtn.SetActive(true);
        selectBtn.SetActive(true);
        PolyByNumbersHints.Instance.button.gameObject.SetActive(false);
        PolyByNumbersHints.Instance.HintForAd.gameObject.SetActive(false);
        PolyByNumbersHints.Instance.stopTimer = true;

        // Consider the prize pictures.
        if (!PlayerPrefs.HasKey("ColorsByNumbersPrize" + category + index))
        {
            PlayerPrefs.SetInt("ColorsByNumbersPrize" + category + index, 1);

            if (AchieveManager.Instance != null)
            {
                // This achievement is added only when every category has reached the required
                // number of finished pictures.
                if (ColorsByNumbersHelper.Instance != null && ColorsByNumbersHelper.Instance.CheckPaintedLevelByIndex())
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.PaintInAllCategories, 1);
                }

                AchieveManager.Instance.AddLevel(achievementsTypes[category], 1);
            }
        }
    }

    /// <summary>
    /// Button function to continue.
    /// </summary>
    public void Play()
    {
        // Enable rotate.
        SequinsController.I.canRotate = true;

        playBtn.SetActive(false);

        // Show up.
        if (show)
        {
            ShowSelect();
        }
    }

    /// <summary>
    /// Show and hide select window.
    /// </summary>
    public void ShowSelect()
    {
        // Each call flips the window, and the rotation flags follow its state.
        show = !show;

        foreach (GameObject go in selectObjs)
        {
            go.SetActive(show);
        }

        Game.I.rotateUp = show;
        Game.I.rotateDown = !show;
    }

    void Initialized()
    {
        // For input.
        SequinsController.I.onFingerDrag += OnDrag;
        SequinsController.I.onFingerDown += OnDown;
        SequinsController.I.onFingerUp += OnUp;
        SequinsController.I.canRotate = false;

        // Sequin moddification variables initialized.
        index = PlayerPrefs.GetInt("ColorsByNumbersIndex");
        category = PlayerPrefs.GetInt("ColorsByNumbersCategory");

        // The picture is loaded by category and index, for example
        // "ColorsByNumbers/Category2_Item5".
        currentTexture = Resources.Load(locationsPath + category + itemPrefix + index) as Texture2D;

        pattern = Segmenting.I.def;

        // Create color schemas.
        Clear();

        for (int i = 0; i < pattern.transform.childCount; i++)
        {
            GameObject child = pattern.transform.GetChild(i).gameObject;

            // Each sequin samples the picture at its uv[3], scaled and shifted per material
            // variant. The two variants use different shifts.
            if (child.GetComponent<Sequin>().materials[1].name == "Sequin")
            {
                // Check pixel on texture.
                Color tempColor = currentTexture.GetPixel(
                                      (int)((child.GetComponent<Sequin>().uv[3].x * 1.620f - 0.363f) * currentTexture.width),
                                      (int)((child.GetComponent<Sequin>().uv[3].y * 1.131f - 0.181f) * currentTexture.height)
                                  );

                // Apply color on sequin and create picker.
                CheckColor(tempColor, child);
            }

            if (child.GetComponent<Sequin>().materials[1].name == "Sequin 1")
            {
                // Check pixel on texture.
                Color tempColor = currentTexture.GetPixel(
                                      (int)((child.GetComponent<Sequin>().uv[3].x * 1.620f - 0.325f) * currentTexture.width),
                                      (int)((child.GetComponent<Sequin>().uv[3].y * 1.131f - 0.16f) * currentTexture.height)
                                  );

                // Apply color on sequin and create picker.
                CheckColor(tempColor, child);
            }
        }

        // Set drawn sequins.
        if (Serialization.LoadFromBinnary(saveFilePath + saveFilePrefix + category + "_" + index, out successSequins))
        {
            for (int i = 0; i < currentSequins.Count; i++)
            {
                if (successSequins[i])
                {
                    // Set new color.
                    currentSequins[i].transform.GetChild(1).GetComponent<MeshRenderer>().material.color = currentSequins[i].color * multiplier;
                    currentSequins[i].currentColor = currentSequins[i].color * multiplier;
                    currentSequins[i].number.SetActive(false);
                    currentSequins[i].success = true;
                    counterSuccess++;

                    // Update count.
                    countNumbers[Convert.ToInt32(currentSequins[i].number.GetComponent<TextMesh>().text) - 1]--;
                }
            }
        }
        else
        {
            // No save exists, so everything starts unpainted and the folder is created for later
            // saves.
            successSequins = new bool[currentSequins.Count];

            System.IO.Directory.CreateDirectory(saveFilePath);
        }

        successColors = new bool[countNumbers.Count];

        for (int i = 0, max = successColors.Length; i < max; i++)
        {
            successColors[i] = false;
        }

        // Set first bg.
        SetBgColor(Color.white, Side.first, false);
        SetBgColor(Color.black, Side.second, false);

        // The first palette colour is selected, which matches picker 1 being opened in AddColor.
        currentColor = colors[0];

        // Colours and the whole picture finished in a loaded save are marked at once.
        Check();
    }

    /// <summary>
    /// Create color picker and apply on sequin.
    /// </summary>
    /// <param name="clr">Color.</param>
    /// <param name="child">Sequin.</param>
    void CheckColor(Color clr, GameObject child)
    {
        bool background = false;

        // Rounding to one decimal merges near shades into one palette entry. For example, 0.38 and
        // 0.43 both become 0.4.
        clr.r = (float)Math.Round(clr.r, 1);
        clr.g = (float)Math.Round(clr.g, 1);
        clr.b = (float)Math.Round(clr.b, 1);

        // Rounded channels move in steps of 0.1, so this holds only when all three channels are
        // 1.0, meaning each channel was at least 0.95. Those sequins count as background and are
        // never numbered.
        if (clr.r > 0.9f && clr.g > 0.9f && clr.b > 0.9f)
        {
            background = true;
        }

        child.GetComponent<Sequin>().isBackground = background;

        if (!background)
        {
            AddColor(clr, child.GetComponent<Sequin>());

            child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_SecondTex", null);
            child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_Cube", null);
            child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetFloat("_Multiplier", 1);
            // Painted sequins switch from the box collider to the sphere collider. ResetSequins
            // switches them back.
            child.GetComponent<BoxCollider>().enabled = false;
            child.GetComponent<SphereCollider>().enabled = true;
            child.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = defaultColor;
        }
    }

    /// <summary>
    /// Checks containment of all indexes of a given color and returns the index of this color.
    /// </summary>
    /// <param name="colorList">Список цветов.</param>
    /// <param name="dest">Цвет.</param>
    /// <returns>Индекс цвета.</returns>
    int FindIndexColor(List<Color> colorList, Color dest)
    {
        // Returns the first matching index, or -1 when the colour is not in the list.
        for (int i = 0; i < colorList.Count; i++)
        {
            if (colorList[i] == dest)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Set bg color.
    /// </summary>
    /// <param name="color">Color.</param>
    /// <param name="side">Side.</param>
    public void SetBgColor(Color color, Side side, bool nextStep = true)
    {
        // Set bg.
        switch (side)
        {
            // Materials 0 and 1 belong to the first side, and 2 and 3 to the second side. Both
            // writes clear the second texture as well.
            case Side.first:
                materials[0].color = color;
                materials[0].SetTexture("_SecondTex", null);

                materials[1].color = color;
                materials[1].SetTexture("_SecondTex", null);
                break;

            case Side.second:
                materials[2].color = color;
                materials[2].SetTexture("_SecondTex", null);

                materials[3].color = color;
                materials[3].SetTexture("_SecondTex", null);
                break;

            case Side.both:
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = color;
                    materials[i].SetTexture("_SecondTex", null);
                }
                break;
        }
    }

    /// <summary>
    /// Custom reset.
    /// </summary>
    /// <param name="materials">Reset materials.</param>
    /// <param name="colliders">Reset colliders.</param>
    /// <param name="script">Reset script.</param>
    public void ResetSequins(bool materials = true, bool colliders = true, bool script = true)
    {
        for (int i = 0; i < pattern.transform.childCount; i++)
        {
            Transform tempChild = pattern.transform.GetChild(i);

            if (materials)
            {
                tempChild.GetChild(0).GetComponent<MeshRenderer>().material = pattern.transform.GetChild(i).GetComponent<Sequin>().materials[0];
                tempChild.GetChild(1).GetComponent<MeshRenderer>().material = pattern.transform.GetChild(i).GetComponent<Sequin>().materials[1];
            }

            if (colliders)
            {
                tempChild.GetComponent<BoxCollider>().enabled = true;
                tempChild.GetComponent<SphereCollider>().enabled = false;
            }

            if (script)
            {
                tempChild.GetComponent<Sequin>().success = false;
                tempChild.GetComponent<Sequin>().isBackground = false;
            }
        }

        SequinsController.I.onFingerDrag -= OnDrag;
        SequinsController.I.onFingerDown -= OnDown;
        SequinsController.I.onFingerUp -= OnUp;
    }

    /// <summary>
    /// Adds a color to the color picker if it does not exist.
    /// </summary>
    /// <param name="color">Цвет.</param>
    /// <param name="sequin">Блестка.</param>
    public void AddColor(Color color, Sequin sequin)
    {
        // The index equals the sequin's position in currentSequins, and successSequins relies on
        // that.
        sequin.index = currentSequins.Count;
        currentSequins.Add(sequin);
        sequin.color = color;
        sequin.currentColor = defaultColor;

        bool found = false;
        // colorIndex is read only when found is true, so the -999 value is never used.
        int colorIndex = -999;
        for (int i = 0; i < colors.Count; i++)
        {
            if (colors[i] == color)
            {
                colorIndex = i;
                found = true;
                break;
            }
        }

        // Создание палитры цветов.
        if (!found)
        {
            // counter is the 1-based palette number of the new colour and stays equal to
            // colors.Count.
            counter++;

            colors.Add(color);

            // Палитра.
            GameObject colorPicker = pickerGridObjs[0].AddChild(pickerPrefab);
            Game.I.pickers.Add(colorPicker);

            // Первым всегда открыт.
            if (counter == 1)
            {
                colorPicker.transform.GetChild(1).gameObject.SetActive(true);
                currentNumber = 1;
            }

            // Установка отображаемых значений.
            colorPicker.GetComponentInChildren<UILabel>().text = counter.ToString();
            colorPicker.GetComponent<UI2DSprite>().color = color;

            // Установка значений в палитре.
            colorPicker.GetComponent<Item>().color = color;
            colorPicker.GetComponent<Item>().indexColor = counter;

            // Создание цифры.
            CreateNumber(sequin.gameObject, counter);

            pickers.Add(colorPicker);
            
            // Добавление для гридресайзера.
            pickerGridObjs[0].GetComponent<GridResizer>().itemsWidgets.Add(colorPicker.GetComponent<UI2DSprite>());
            pickerGridObjs[0].GetComponent<GridResizer>().UpdateGrid();
            pickerGridObjs[0].GetComponent<UIGrid>().enabled = true;

            // Основной счетчик блесток.
            countNumbers.Add(1);
        }
        else
        {
            // Создание цифры.
            CreateNumber(sequin.gameObject, colorIndex + 1);

            // The number shown is colorIndex + 1 because palette numbers start at 1.
            countNumbers[colorIndex]++;
        }
    }

    /// <summary>
    /// Create number.
    /// </summary>
    /// <param name="parent">Sequin.</param>
    /// <param name="value">Number.</param>
    private void CreateNumber(GameObject parent, int value)
    {
        GameObject tempNumber = (GameObject)Instantiate(number);
        tempNumber.GetComponent<TextMesh>().text = value.ToString();
        // The number is placed offset below the sequin's centre and keeps the prefab's depth.
        tempNumber.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y - offset, tempNumber.transform.position.z);

        // Set number.
        parent.GetComponent<Sequin>().number = tempNumber;
    }

    /// <summary>
    /// Clear.
    /// </summary>
    public void Clear()
    {
        // Only the pickers, grid widgets and sequin list are cleared. colors, countNumbers and
        // counter keep their contents.
        pickers.DestroyListObjects();
        pickerGridObjs[0].GetComponent<GridResizer>().itemsWidgets.Clear();
        currentSequins.Clear();
    }

    /// <summary>
    /// Stop autosave.
    /// </summary>
    public void StopSave()
    {
        canSave = false;
    }
}

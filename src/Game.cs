/*
 * Drives the menus and modes of a sequin scene. One instance, reachable through the static I,
 * switches between the main menu, the hard, easy, make, quiz, mini-game and colors-by-numbers
 * grids, the game view, photo capture and a two-sided painter. Each Open* method first calls
 * OffAll to reset every tab sprite and grid, then highlights one tab, records mode and resets the
 * scroll view. The Show* methods toggle object groups, set menuState and tilt every object in
 * SequinsController.I.objs toward a screen height before calling CheckActive, and Update animates
 * that height through lerpAngle. Modes, the quiz category and made presets are kept in
 * PlayerPrefs, and screen grabs happen in end-of-frame coroutines.
 */
using TalleTix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake, so other scripts must not read it before this object has
    /// awoken; if two instances exist, the one that awoke last wins.
    /// </summary>
    public static Game I;

    [Header("Main menu objects")]
    public GameObject[] mainMenuObjs;
    public GameObject[] rateAndMore;

    [Header("Game objects")]
    public GameObject[] gameObjs;

    [Header("Menu objects")]
    public GameObject[] menuObjs;

    [Header("Make menu objects")]
    public GameObject[] makeMenuObjs;

    [Header("Photo menu objects")]
    public GameObject[] photoMenuObjs;

    [Header("Paint menu objects")]
    public GameObject[] paintMenuObjs;

    [Header("Symmetry objects")]
    public GameObject[] symmetryObjs;

    [Header("Cameras")]
    public Camera[] cams;
    public GameObject UICam;

    [Header("Hard menu")]
    public UI2DSprite hardButton;
    /// <summary>
    /// Index 0 is the unselected sprite, which OffAll sets, and index 1 is the selected sprite,
    /// which OpenHardMenu sets; the other button sprite arrays below use the same two indices.
    /// </summary>
    public Sprite[] hardButtonStrites;
    public GameObject hardGrid;

    [Header("Easy menu")]
    public UI2DSprite easyButton;
    public Sprite[] easyButtonStrites;
    public GameObject easyGrid;

    [Header("Make menu")]
    public UI2DSprite makeButton;
    public Sprite[] makeButtonStrites;
    public GameObject makeGrid;
    /// <summary>
    /// Index 1 is the selected sprite, which OpenQuizMenu, OpenQuizCategory and OpenMiniGamesMenu
    /// put on quizButton, and index 0 is the unselected sprite, which OffAll restores.
    /// </summary>
    public List<GameObject> pickers = new List<GameObject>();
    public GameObject[] selectColorBtns;
    public GameObject[] selectColorBtns1;
    public GridResizer makeGridResizer;

    [Header("Photo menu")]
    public GameObject photoTexture;
    public GameObject captureButton;
    public GameObject captureDoneButton;
    public GameObject photocamTexture;

    [Header("Paint menu")]
    public Texture2D paintTexture;
    public Texture2D paintTexture1; //for rotate
    public GameObject painterScr;
    public GameObject paintView;

    [Header("Quiz menu")]
    public UI2DSprite quizButton;
    public Sprite[] quizButtonStrites;
    public GameObject quizCategoriesGrid;
    public GameObject[] quizLevelsGrids;
    public Sprite[] regularSprites;
    public GameObject backBtn;
    public GameObject menuBtn;

    [Header("MiniGames menu")]
    public GameObject miniGamesGrid;

    [Header("Colors By Numbers")]
    public GameObject colorsByNumbersGrid;
    public UI2DSprite colorsByNumbersButton;
    public Sprite[] colorsByNumbersSprites;

    [Header("Scroll")]
    public GameObject scroll;
    public GameObject[] colorScrolls;
    public float scrollOffset;

    [Header("Width slider")]
    public GameObject widthSlider;

    [Header("Menu state")]
    public MenuState menuState;
    [Header("Mode")]
    public Mode mode;
    [Header("PhotoMode")]
    public PhotoMode photoMode;
    [Header("PaintSide")]
    public PaintSide paintSide;
    [Header("Quiz mode")]
    public QuizMode quizMode;

    [Header("Texture and color arrays")]
    public Texture2D[] currentTextures;
    /// <summary>
    /// Read at fixed positions: 1 and 2 colour the two sides in ShowMenu, 4 and 7 are used for the
    /// photo and painted sides, and 8 is the starting brush colour, so the array needs at least
    /// nine entries.
    /// </summary>
    public Color[] colors;
    public Color[] colors2;
    /// <summary>
    /// Holds two entries, one for each side. ShowMake(true) reallocates it together with
    /// currentTextures, and SaveMakedColor reads both entries into the preset string.
    /// </summary>
    public int[] currentColors;
    public Color grey;
    [Header("Preset settings")]
    public string presetName;
    public int presetCounter;
    public GameObject presetUIPrefab;

    [Header("Make items")]
    public Item currentMakedItem; //current item to remove
    public GameObject cellDialog;

    bool capturing = false;
    public enum MenuState
    {
        Menu,
        Main,
        Make,
        Game,
        Photo,
        Painter,
        Symmetry,
        Quiz,
        MaskSelect,
        ColorsByNumbers
    }

    /// <summary>
    /// Saved as an int under "MenuMode" by SaveMode and switched on in UpdateSelectMode, so
    /// reordering these members changes the meaning of stored values.
    /// </summary>
    public enum Mode
    {
        Hard,
        Easy,
        Make,
        Quiz,
        QuizLevels,
        MiniGames,
        ColorsByNumbers
    }

    public enum PhotoMode
    {
        Camera,
        ViewPhoto
    }

    /// <summary>
    /// First paints the side that Segmenting index 1 shows and Second paints index 0, as
    /// SetPaintTexture applies them.
    /// </summary>
    public enum PaintSide
    {
        First,
        Second
    }

    /// <summary>
    /// The name of each member is saved under "QuizMode", and its numeric value is passed to
    /// QuizCategorySelect; for example BasketballClubs sends 100.
    /// </summary>
    public enum QuizMode
    {
        Auto = 0,
        FootballClub = 1,
        Footwear = 2,
        App = 3,
        FastFood = 4,
        Drinks = 5,
        Clothes = 6,
        Computers = 7,
        Appilances = 8,
        Products = 9,
        BasketballClubs = 100,
        Currency = 110,
        Sights = 120,
        Animals = 130,
        PhoneBrands = 140,
        Plants = 150,
        Transport = 160,
        CountryFlags = 170,
        Fruits = 180,
        HockeyClubs = 190
    };

    public Texture2D screenshot;
    GameObject makedPreset;
    /// <summary>
    /// Sets the singleton here rather than in Start so that other objects' Start methods can
    /// already use Game.I.
    /// </summary>
    private void Awake()
    {
        I = this;    
    }

    private void Start()
    {
        // Puts the mask saved by Item.SetMask back on the faces.
        int savedMask = PlayerPrefs.GetInt("SequinsMask", -1);
        // Passing true to GetComponentsInChildren also finds Items under inactive children, so the
        // mask is restored even while the game objects are hidden. The default of -1 applies the
        // mask to no Item unless an Item has indexColor -1.
        foreach (GameObject go in gameObjs)
            foreach (Item it in go.GetComponentsInChildren<Item>(true))
                if (it.mask && it.indexColor == savedMask) it.SetMask();
        if (menuState== MenuState.ColorsByNumbers)
        {
            MakeAnalitycsEvent(menuState);
        }
    }

    void MakeAnalitycsEvent(MenuState modeName)
    {
    }
	#region public
	/// <summary>
	/// Restores the menu that was last recorded in PlayerPrefs and then clears the record. A
	/// missing key or a value of 0 (MenuState.Menu) opens the hard menu.
	/// </summary>
	public void UpdateSelectMode()
	{
		if (PlayerPrefs.HasKey("MenuState") && PlayerPrefs.GetInt("MenuState") != 0)
		{
			switch (PlayerPrefs.GetInt("MenuState"))
			{
				case (int)MenuState.Make:
					OpenMakeMenu();
					break;

				// A returning Symmetry state reopens whichever grid MenuMode names. A stored Quiz
				// or other mode value matches no case and opens nothing, while a missing MenuMode
				// key falls back to the hard menu.
				case (int)MenuState.Symmetry:
					if (PlayerPrefs.HasKey("MenuMode"))
					{
						switch (PlayerPrefs.GetInt("MenuMode")) {
							case (int)Mode.Hard:
								OpenHardMenu();
								break;
							case (int)Mode.Easy:
								OpenEasyMenu();
								break;
							case (int)Mode.Make:
								OpenMakeMenu();
								break;
						}
					}
					else
					{
						OpenHardMenu();
					}
					break;

				case (int)MenuState.Quiz:
					OpenQuizMenu();
					// ModeToggle acts as a one-shot flag: it is reset to 0 before the saved
					// category opens, so the category opens only on this return and not on later
					// ones.
					if (PlayerPrefs.HasKey("ModeToggle") && PlayerPrefs.GetInt("ModeToggle") == 1)
					{
						PlayerPrefs.SetInt("ModeToggle", 0);
						OpenQuizCategory(PlayerPrefs.GetString("QuizMode"));
					}
					break;

				case (int)MenuState.ColorsByNumbers:
					ShowColorsByNumbersGrid();
					break;
			}
			// Reached for every nonzero state, including states such as Main or Painter that no
			// case handles. The restore therefore happens at most once per saved value.
			PlayerPrefs.SetInt("MenuState", 0);
		}
		else
		{
			OpenHardMenu();
		}
	}

	#endregion

	#region update
	/// <summary>
	/// Three tilt animations share lerpAngle, which is a screen y in pixels that the sequins are
	/// aimed at. Each animation stops once lerpAngle passes a threshold 100 pixels short of its
	/// lerp target, because a lerp never quite reaches the target.
	/// </summary>
	private void Update()
	{
		// Runs only on the painter's second side. SetPaintTexture starts it with lerpAngle at
		// -100. With a camera 1000 pixels high, the target is 1200; the first frame moves
		// lerpAngle to -100 + 0.05 × 1300 = -35, and the animation ends once it passes 1100.
		if (rotate && paintSide == PaintSide.Second && menuState == MenuState.Painter)
		{
			if (lerpAngle < (SequinsController.I.cam.pixelHeight + 100))
			{
				// Keeps the controller from acting on the sequins while the animation runs.
				// SetPaintTexture re-enables it when the second side is finished.
				SequinsController.I.enabled = false;
				lerpAngle = Mathf.Lerp(lerpAngle, SequinsController.I.cam.pixelHeight + 200, 0.05f);
				foreach (GameObject go in SequinsController.I.objs)
				{
					// Maps the screen point (centre x, lerpAngle) onto the main rect and writes it
					// into the shared SequinsController.I.mainPos. Each sequin then looks at that
					// height from its own x and from 0.2 behind its own z.
					RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, lerpAngle), SequinsController.I.cam, out SequinsController.I.mainPos);
					Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
					// Only the z component of the look rotation is kept. y is set to 1 plus a
					// random offset of up to 0.2, so each sequin ends at a slightly different
					// angle.
					r = new Quaternion(0f, 1f + Random.Range(-0.2f, 0.2f), r.z, 0f);
					go.transform.rotation = r;
				}
				CheckActive();
			}
		}

		if (rotateUp)
		{
			// Same tilt as above, but it lerps twice as fast (0.1 per frame), does not check the
			// painter state and leaves the controller enabled.
			if (lerpAngle < (SequinsController.I.cam.pixelHeight + 100))
			{
				lerpAngle = Mathf.Lerp(lerpAngle, SequinsController.I.cam.pixelHeight + 200, 0.1f);
				foreach (GameObject go in SequinsController.I.objs)
				{
					RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, lerpAngle), SequinsController.I.cam, out SequinsController.I.mainPos);
					Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
					r = new Quaternion(0f, 1f + Random.Range(-0.2f, 0.2f), r.z, 0f);
					go.transform.rotation = r;
				}
				CheckActive();
			}
		}

		if (rotateDown)
		{
			// Mirror of rotateUp: lerpAngle heads toward -200 and stops once it drops to -100 or
			// below, tilting the sequins toward a point below the screen.
			if (lerpAngle > -100)
			{
				lerpAngle = Mathf.Lerp(lerpAngle, -200, 0.1f);
				foreach (GameObject go in SequinsController.I.objs)
				{
					RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, lerpAngle), SequinsController.I.cam, out SequinsController.I.mainPos);
					Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
					r = new Quaternion(0f, 1f + Random.Range(-0.2f, 0.2f), r.z, 0f);
					go.transform.rotation = r;
				}
				CheckActive();
			}
		}
	}

	#endregion

	#region Menu control
	/// <summary>
	/// Opens the hard menu.
	/// </summary>
	public void OpenHardMenu()
    {
        // OffAll must run first because it resets every tab to its unselected sprite and hides
        // every grid; calling it after the highlight would undo it.
        OffAll();
        hardButton.sprite2D = hardButtonStrites[1];
        hardGrid.SetActive(true);
        mode = Mode.Hard;
        // The generator is optional. When it is absent the hard grid is shown without refreshing
        // its items, and the int value of mode tells the generator which item set to load.
        if(SelectGenerator.Instance)
            SelectGenerator.Instance.UpdateItemsAndShow((int)mode);
        ResetScroll();
    }

    public void OpenEasyMenu()
    {
        OffAll();
        easyButton.sprite2D = easyButtonStrites[1];
        easyGrid.SetActive(true);
        mode = Mode.Easy;
        if (SelectGenerator.Instance)
            SelectGenerator.Instance.UpdateItemsAndShow((int)mode);
        ResetScroll();
    }

    public void OpenMakeMenu()
    {
        OffAll();
        makeButton.sprite2D = makeButtonStrites[1];
        makeGrid.SetActive(true);
        mode = Mode.Make;
        // Makes the make grid refresh through ShowMake instead of SelectGenerator, which also
        // resets currentTextures and currentColors for a new item.
        ShowMake(true);
    }

    public void OpenPhotoMenu()
    {
        ShowPhoto(true);
        menuState = MenuState.Photo;
    }

    public void OpenPainterMenu()
    {
        ShowPainter(true);
        // ShowPainter already sets this colour and menuState, so these two lines repeat its
        // settings after it returns.
        SetPainterSettings.I.SetColor(colors[8]);
        menuState = MenuState.Painter;
    }


    public void OpenQuizMenu()
    {
        OffAll();
        // OffAll already closes the level grids. backBtn and menuBtn are set after it, because
        // OffAll shows menuBtn and CloseQuizCategories hides backBtn.
        CloseQuizCategories();
        backBtn.SetActive(true);
        menuBtn.SetActive(false);
        quizButton.sprite2D = regularSprites[1];
        quizCategoriesGrid.SetActive(true);
        mode = Mode.Quiz;
        ResetScroll();
    }

    public void OpenQuizCategory(string categoryName)
    {
        mode = Mode.QuizLevels;
        ResetScroll();
        backBtn.SetActive(true);
        menuBtn.SetActive(false);
        quizButton.sprite2D = regularSprites[1];
        quizCategoriesGrid.SetActive(false);
        // Turns the category name, which is the GameObject name of the clicked category, into a
        // QuizMode. SaveMode runs after it so that the new category is what gets persisted.
        quizMode = EnumOperations.ParseEnum<QuizMode>(categoryName);
        SaveMode();

        // Used when no child of the category grid has a GameObject name equal to the enum name. If
        // several children match, the last one checked sets the count.
        int numberLevels = 30;
        for (int i = 0; i < quizCategoriesGrid.transform.childCount; i++)
        {
            QuizCategoryItem qci = quizCategoriesGrid.transform.GetChild(i).GetComponent<QuizCategoryItem>();
            if (qci.name == quizMode.ToString())
            {
                numberLevels = qci.numberLevels;
            }
        }

        if(QuizCategorySelect.Instance)
            QuizCategorySelect.Instance.UpdateItemsAndShow((int)quizMode, numberLevels); //quizMode
    }

    public void CloseQuizCategories()
    {
        foreach (GameObject go in quizLevelsGrids)
        {
            go.SetActive(false);
        }
        backBtn.SetActive(false);
    }

    public void ResetScroll()
    {
        if (scroll)
        {
            // Besides resetting the position, turning off the spring and clearing momentum stop
            // any drag left over from the previous grid from moving the new one.
            scroll.GetComponent<UIScrollView>().ResetPosition();
            scroll.GetComponent<UIScrollView>().DisableSpring();
            scroll.GetComponent<UIScrollView>().currentMomentum = Vector3.zero;
        }
    }


    public void OpenMiniGamesMenu()
    {
        OffAll();
        mode = Mode.MiniGames;
        menuBtn.SetActive(true);
        miniGamesGrid.SetActive(true);
        // Mini-games share the quiz tab, so this highlights quizButton rather than a button of
        // their own. Unlike the other grids, mode is not saved here.
        quizButton.sprite2D = regularSprites[1];
        ResetScroll();
    }

    public void ShowColorsByNumbersGrid()
    {
        OffAll();
        colorsByNumbersGrid.SetActive(true);
        colorsByNumbersButton.sprite2D = colorsByNumbersSprites[1];
        // Scrolling is reset through Invoke after 0.01 seconds, which makes it run on a later
        // frame, after the grid has been activated. mode is left unchanged here.
        Invoke("ResetScroll", 0.01f);
    }


    /// <summary>
    /// Brings the tab bar back to a neutral state: all five buttons are unselected, all grids are
    /// hidden, quiz level grids and the back button are closed, and the menu button is visible.
    /// Callers then highlight one tab.
    /// </summary>
    void OffAll()
    {
        easyButton.sprite2D = easyButtonStrites[0];
        makeButton.sprite2D = makeButtonStrites[0];
        hardButton.sprite2D = hardButtonStrites[0];
        quizButton.sprite2D = regularSprites[0];
        colorsByNumbersButton.sprite2D = colorsByNumbersSprites[0];

        easyGrid.SetActive(false);
        makeGrid.SetActive(false);
        hardGrid.SetActive(false);
        miniGamesGrid.SetActive(false);
        colorsByNumbersGrid.SetActive(false);
        CloseQuizCategories();
        quizCategoriesGrid.SetActive(false);
        menuBtn.SetActive(true);
    }

    public void ShowGame(bool show = true)
    {
        if (show)
        {
            // Hiding the make and main views first matters here, because ShowMain(false) still
            // runs its switch on mode and reopens that mode's grid behind the game.
            menuState = MenuState.Game;
            ShowMake(false);
            ShowMain(false);
            Segmenting.I.ChangePattern();
            menuBtn.SetActive(false);
            backBtn.SetActive(true);
        }

        foreach (GameObject go in gameObjs)
        {
            go.SetActive(show);
        }

        // The tilt runs whether show is true or false. It aims the sequins at y = -10, just below
        // the bottom edge of the screen, and not at a lerped value.
        foreach (GameObject go in SequinsController.I.objs)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, -10), SequinsController.I.cam, out SequinsController.I.mainPos);
            Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
            r = new Quaternion(0f, 1f + Random.Range(-0.2f, 0.2f), r.z, 0f);
            go.transform.rotation = r;
        }
        CheckActive();
    }

    public void ShowMake(bool show = true)
    {        
        if (show)
        {
            // Starts a new make item with two empty sides; SaveMakedColor reads these two entries.
            currentTextures = new Texture2D[2];
            currentColors = new int[2];
            Segmenting.I.ChangePattern();
            // The generated flag makes UpdateMakeItems run only the first time the make menu opens
            // in this instance.
            if (!MakeGenerator.Instance.generated)
            {
                MakeGenerator.Instance.generated = true;
                MakeGenerator.Instance.UpdateMakeItems();
            }
            
            foreach (GameObject go in SequinsController.I.objs)
            {
                RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, SequinsController.I.cam.pixelHeight / 2), SequinsController.I.cam, out SequinsController.I.mainPos);
                // Aims at the vertical middle of the screen from 0.4 behind each sequin, which is
                // twice the z offset the other tilts use.
                Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.4f) - go.transform.position, Vector3.up);
                r = new Quaternion(0f, 1f + Random.Range(-0.2f, 0.2f), r.z, 0f);
                go.transform.rotation = r;
            }
            CheckActive();
        }
        ResetScroll();
    }

    //make switch to main
    public void SMain()
    {
        // Opening Make, Easy and Hard in turn refreshes each grid: Make resets its arrays and Easy
        // and Hard reload SelectGenerator. Because Hard is opened last, it ends as the selected
        // tab and the current mode.
        ShowMain(true);
        OpenMakeMenu();
        OpenEasyMenu();
        OpenHardMenu();
    }

    public void ShowMain(bool show = true)
    {
        // ShowGame(false) and ShowMake(false) do not call back into ShowMain, so there is no
        // recursion. SequinsController.I.ClearFingers runs only when the main view is shown.
        if (show)
        {
            menuState = MenuState.Main;
            ShowGame(false);
            ShowMake(false);
            SequinsController.I.ClearFingers();
            
            Segmenting.I.ChangePattern();
        }

        foreach (GameObject go in menuObjs)
        {
            go.SetActive(show);
        }

        // Runs even when show is false, reopening the grid for Hard, Easy, Make or MiniGames.
        // Quiz, QuizLevels and ColorsByNumbers are not reopened here.
        switch (mode)
        {
            case Mode.Hard:
                OpenHardMenu();
                break;
            case Mode.Easy:
                OpenEasyMenu();
                break;
            case Mode.Make:
                OpenMakeMenu();
                break;
            case Mode.MiniGames:
                OpenMiniGamesMenu();
                break;
        }
    }

    public void ShowMenu(bool show = true)
    {
        // Clears both side textures and gives side 1 colors[1] and side 0 colors[2]. Each sequin
        // is then aimed at y = -100 without random jitter.
        Segmenting.I.SetTexture(null, 1, colors[1]);
        Segmenting.I.SetTexture(null, 0, colors[2]);
        foreach (GameObject go in SequinsController.I.objs)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, -100), SequinsController.I.cam, out SequinsController.I.mainPos);
            Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
            r = new Quaternion(0f, 1f, r.z, 0f);
            go.transform.rotation = r;
        }

        if (show)
        {
            // ShowMain(false) hides menuObjs but, through its switch on mode, still reopens a
            // grid.
            menuState = MenuState.Menu;
            ShowMain(false);
            Segmenting.I.ChangePattern();
        }
        
        foreach(GameObject go in mainMenuObjs)
        {
            go.SetActive(show);
        }

        foreach (GameObject go in SequinsController.I.objs)
        {
            // Adds a random offset of up to 0.1 to the y component of each rotation, so the
            // sequins do not sit in perfect alignment.
            go.transform.rotation = new Quaternion(go.transform.rotation.x, go.transform.rotation.y + Random.Range(-0.1f, 0.1f), go.transform.rotation.z, go.transform.rotation.w);
        }
        CheckActive();
    }

    public void ShowPhoto(bool show = true)
    {
        if (show)
        {            
            // menuState is not changed here; OpenPhotoMenu sets it after this returns.
            ShowMain(false);
            if(photocamTexture != null)
            {
                photocamTexture.SetActive(show);
            }
            Segmenting.I.ChangePattern();
        }
        else
        {            
            photoTexture.SetActive(show);
            if (photocamTexture != null)
            {
                photocamTexture.SetActive(show);
            }
        }

        foreach (GameObject go in photoMenuObjs)
        {
            go.SetActive(show);
        }
        
        // Both branches end in camera mode with the confirm button hidden, so showing or hiding
        // the menu always resets the capture flow.
        captureDoneButton.SetActive(false);
        photoMode = PhotoMode.Camera;
    }

    public void ShowPainter(bool show = true)
    {
        if (show)
        {
            // Both sides start in colors[7] and the first stroke colour is colors[8]. The painter
            // draws into paintTexture, which is also shown in paintView, and SetPaintTexture later
            // moves it onto side 1.
            PainterOn();
            paintSide = PaintSide.First;
            menuState = MenuState.Painter;
            SetPainterSettings.I.SetColor(colors[8]);
            Segmenting.I.SetTexture(null, 1, colors[7]);
            Segmenting.I.SetTexture(null, 0, colors[7]);
            // Disabled so that touches go to the painter and do not flip sequins. The hide branch
            // below turns the controller back on.
            SequinsController.I.enabled = false;   
            
            SetPainterSettings.I.SendMessage("SetBaseTex", paintTexture);
            PictureManager.Instance.drawTexture = paintTexture;
            paintView.GetComponent<UITexture>().mainTexture = paintTexture;
            Segmenting.I.ChangePattern();
        }
        else
        {
            SequinsController.I.enabled = true;
            SequinsController.I.RotateAllDown();
        }
    }

    /// <summary>
    /// Set while the Capturephoto coroutine runs, so a second tap cannot start another capture
    /// before the first finishes.
    /// </summary>
    bool isProcessing = false;
    public void SwitchButton()
    {
        // In Camera mode the button does nothing. In ViewPhoto it discards the view of the taken
        // photo and returns to the live image and the capture button.
        switch (photoMode)
        {
            case PhotoMode.Camera:
                break;
            case PhotoMode.ViewPhoto:
                photoTexture.SetActive(false);                
                photoMode = PhotoMode.Camera;
                captureButton.SetActive(true);
                if (photocamTexture != null)
                {
                    photocamTexture.SetActive(true);
                }
                captureDoneButton.SetActive(false);
                break;
        }
    }

    public void CapturePhoto()
    {
        // The photo menu is hidden before the end-of-frame grab so that it does not appear in the
        // photo. photoMode changes at once, even when a capture is already running and none
        // starts.
        foreach (GameObject go in photoMenuObjs)
        {
            go.SetActive(false);
        }
        UICam.SetActive(true);
        if(!isProcessing)
            StartCoroutine("Capturephoto");
        photoMode = PhotoMode.ViewPhoto;
    }

    Texture2D photo;
    /// <summary>
    /// Uses the photo field that Capturephoto fills. The photo goes on side 0 with colors[7], and
    /// side 1 is cleared to colors[4].
    /// </summary>
    public void SetPhoto()
    {
        Segmenting.I.ChangePattern();

        foreach (GameObject go in photoMenuObjs)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in gameObjs)
        {
            go.SetActive(true);
        }

        Segmenting.I.SetTexture(null, 1, colors[4]);
        Segmenting.I.SetTexture(photo, 0, colors[7]);
        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.PhotoOnItem, 1);
        }
    }
    #endregion

    public void SaveMakedColor()
    {
        // Reads PresetCounter with a default of -1, so the first preset is saved under presetName
        // + "0". The value string is "texture0,texture1,color0,color1", with "-1" for a missing
        // texture. For example, with a saved counter of 2, no textures and colours 4 and 7, the
        // key is presetName + "3" and the value is "-1,-1,4,7".
        RewardedVideoController.Instance.UpdateCurrencyUI();
        presetCounter = PlayerPrefs.GetInt("PresetCounter", -1);
        int color = currentColors[0];
        int color2 = currentColors[1];
        PlayerPrefs.SetString(presetName + (presetCounter+1), (currentTextures[0] ? currentTextures[0].name : "-1") + "," + (currentTextures[1] ? currentTextures[1].name : "-1") + "," + color + "," + color2);

        foreach (GameObject go in SequinsController.I.objs)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(SequinsController.I.main, new Vector2(SequinsController.I.cam.pixelWidth / 2, SequinsController.I.cam.pixelHeight / 2), SequinsController.I.cam, out SequinsController.I.mainPos);
            Quaternion r = Quaternion.LookRotation(new Vector3(go.transform.position.x, SequinsController.I.mainPos.y, go.transform.position.z - 0.2f) - go.transform.position, Vector3.up);
            r = new Quaternion(0f, 1f + Random.Range(-0.3f, 0.3f), r.z, 0f);
            go.transform.rotation = r;
        }
        // The UI camera is turned off before the screenshot coroutine grabs the frame, so only the
        // sequins are captured; AfterCapture turns it back on.
        UICam.SetActive(false);
        CheckActive();
        // The counter is incremented before Capturescreenshot starts, so the image file name uses
        // the same suffix as the preset key written above.
        presetCounter++;
        foreach (GameObject go in makeMenuObjs)
        {
            go.SetActive(false);
        }
        PlayerPrefs.SetInt("PresetCounter", presetCounter);
        StartCoroutine("Capturescreenshot");
        StartCoroutine("AfterCapture");
        if (AchieveManager.Instance != null)
        {
            AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.MakeItem, 1);
        }
    }

    /// <summary>
    /// Linear search that returns the first index whose entry equals color under Color's ==
    /// operator, or -1 when none does.
    /// </summary>
    public int FindIndex(Color color)
    {
        for(int i = 0; i < colors.Length; i++)
        {
            if(colors[i] == color)
            {
                return i;
            }
        }
        return -1;
    }


    bool created;
    bool takeScreenshot = false;
    /// <summary>
    /// Waits for WaitForEndOfFrame so that the frame has finished rendering before ReadPixels
    /// copies the whole screen. The image is encoded as JPEG at quality 100, written to the
    /// persistent data folder, and the temporary texture is then destroyed.
    /// </summary>
    IEnumerator Capturescreenshot()
    {
        yield return new WaitForEndOfFrame();
        string path = Application.persistentDataPath + "/" + presetName + presetCounter + ".png";
        var screenImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        screenImage.Apply();
        byte[] imageBytes = screenImage.EncodeToJPG(100);
        System.IO.File.WriteAllBytes(path, imageBytes);        
        Destroy(screenImage);
        created = true;
    }

    /// <summary>
    /// Grabs the full screen after rendering into the photo field that SetPhoto reads. It then
    /// shows the still, hides the live image and the capture button, and restores the photo menu
    /// objects.
    /// </summary>
    IEnumerator Capturephoto()
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();
        string path = Application.persistentDataPath + "/photo.png";
        photo = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        photo.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        photo.Apply();
        photoTexture.GetComponent<UITexture>().mainTexture = photo;
        photoTexture.SetActive(true);
        if (photocamTexture != null)
        {
            photocamTexture.SetActive(false);
        }
        foreach (GameObject go in photoMenuObjs)
        {
            go.SetActive(true);
        }        
        captureButton.SetActive(false);
        isProcessing = false;
    }

    /// <summary>
    /// Also waits for the end of the frame, then restores the UI camera, keeps the make menu
    /// hidden, shows the game objects and rotates the sequins down.
    /// </summary>
    IEnumerator AfterCapture()
    {
        yield return new WaitForEndOfFrame();
        UICam.SetActive(true);
        foreach (GameObject go in makeMenuObjs)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in gameObjs)
        {
            go.SetActive(true);
        }
        SequinsController.I.RotateAllDown();
    }

    public void CheckActive()
    {
        SequinsController.I.CheckActive();
    }

    /// <summary>
    /// Screen y in pixels that Update's tilt animations aim at. SetPaintTexture sets it to -100 as
    /// the start of the painter flip.
    /// </summary>
    public float lerpAngle;
    public bool rotate = false;
    public bool rotateUp = false;
    public bool rotateDown = false;
    public int[] quizCetegoryRewards;
    public void SetPaintTexture()
    {
        // Each call finishes one side. On the first side, the painting goes to Segmenting index 1,
        // a cleared paintTexture1 becomes the new canvas, and the flip animation starts.
        switch (paintSide)
        {
            case PaintSide.First:
                Segmenting.I.SetTexture(paintTexture, 1, colors[7]);
                paintSide = PaintSide.Second;
                lerpAngle = -100;

                
                PictureManager.Instance.ClearTexture(paintTexture1);
                SetPainterSettings.I.SendMessage("SetBaseTex", paintTexture1);
                PictureManager.Instance.drawTexture = paintTexture1;
                paintView.GetComponent<UITexture>().mainTexture = paintTexture1;
                rotate = true;
                break;

            // On the second side, the painting goes to index 0 and the painter closes. The
            // controller is re-enabled and rotated down again after ShowPainter(false) does the
            // same, and the achievement is counted once.
            case PaintSide.Second:
                Segmenting.I.SetTexture(paintTexture1, 0, colors[7]);
                foreach (GameObject go in paintMenuObjs)
                {
                    go.SetActive(false);
                }
                foreach (GameObject go in gameObjs)
                {
                    go.SetActive(true);
                }
                painterScr.SetActive(false);
                ShowPainter(false);
                rotate = false;
                SequinsController.I.enabled = true;
                SequinsController.I.RotateAllDown();
                if (AchieveManager.Instance != null)
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.DrawOnItem, 1);
                }
                break;
        }
    }

    public void PainterOff()
    {
        if (painterScr)
        {
            painterScr.SetActive(false);
        }
    }

    public void PainterOn()
    {
        if (painterScr)
        {
            painterScr.SetActive(true);
        }
    }

    public void SetBrushSize()
    {
        // The slider value, from 0 to 1, maps to a brush size of 5 to 45 and is truncated to an
        // int; for example 0.51 gives 5 + 20.4 = 25.
        int res = (int)(5 + widthSlider.GetComponent<UISlider>().value * 40);
        SetPainterSettings.I.SendMessage("SetBrushSize", res);
    }

    /// <summary>
    /// Writes the two keys that UpdateSelectMode reads when restoring Symmetry or Quiz: the int
    /// value of mode and the name of quizMode.
    /// </summary>
    public void SaveMode()
    {
        PlayerPrefs.SetInt("MenuMode", (int)mode);
        PlayerPrefs.SetString("QuizMode", quizMode.ToString());
    }
    /// <summary>
    /// Removes the item stored in currentMakedItem, credits 100 currency and closes the dialog.
    /// currentMakedItem must be set before the dialog opens.
    /// </summary>
    public void CellDialogYes()
    {
        currentMakedItem.RemoveItem();
        RewardedVideoController.Instance.AddCurrency(100);
        cellDialog.SetActive(false);
    }
    public void CellDialogNo()
    {
        cellDialog.SetActive(false);
    }
    #region ads actions
    /// <summary>
    /// Does nothing when no AdMob instance exists.
    /// </summary>
    public void ShowIntBanner()
    {
        if (AdMob.Instance)
            AdMob.Instance.ShowInterstitialBanner();
    }
    #endregion
}

// The Main scene: the menus and tabs, the picture grid with its lock lists, the sequins board, currency and sound. The
// areas other jobs add (make, photo, painter, dialogs, achievements, daily rewards, wheel, quiz menu, language) hang
// off the same objects in the files beside this one.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    /// <summary>What the Main scene's areas share while it is built.</summary>
    public class MainRefs
    {
        /// <summary>
        /// cam comes back from Cameras, and the same call fills uiRoot and uiCam through its out
        /// parameters. The areas built later read all three from here instead of looking them up.
        /// </summary>
        public Camera cam;
        /// <summary>
        /// menu and gameView are made with the false argument to Kit.Node, as Dialog's hidden
        /// dialogs are, while main and dialogs are made without it. The partial area builders hang
        /// their buttons, labels and dialogs under these four nodes.
        /// </summary>
        public GameObject uiRoot, uiCam, menu, main, gameView, dialogs;
        public Game game;
        public RewardedVideoController rvc;
        public SequinsController sc;
        public SelectGenerator select;
        /// <summary>
        /// MainSelect sets cellPrefab and MainLocks later adds lock overlays to the same prefab.
        /// BuildMain keeps that order by calling MainSelect before MainAreas.
        /// </summary>
        public GameObject cellPrefab;
    }

    /// <summary>
    /// A category's index in this array is used everywhere else: it is the argument to PicturesIn,
    /// the order of the lock lists and select settings, and the mode given to each
    /// MiddleMenuButton.
    /// </summary>
    public static readonly string[] Categories = { "Hard", "Easy", "Animals", "Food", "Space", "Cars", "Sport", "Flags" };
    /// <summary>
    /// Index 0 (Hard) has 24 pictures, index 1 (Easy) has 12 and every other index has 8. For
    /// example, PicturesIn(5) for "Cars" is 8, so the eight categories hold 24 + 12 + 6 × 8 = 84
    /// pictures.
    /// </summary>
    public static int PicturesIn(int category) { return category == 0 ? 24 : category == 1 ? 12 : 8; }

    /// <summary>
    /// Each picture gets two 8x8 textures, an "a" and a "b". They are keyed
    /// Pictures/&lt;Category&gt;/p&lt;i&gt;a and p&lt;i&gt;b, which are the folder, item and icon
    /// names MainSelect later puts into SelectItemsSettings.
    /// </summary>
    static void RegisterPictures()
    {
        for (int c = 0; c < Categories.Length; c++)
            for (int i = 0; i < PicturesIn(c); i++)
            {
                // The palette index wraps by modulo, and the "b" texture is shifted three entries
                // along. For picture 5 the textures use Palette[5 % Length] and Palette[8 %
                // Length].
                Resources.Register("Pictures/" + Categories[c] + "/p" + i + "a", Kit.Texture(Categories[c] + i + "a", 8, 8, Palette[i % Palette.Length]));
                Resources.Register("Pictures/" + Categories[c] + "/p" + i + "b", Kit.Texture(Categories[c] + i + "b", 8, 8, Palette[(i + 3) % Palette.Length]));
            }
    }

    /// <summary>
    /// Builds Main top-down: cameras and board, pictures, the Game component with its menu arrays,
    /// buttons, tabs and scroll grids, then currency, the select grid, sound and the partial areas.
    /// Later steps read nodes and fields set by earlier ones, so the order of calls matters.
    /// </summary>
    static void BuildMain()
    {
        var m = new MainRefs();
        m.cam = Cameras(out m.uiRoot, out m.uiCam);
        m.sc = Board(m.cam);
        // RegisterPictures registers every key in one pass, so finding the first Hard picture is
        // taken to mean the whole set is already there, and registration is skipped.
        if (!Resources.Load("Pictures/Hard/p0a")) RegisterPictures();

        var gameGo = Kit.Node("Game");
        var g = m.game = gameGo.AddComponent<Game>();
        g.UICam = m.uiCam;
        // cams holds the board camera first and the UI camera second.
        g.cams = new[] { m.cam, m.uiCam.GetComponent<Camera>() };
        g.colors = Palette;
        // Both fields point at the same Palette array, since assigning an array copies only the
        // reference.
        g.colors2 = Palette;
        g.grey = new Color(0.8f, 0.8f, 0.8f);
        g.presetName = "preset";
        g.menuState = Game.MenuState.Main;

        m.menu = Kit.Node("Menu", m.uiRoot, false);
        m.main = Kit.Node("Main", m.uiRoot);
        m.gameView = Kit.Node("GameView", m.uiRoot, false);
        m.dialogs = Kit.Node("Dialogs", m.uiRoot);
        // The arrays are given empty values here so none is null. MainMake later replaces
        // makeMenuObjs, photoMenuObjs, paintMenuObjs, selectColorBtns and selectColorBtns1; in the
        // code shown, rateAndMore and symmetryObjs stay empty.
        g.mainMenuObjs = new[] { m.menu };
        g.rateAndMore = new GameObject[0];
        g.menuObjs = new[] { m.main };
        g.gameObjs = new[] { m.gameView };
        g.makeMenuObjs = new GameObject[0];
        g.photoMenuObjs = new GameObject[0];
        g.paintMenuObjs = new GameObject[0];
        g.symmetryObjs = new GameObject[0];
        g.selectColorBtns = new GameObject[0];
        g.selectColorBtns1 = new GameObject[0];
        g.regularSprites = Kit.Sprites("tab_off", "tab_on");

        // Play on the start menu and Back in the game view both return to ShowMain.
        Kit.Button(m.menu, "Play", () => g.ShowMain());
        Kit.Button(m.gameView, "Back", () => g.ShowMain());
        // The back button calls OpenQuizMenu on Game by method name, as the Quiz tab does.
        g.backBtn = Kit.Button(m.main, "BackBtn", g, "OpenQuizMenu", false);
        g.menuBtn = Kit.Button(m.main, "MenuBtn", () => g.ShowMenu());

        var tabs = Kit.Node("Tabs", m.main);
        // Tab returns the tab's sprite widget, and its off/on pair goes out into the matching Game
        // field, named as it stands.
        g.hardButton = Tab(tabs, "Hard", g, "OpenHardMenu", out g.hardButtonStrites);
        g.easyButton = Tab(tabs, "Easy", g, "OpenEasyMenu", out g.easyButtonStrites);
        g.makeButton = Tab(tabs, "Make", g, "OpenMakeMenu", out g.makeButtonStrites);
        g.quizButton = Tab(tabs, "Quiz", g, "OpenQuizMenu", out g.quizButtonStrites);
        Tab(tabs, "MiniGames", g, "OpenMiniGamesMenu", out Sprite[] unused);
        g.colorsByNumbersButton = Tab(tabs, "ColorsByNumbers", g, "ShowColorsByNumbersGrid", out g.colorsByNumbersSprites);

        // One scroll view holds all the tab grids. Each grid is made with the false argument, and
        // the tabs' Game methods switch between them.
        var scrollGo = Kit.Node("Scroll", m.main);
        var scroll = scrollGo.AddComponent<UIScrollView>();
        g.scroll = scrollGo;
        g.hardGrid = Kit.Node("HardGrid", scrollGo, false);
        g.easyGrid = Kit.Node("EasyGrid", scrollGo, false);
        g.makeGrid = Kit.Node("MakeGrid", scrollGo, false);
        g.quizCategoriesGrid = Kit.Node("QuizCategories", scrollGo, false);
        g.quizLevelsGrids = new GameObject[0];
        g.miniGamesGrid = Kit.Node("MiniGames", scrollGo, false);
        g.colorsByNumbersGrid = Kit.Node("ColorsByNumbersGrid", scrollGo, false);
        // Each mini-game button runs MenuButton.UpdateMenu first and then starts loading the scene
        // with the same name. The lambda captures that iteration's b and name, so each button
        // loads its own scene.
        foreach (string scene in new[] { "Symmetry", "Couple", "Helix" })
        {
            string name = scene;
            var b = Kit.Node(name, g.miniGamesGrid);
            b.AddComponent<MenuButton>();
            b.AddComponent<BoxCollider>();
            EventDelegate.Add(b.AddComponent<UIButton>().onClick, () => { b.GetComponent<MenuButton>().UpdateMenu(); SceneManager.LoadSceneAsync(name); });
        }
        SceneLoading(m.uiRoot);

        // MainCurrency sets m.rvc and MainSelect sets m.cellPrefab; MainLocks in MainAreas reads
        // both. MainMake reads g.makeGrid and g.scroll, made above.
        MainCurrency(m);
        MainSelect(m, scroll);
        MainSound(m);
        MainAreas(m);
    }

    /// <summary>
    /// Loads the name_off/name_on pair, shows index 0 (off) at the start and wires the click to the
    /// named Game method.
    /// </summary>
    static UI2DSprite Tab(GameObject tabs, string name, Game g, string method, out Sprite[] sprites)
    {
        sprites = Kit.Sprites(name + "_off", name + "_on");
        var tab = Kit.Button(tabs, name, g, method).AddComponent<UI2DSprite>();
        tab.sprite2D = sprites[0];
        return tab;
    }

    /// <summary>The currency, the lock lists of every category and the labels RewardedVideoController's Awake fills.</summary>
    static void MainCurrency(MainRefs m)
    {
        // The controller's node is made with the false argument and only activated at the end of
        // this method. Unity runs Awake when an inactive object first becomes active, so the Awake
        // this summary mentions sees every label, list and dialog already set.
        var rvcGo = Kit.Node("RVC", null, false);
        var rvc = m.rvc = rvcGo.AddComponent<RewardedVideoController>();
        rvc.autogenerateShopPrices = true;
        // One multiplier per Hard picture (24), rising by 0.25 from 1. Index 0 is 1, index 4 is 2,
        // index 23 is 6.75.
        rvc.itemsRewardMultiplier = new float[PicturesIn(0)];
        for (int i = 0; i < rvc.itemsRewardMultiplier.Length; i++) rvc.itemsRewardMultiplier[i] = 1f + i * 0.25f;
        rvc.currencyLabel = Kit.Label(m.main, "Currency", "0");
        rvc.rewardAmountLabel = Kit.Label(m.dialogs, "RewardAmount");
        rvc.rewardAmountLabelFree = Kit.Label(m.dialogs, "RewardAmountFree");
        for (int c = 0; c < Categories.Length; c++)
        {
            var list = new ListOfList { name = Categories[c], startingIndex = 1 };
            for (int i = 0; i < PicturesIn(c); i++)
            {
                // Pictures 0–2 start unlocked. From 3 on, even indexes are shop locks and odd
                // indexes are regular locks needing 2 videos. Shop items whose index is a multiple
                // of 4 also offer a choice. For example, i = 3 is regular with 2 videos, i = 4 is
                // shop with choice, i = 6 is shop without choice, and i = 8 is shop with choice.
                bool locked = i >= 3;
                bool shop = locked && i % 2 == 0;
                list.listItems.Add(new ListItem
                {
                    lockOnStart = locked,
                    typeLock = shop ? TypeOfLock.Shop : TypeOfLock.Regular,
                    videosToUnlock = locked && !shop ? 2 : 1,
                    useChoice = shop && i % 4 == 0,
                    sortOrder = i
                });
            }
            rvc.lockItems.Add(list);
        }
        var d = m.dialogs;
        // The simple and shop lock overlays sit in the game view. Each has one button that opens
        // its dialog through the controller's method named in the string.
        rvc.simpleLockUI = Kit.Node("SimpleLock", m.gameView, false);
        Kit.Button(rvc.simpleLockUI, "Unlock", rvc, "ShowSimpleLockDialog");
        rvc.simpleLockDialogUI = Dialog(d, "SimpleLockDialog", rvc, "SimpleLockDialogYes", "CloseSimpleLockDialog");
        rvc.shopLockUI = Kit.Node("ShopLock", m.gameView, false);
        Kit.Button(rvc.shopLockUI, "Buy", rvc, "ShowShopLockDialog");
        rvc.currentLockItemPriceLabel = Kit.Label(rvc.shopLockUI, "Price");
        rvc.shopLockDialogUI = Dialog(d, "ShopLockDialog", rvc, "ShopLockDialogYes", "CloseShopLockDialog");
        rvc.buyPriceLabel = Kit.Label(rvc.shopLockDialogUI, "Price");
        // In the choice dialog, Yes goes on to the normal shop dialog. MainLocks adds a third
        // button there that opens the symmetry game.
        rvc.shopChoiceLockDialogUI = Dialog(d, "ShopChoiceDialog", rvc, "ShowShopLockDialog", "CloseChoiceShopLockDialog");
        // Both buttons of the no-money dialog call CloseShopLockDialog.
        rvc.noMoneyDialogUI = Dialog(d, "NoMoneyDialog", rvc, "CloseShopLockDialog", "CloseShopLockDialog");
        rvc.rewardDialogUI = Dialog(d, "RewardDialog", rvc, "RewardDialogYes", "CloseRewardDialog");
        rvc.rewardDialogUIFree = Dialog(d, "RewardDialogFree", rvc, "FreeReward", "CloseRewardDialog");
        // The bonus dialog gets no No button because the null is skipped; the Close button on the
        // next line just hides it.
        rvc.bonusDialogUI = Dialog(d, "BonusDialog", rvc, "RewardDialogYes", null);
        Kit.Button(rvc.bonusDialogUI, "Close", () => rvc.bonusDialogUI.SetActive(false));
        rvc.multiplierLabel = Kit.Label(Kit.Node("Multiplier", m.gameView, false), "Label");
        rvc.currencyLabel2 = Kit.Label(d, "Currency2", "0");
        rvc.successSound = Kit.Clip("success");
        rvc.denySound = Kit.Clip("deny");
        // MainDialogs runs before the controller's node is activated, so what it adds also exists
        // before Awake.
        MainDialogs(m);
        rvcGo.SetActive(true);
    }

    /// <summary>A hidden dialog with its Yes and No buttons wired to the controller's methods.</summary>
    public static GameObject Dialog(GameObject parent, string name, MonoBehaviour target, string yes, string no)
    {
        var dialog = Kit.Node(name, parent, false);
        if (yes != null) Kit.Button(dialog, "Yes", target, yes);
        if (no != null) Kit.Button(dialog, "No", target, no);
        return dialog;
    }

    static partial void MainDialogs(MainRefs m);

    /// <summary>The middle menu of categories and the pooled picture grid SelectGenerator binds to them.</summary>
    static void MainSelect(MainRefs m, UIScrollView scroll)
    {
        var cell = m.cellPrefab = Kit.Prefab("LockItem");
        var sprite = cell.AddComponent<UI2DSprite>();
        cell.AddComponent<BoxCollider>();
        var item = cell.AddComponent<Item>();
        var lockItem = cell.AddComponent<CustomVideoCountLI>();
        var inapp = cell.AddComponent<InAppItem>();
        var button = cell.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(item, "SetTextures"));
        // The videos-left label must stay a direct child of this node, because MainLocks takes the
        // label's parent as DoubleLockItem's lockObj.
        var videos = Kit.Node("Videos", cell);
        lockItem.videosLeftLabel = Kit.Label(videos, "Label");
        item.procentObj = Kit.Node("Procent", cell, false);
        item.procentLable = Kit.Label(item.procentObj, "Label");
        item.lght = new GameObject[0];
        inapp.InAppLocker = Kit.Button(cell, "InAppLocker", inapp, "OnButtonClick", false);

        // ScrollGrid reads this UIWidget from the scroll view, so it must be added first;
        // GetComponent would otherwise give null. Its 720 width is what GridResizer sizes cells
        // from.
        scroll.gameObject.AddComponent<UIWidget>().width = 720;
        var resizer = ScrollGrid(Kit.Node("Grid", scroll.gameObject), scroll, 3, 0.3f);

        var settings = Kit.Node("SelectItemsSettings").AddComponent<SelectItemsSettings>();
        settings.folder = "Pictures";
        // The item names p<i> and icon names p<i>a/p<i>b under each category name and the
        // "Pictures" folder use the names RegisterPictures registered. For example, Animals
        // picture 2 uses Pictures/Animals/p2a.
        for (int c = 0; c < Categories.Length; c++)
        {
            var list = new ListItemSettingsCBN { itemName = Categories[c] };
            for (int i = 0; i < PicturesIn(c); i++)
                list.settingsList.Add(new ItemSettingsCBN { itemName = "p" + i, activeIconName = "p" + i + "a", inactiveIconName = "p" + i + "b" });
            settings.selectItems.Add(list);
        }

        var select = m.select = Kit.Node("SelectGenerator").AddComponent<SelectGenerator>();
        select.lockItemPrefab = cell;
        select.gridScript = resizer;
        select.itemsSettings = settings;

        var middle = Kit.Node("MiddleMenu", m.main);
        var mm = middle.AddComponent<MiddleMenu>();
        // buttons[c] and the button's mode c share the category index, and every button's click
        // calls MiddleMenu.UpdateMenu.
        mm.buttons = new UI2DSprite[Categories.Length];
        for (int c = 0; c < Categories.Length; c++)
        {
            var b = Kit.Node(Categories[c], middle);
            b.AddComponent<BoxCollider>();
            b.AddComponent<MiddleMenuButton>().mode = c;
            mm.buttons[c] = b.AddComponent<UI2DSprite>();
            b.AddComponent<UIButton>().onClick.Add(new EventDelegate(mm, "UpdateMenu"));
        }
    }

    /// <summary>A grid in the menu's scroll view, its cells sized from the view's width by GridResizer.</summary>
    public static GridResizer ScrollGrid(GameObject go, UIScrollView scroll, int perLine, float size)
    {
        var grid = go.AddComponent<UIGrid>();
        grid.maxPerLine = perLine;
        var resizer = go.AddComponent<GridResizer>();
        resizer.grid = grid;
        resizer.scroll = scroll;
        resizer.widget = scroll.GetComponent<UIWidget>();
        resizer.items = new List<UI2DSprite>();
        resizer.itemsWidgets = new List<UIWidget>();
        // The chained assignment gives the size, width and height multipliers the same value.
        resizer.SizeMultiplier = resizer.WidthMultiplier = resizer.HeightMultiplier = size;
        return resizer;
    }

    /// <summary>
    /// MuteSound gets the on/off sprites and a looping music source, which starts playing at once.
    /// </summary>
    static void MainSound(MainRefs m)
    {
        var mute = Kit.Button(m.main, "Mute");
        mute.AddComponent<UI2DSprite>();
        var ms = mute.AddComponent<MuteSound>();
        ms.soundOn = Kit.Sprite("sound_on");
        ms.soundOff = Kit.Sprite("sound_off");
        ms.aSource = Kit.Add<AudioSource>(m.main, "Music");
        ms.aSource.loop = true;
        ms.aSource.clip = Kit.Clip("music", 30f);
        ms.aSource.Play();
    }

    /// <summary>
    /// MainLocks needs cellPrefab and rvc from earlier steps. MainAchievements looks up a
    /// QuizCategoriesHelper node by name, so whatever makes that node must run before it, and
    /// MainQuiz is called first.
    /// </summary>
    static void MainAreas(MainRefs m)
    {
        MainMake(m);
        MainLocks(m);
        MainQuiz(m);
        MainAchievements(m);
        MainRoulette(m);
        MainPoly(m);
        MainLanguage(m);
        MainSmallUI(m);
    }

    static partial void MainMake(MainRefs m);
    static partial void MainLocks(MainRefs m);
    static partial void MainAchievements(MainRefs m);
    static partial void MainRoulette(MainRefs m);
    static partial void MainQuiz(MainRefs m);
    static partial void MainPoly(MainRefs m);
    static partial void MainLanguage(MainRefs m);
    static partial void MainSmallUI(MainRefs m);
}

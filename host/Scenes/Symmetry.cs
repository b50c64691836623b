// The Symmetry scene: the mini board, the level prefabs of points to mirror (Resources "SymmetryPrefabs/..."), the level
// label, hints with their dialog, the win and congratulations dialogs, and a rewarded-video controller for paid hints.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string SymmetryLevels = "SymmetryPrefabs/Lvl (2\u04452) #";

    /// <summary>Pixels of UI space per world unit of the board plane, for the fov 60 camera 10 units away on a 1280 high screen.</summary>
    public const float BoardPixels = 640f / 5.773503f;

    /// <summary>The UI-space local position over the mini pattern's sequin at column c, row r (6 x 10, step 1).</summary>
    public static Vector3 OverCell(float c, float r) { return new Vector3(c - 2.5f, r - 4.5f, 0f) * BoardPixels; }

    /// <summary>Where UI points sit: 10 units before the UI camera, so the main camera maps them onto the board plane; NGUI's pixel scale.</summary>
    static GameObject PointsLayer(GameObject uiRoot, string name)
    {
        var layer = Kit.Node(name, uiRoot, new Vector3(0f, 0f, -90f));
        layer.transform.localScale = Vector3.one * (2f / 1280f);
        return layer;
    }

    /// <summary>Level n (1..99) asks to flip four sequins on the right half; level 0 is the training guide over level 1.</summary>
    public static Vector2[] SymmetryCells(int n)
    {
        var cells = new Vector2[4];
        for (int k = 0; k < 4; k++) cells[k] = new Vector2(3 + (n + k) % 3, 2 + n % 4 + k);
        return cells;
    }

    static void RegisterSymmetryLevels()
    {
        for (int n = 0; n < 100; n++)
        {
            var root = Kit.Prefab(SymmetryLevels.Substring(SymmetryLevels.IndexOf('/') + 1) + n);
            var level = root.AddComponent<SymmetryLevel>();
            level.mainSprite = Kit.Sprite2D(root, "Picture", Kit.Sprite("symmetry" + n));
            level.flipSprite = Kit.Sprite2D(level.mainSprite.gameObject, "Flip", Kit.Sprite("symmetry" + n + "_flip"));
            level.mainWidget = level.mainSprite;
            level.flipWidget = level.flipSprite;
            level.points = new System.Collections.Generic.List<Transform>();
            foreach (Vector2 c in SymmetryCells(n == 0 ? 1 : n))
            {
                var dot = Kit.Sprite2D(root, "Point " + level.points.Count, Kit.Sprite("dot"));
                dot.color = new Color(1f, 1f, 1f, 0f);
                dot.transform.localPosition = OverCell(c.x, c.y);
                level.points.Add(dot.transform);
            }
            if (n == 0)
            {
                level.isTrainingLevel = true;
                level.trainingPoint = Kit.Sprite2D(root, "Finger", Kit.Sprite("finger")).gameObject;
            }
            Resources.Register(SymmetryLevels + n, root);
        }
    }

    static void BuildSymmetry()
    {
        Camera cam = Cameras(out GameObject uiRoot, out GameObject uiCam);
        var sc = Board(cam);
        sc.GetComponentInParent<Segmenting>().pattern = Segmenting.Pattern.mini;
        if (!Resources.Load(SymmetryLevels + 0)) RegisterSymmetryLevels();
        MenuButton exit = MiniGameExit(uiRoot);

        var symGo = Kit.Node("Symmetry", null, false);
        var s = symGo.AddComponent<Symmetry>();
        s.mainCam = cam;
        s.UICam = uiCam;
        s.play = true;
        s.side1Color = new Color(0.3f, 0.5f, 0.9f);
        s.side2Color = Color.yellow;
        s.lvlContainer = PointsLayer(uiRoot, "Levels");
        s.levelLable = Kit.Label(uiRoot, "Level");
        var hint = Kit.Button(uiRoot, "Hint", s, "ShowHint");
        s.hintLabel = Kit.Label(hint, "Count", s.HintNumber.ToString());
        s.hintDialog = Dialog(uiRoot, "HintDialog", s, "ShowHintWithAd", "CloseHintDialog");
        s.winDialog = Kit.Node("WinDialog", uiRoot, false);
        s.bgTween = Kit.Add<UI2DSprite>(s.winDialog, "Bg").gameObject.AddComponent<TweenAlpha>();
        s.bgTween.from = 0f;
        s.dialogTween = Kit.Add<UIWidget>(s.winDialog, "Window").gameObject.AddComponent<TweenScale>();
        s.dialogTween.from = Vector3.one * 0.5f;
        Kit.Button(s.dialogTween.gameObject, "Next", s, "NextLevel");
        s.congratsDialog = Kit.Node("CongratsDialog", uiRoot, false);
        var ok = Kit.Button(s.congratsDialog, "Ok", s, "NextLevel");
        EventDelegate.Add(ok.GetComponent<UIButton>().onClick, () => { exit.UpdateMenu(); SceneManager.LoadSceneAsync("Main"); });

        SmallRvc(Kit.Node("RVCDialogs", uiRoot)).gameObject.SetActive(true);
        symGo.SetActive(true);
    }

    /// <summary>A mini-game's way back to Main (MenuButton's loading screen, then the scene) and the loading screen itself.</summary>
    static MenuButton MiniGameExit(GameObject uiRoot)
    {
        SceneLoading(uiRoot);
        var back = Kit.Button(uiRoot, "Back");
        var exit = back.AddComponent<MenuButton>();
        EventDelegate.Add(back.GetComponent<UIButton>().onClick, () => { exit.UpdateMenu(); SceneManager.LoadSceneAsync("Main"); });
        return exit;
    }
}

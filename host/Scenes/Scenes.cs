// The host's scenes, built in code as the game's scenes hold them: the real components with the fields their scripts read.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string Startup = "Startup";
    /// <summary>
    /// Ten colours, with white at both index 0 and index 7. PolyModel picks only indices 1 to 6,
    /// while RegisterQuiz cycles over the whole array.
    /// </summary>
    public static readonly Color[] Palette =
    {
        Color.white, new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.5f, 0.9f), Color.yellow, Color.green,
        new Color(1f, 0.5f, 0f), Color.magenta, Color.white, Color.black, Color.cyan
    };

    public static void Register()
    {
        // Layers 8 and 9 are named before any scene is built, so that NameToLayer("2DUI") in
        // Cameras resolves.
        LayerMask.DefineLayer(8, "2DUI");
        LayerMask.DefineLayer(9, "3DPhoto");
        Engine.RegisterScene(Startup, BuildStartup);
        foreach (string scene in new[] { "Main", "Quiz", "Symmetry", "Couple", "Helix", "ColorsByNumbers", "PolyByNumbers", "Benchmark03" })
        {
            // Finds a static method named "Build" plus the scene name, public or not; "Quiz", for
            // example, finds BuildQuiz. A name with no such method returns null and is skipped.
            // CreateDelegate needs a parameterless void method.
            var build = typeof(Scenes).GetMethod("Build" + scene, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (build != null) Engine.RegisterScene(scene, (System.Action)System.Delegate.CreateDelegate(typeof(System.Action), build));
        }
        Resources.Register("default", Kit.Texture("default"));
        // Each sequin and board sound is registered under "Sounds/" as a 0.2 s clip.
        foreach (string s in new[] { "sequin1", "sequin2", "sequin3", "sequin4", "loop", "start", "success", "deny" })
            Resources.Register("Sounds/" + s, Kit.Clip(s, 0.2f));
    }

    /// <summary>
    /// The start-up scene holds the ad service, a loading screen labelled "Loading", and
    /// LoadLevelOnStartAsync aimed at "Main".
    /// </summary>
    static void BuildStartup()
    {
        var root = Kit.Node("Startup");
        var ads = Kit.Node("AdMob");
        ads.AddComponent<AdMob>();
        var loading = Kit.Add<LoadingScreen>(root, "LoadingScreen");
        loading.label = Kit.Label(loading.gameObject, "Label", "Loading");
        var load = root.AddComponent<LoadLevelOnStartAsync>();
        load.levelName = "Main";
    }

    /// <summary>The cameras every scene after start-up has (the board's perspective camera and NGUI's camera), and the ad service if none lives on.</summary>
    public static Camera Cameras(out GameObject uiRoot, out GameObject uiCam)
    {
        // Unity's bool test on Instance also treats a destroyed instance as absent.
        if (!AdMob.Instance) Kit.Node("AdMob").AddComponent<AdMob>();
        // The board camera sits at z = -10 and is tagged so that Camera.main finds it.
        var main = Kit.Node("Main Camera", null, new Vector3(0f, 0f, -10f));
        main.tag = "MainCamera";
        var cam = main.AddComponent<Camera>();
        cam.fieldOfView = 60f;
        uiRoot = Kit.Node("UI Root");
        uiRoot.layer = LayerMask.NameToLayer("2DUI");
        // The NGUI camera sits under the UI root at z = -100 and is orthographic with size 1.
        uiCam = Kit.Node("Camera", uiRoot, new Vector3(0f, 0f, -100f));
        var ui = uiCam.AddComponent<Camera>();
        ui.orthographic = true;
        ui.orthographicSize = 1f;
        uiCam.AddComponent<UICamera>();
        return cam;
    }

    /// <summary>
    /// The sequins board: Segmenting's patterns (default and mini) of sequins, each with two faces and two shadows, a box
    /// and a sphere collider; SequinsController on the full-screen panel; the sounds the flips play.
    /// </summary>
    public static SequinsController Board(Camera cam, int columns = 12, int rows = 20)
    {
        var board = Kit.Node("Board");
        var seg = board.AddComponent<Segmenting>();
        seg.mat1 = Kit.Material("Side0");
        seg.mat2 = Kit.Material("Side1");
        seg.mat3 = Kit.Material("Shadow0");
        seg.mat4 = Kit.Material("Shadow1");
        // The default pattern is columns by rows at a 0.5 step, and the mini pattern is half the
        // counts at a step of 1. With the defaults, 12x20 at 0.5 and 6x10 at 1 both span 6 by 10
        // units. Integer division drops an odd remainder, so 13 columns would become 6.
        seg.patterns = new[] { Pattern(board, "Pattern", columns, rows, 0.5f, seg), Pattern(board, "PatternMini", columns / 2, rows / 2, 1f, seg) };

        var panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.SetParent(board.transform, false);
        var rt = (RectTransform)panel.transform;
        // The panel spans columns * 0.5 by rows * 0.5, the same extent as the default pattern, for
        // example 6 by 10 with the defaults.
        rt.sizeDelta = new Vector2(columns * 0.5f, rows * 0.5f);
        var sc = panel.AddComponent<SequinsController>();
        sc.main = rt;
        sc.cam = cam;
        // The controller is given only the default pattern, patterns[0], as its sequins parent.
        sc.sequinsParent = seg.patterns[0];
        sc.maxFingers = 2;
        sc.distance = 0.35f;
        sc.z = 1f;
        sc.z1 = 0.5f;
        sc.loopSound = Kit.Clip("loop", 2f);
        sc.startSound = Kit.Clip("start");

        // Each call to Board creates its own Sound node with two clips per sequin sound set.
        var ssc = Sound().AddComponent<SequinsSoundController>();
        ssc.sequinsSounds = new[] { Kit.Clip("sequin1", 0.2f), Kit.Clip("sequin2", 0.2f) };
        ssc.sequins2Sounds = new[] { Kit.Clip("sequin3", 0.2f), Kit.Clip("sequin4", 0.2f) };
        return sc;
    }

    /// <summary>The scene's hidden loading screen and the SceneController that shows it before a scene change.</summary>
    public static void SceneLoading(GameObject uiRoot)
    {
        // The loading screen starts inactive, and SceneController holds the reference to it.
        var loading = Kit.Add<LoadingScreen>(uiRoot, "LoadingScreen", false);
        loading.label = Kit.Label(loading.gameObject, "Label", "Loading");
        Kit.Node("SceneController").AddComponent<SceneController>().loadingScreen = loading;
    }

    /// <summary>SoundPlayer with its one-shot and loop sources.</summary>
    public static GameObject Sound()
    {
        var sound = Kit.Node("Sound");
        var sp = sound.AddComponent<SoundPlayer>();
        sp.oneShotSoundsSource = Kit.Add<AudioSource>(sound, "OneShots");
        sp.loopSoundSource = Kit.Add<AudioSource>(sound, "Loop");
        sp.loopSoundSource.loop = true;
        // sources lists the one-shot source first and the looping source second.
        sp.sources = new[] { sp.oneShotSoundsSource, sp.loopSoundSource };
        return sound;
    }

    /// <summary>A mini-game's RewardedVideoController: no lock lists, only the labels and dialogs its Awake and videos use.</summary>
    public static RewardedVideoController SmallRvc(GameObject dialogs)
    {
        // The node starts inactive, so callers can set further fields before activating it. Every
        // dialog is created hidden under the given node.
        var rvcGo = Kit.Node("RVC", null, false);
        var rvc = rvcGo.AddComponent<RewardedVideoController>();
        rvc.noLockItems = true;
        rvc.rewardAmountLabel = Kit.Label(dialogs, "RewardAmount");
        rvc.rewardAmountLabelFree = Kit.Label(dialogs, "RewardAmountFree");
        rvc.simpleLockDialogUI = Kit.Node("SimpleLockDialog", dialogs, false);
        rvc.shopLockDialogUI = Kit.Node("ShopLockDialog", dialogs, false);
        rvc.shopChoiceLockDialogUI = Kit.Node("ShopChoiceDialog", dialogs, false);
        rvc.rewardDialogUI = Kit.Node("RewardDialog", dialogs, false);
        rvc.rewardDialogUIFree = Kit.Node("RewardDialogFree", dialogs, false);
        rvc.successSound = Kit.Clip("success");
        rvc.denySound = Kit.Clip("deny");
        return rvc;
    }

    /// <summary>
    /// The quad is cached in a static field and shared by every face's MeshFilter. It is rebuilt
    /// only when the cached mesh tests false, as it does after being destroyed.
    /// </summary>
    static Mesh quad;
    static Mesh Quad()
    {
        if (quad) return quad;
        quad = new Mesh { name = "Quad" };
        // A unit square centred on the origin in the x-z plane at y = 0, made of two triangles
        // whose UVs map each corner to the texture's corner.
        quad.vertices = new[] { new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, 0.5f), new Vector3(-0.5f, 0f, 0.5f) };
        quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
        quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        return quad;
    }

    static GameObject Pattern(GameObject board, string name, int columns, int rows, float step, Segmenting seg)
    {
        var root = Kit.Node(name, board);
        // Every sequin gets this same rotation, assigned as its world rotation rather than its
        // local one.
        Quaternion flat = new Quaternion(0f, 0.7071068f, 0.7071068f, 0f);
        for (int y = 0; y < rows; y++)
            for (int x = 0; x < columns; x++)
            {
                // Positions are centred on the pattern root. With 12 columns at step 0.5, x = 0
                // gives (0 - 5.5) * 0.5 = -2.75 and x = 11 gives 2.75.
                var go = Kit.Node("Sequin " + y + " " + x, root, new Vector3((x - (columns - 1) / 2f) * step, (y - (rows - 1) / 2f) * step, 0f));
                go.transform.localScale = Vector3.one * step;
                go.transform.rotation = flat;
                go.tag = "Sequin";
                var s = go.AddComponent<Sequin>();
                // Indices run row by row; with 12 columns, row 1 and column 0 give 12.
                s.index = y * columns + x;
                // Side 0 and shadow 0 are turned 180 degrees about z and start active, while side
                // 1 and shadow 1 are unturned and inactive. Each sequin therefore starts with its
                // side-0 objects shown.
                s.sides = new[] { Face(go, "Side0", seg.mat1, 180f, true), Face(go, "Side1", seg.mat2, 0f, false) };
                s.shadows = new[] { Face(go, "Shadow0", seg.mat3, 180f, true), Face(go, "Shadow1", seg.mat4, 0f, false) };
                s.materials = new[] { seg.mat1, seg.mat2 };
                // The box collider is thin in y to match the flat quad faces. The sphere collider
                // is added but disabled.
                go.AddComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
                go.AddComponent<SphereCollider>().enabled = false;
            }
        return root;
    }

    static GameObject Face(GameObject sequin, string name, Material mat, float turn, bool active)
    {
        var face = Kit.Node(name, sequin, active);
        face.transform.localRotation = Quaternion.Euler(0f, 0f, turn);
        face.AddComponent<MeshFilter>().sharedMesh = Quad();
        face.AddComponent<MeshRenderer>().sharedMaterial = mat;
        return face;
    }
}

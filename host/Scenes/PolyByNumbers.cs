// The PolyByNumbers scene: the model PolyGameScript loads (Resources "PolyByNumbers/Category{c}_Item{i}": triangle parts
// round a centre), the part buttons UIButtonsGeneratorNew makes with thumbnails from its photo camera, the orbit camera
// and face picker, hints with their timer and video offer, the stop / start buttons of the finished model, the
// achievements the scene counts, and the way back to Main.
using System.Collections.Generic;
using PolyPaint;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Model (c, i): 3 to 5 triangles fanned round the origin in the x-y plane, each a part.</summary>
    static GameObject PolyModel(int c, int i)
    {
        var root = Kit.Prefab("Category" + c + "_Item" + i);
        var level = root.AddComponent<Level>();
        level.activeMaterial = Kit.Material("Painted", Palette[1 + (c + i) % 6]);
        level.inactiveMaterial = Kit.Material("Unpainted", Color.white);
        int n = 3 + (c + i) % 3;
        for (int k = 0; k < n; k++)
        {
            float a = 2f * Mathf.PI * k / n, b = 2f * Mathf.PI * (k + 1) / n;
            var part = Kit.Node("Part" + k, root);
            var mesh = new Mesh { name = "Triangle" + k };
            mesh.vertices = new[] { Vector3.zero, new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * 1.5f, new Vector3(Mathf.Cos(b), Mathf.Sin(b)) * 1.5f };
            mesh.triangles = new[] { 0, 1, 2 };
            part.AddComponent<MeshFilter>().sharedMesh = mesh;
            part.AddComponent<MeshRenderer>().sharedMaterial = level.inactiveMaterial;
            part.AddComponent<MeshCollider>();
            part.AddComponent<Part>().index = k;
        }
        return root;
    }

    static void BuildPolyByNumbers()
    {
        int cat = PlayerPrefs.GetInt("PolyByNumbersCategory"), index = PlayerPrefs.GetInt("PolyByNumbersIndex");
        string model = "PolyByNumbers/Category" + cat + "_Item" + index;
        if (!Resources.Load(model)) Resources.Register(model, PolyModel(cat, index));

        Camera cam = Cameras(out GameObject uiRoot, out GameObject uiCam);
        var orbit = cam.gameObject.AddComponent<MouseOrbitZoom>();
        orbit.target = Kit.Node("Target").transform;
        cam.gameObject.AddComponent<UserFacePicker>().raycastCamera = cam;

        Sound();

        // The part button: a press holds it over the model; its icon (a thumbnail) sits in a drag holder; its number.
        var button = Kit.Prefab("PartButton");
        button.AddComponent<BoxCollider>();
        var tbs = button.AddComponent<TrianglesButtonScript>();
        var trigger = button.AddComponent<UIEventTrigger>();
        trigger.onPress.Add(new EventDelegate(tbs, "onDragDown"));
        trigger.onRelease.Add(new EventDelegate(tbs, "onDragUp"));
        Kit.Add<UITexture>(Kit.Node("Drag", button), "Icon").gameObject.AddComponent<TrianglesItemScript>().enabled = false;
        Kit.Label(button, "Number");

        var buttons = Kit.Node("Buttons", uiRoot);
        var table = Kit.Add<UITable>(buttons, "Table");
        table.columns = 1;
        Kit.Node("UIButtonsGenerator").AddComponent<UIButtonsGenerator>();
        var photo = Kit.Node("Photo", null, new Vector3(100f, 0f, 0f));
        var gen = photo.AddComponent<UIButtonsGeneratorNew>();
        gen.buttonsContainer = table.gameObject;
        gen.userUIItem = button;
        gen.photoContainer = Kit.Node("Container", photo);
        gen.camera = Kit.Node("Camera", photo).AddComponent<Camera>();
        gen.camera.orthographic = true;
        gen.camera.targetTexture = new RenderTexture(64, 64, 24);

        var pgs = Kit.Node("PolyGameScript").AddComponent<PolyGameScript>();
        var number = pgs.numberPrefab = Kit.Prefab("Number");
        number.AddComponent<TextMesh>();
        pgs.numbersColor = Color.black;
        pgs.numberSizeBorders = new Vector2(0.05f, 0.2f);
        pgs.sucsessItemSound = Kit.Clip("poly_part");
        pgs.gameOverSound = Kit.Clip("poly_done");
        pgs.gameMusic = Kit.Clip("poly_music", 30f);
        pgs.hintMaterial = Kit.Material("Hint", Color.green);
        pgs.parent = Kit.Node("Model");
        pgs.maxTimeToSucsess = 0.5f;
        pgs.stopButton = Kit.Node("StopButton", uiRoot, false);
        Kit.Button(pgs.stopButton, "Stop", pgs, "StopMachine");
        Kit.Button(pgs.stopButton, "Start", pgs, "StartMachine");
        var hintsUI = Kit.Node("Hints", uiRoot);
        pgs.switchObjects = new[] { buttons, hintsUI };

        var save = Kit.Node("SaveController").AddComponent<SaveController>();
        save.TestButton = Kit.Node("TestButton", uiRoot, false);

        // Started after the level, so a hint count at the cap keeps the video offer off (SaveController.Init turns it on).
        var hints = Kit.Node("PolyByNumbersHints").AddComponent<PolyByNumbersHints>();
        hints.timer = new Timer { hintTime = 10f, ShowHint4AdDelay = 20f, ShowHint4AdTime = 5f };
        var hint = Kit.Button(hintsUI, "Hint", hints, "TakeHint");
        hints.button = hint.AddComponent<UI2DSprite>();
        hints.buttonSprites = Kit.Sprites("hint_off", "hint_on");
        hints.hintpingponganim = hint.AddComponent<TweenScale>();
        hints.hintpingponganim.style = UITweener.Style.PingPong;
        hints.hintpingponganim.to = Vector3.one * 1.2f;
        hints.hintpingponganim.enabled = false;
        hints.hintLable = Kit.Label(hint, "Count");
        hints.timerLable = Kit.Label(hintsUI, "Timer");
        hints.HintForAd = Kit.Button(hintsUI, "HintForAd", hints, "OpenAdDialog", false);
        hints.HintForAd.AddComponent<TweenScaleAnimation>().OnFinished = new List<EventDelegate>();
        hints.HintForAdDialog = Dialog(hintsUI, "HintForAdDialog", hints, "AdDialogYes", "CloseAdDialog");

        var rvcGo = Kit.Node("RVC");
        var rvc = rvcGo.AddComponent<RewardedVideoController>();
        rvc.noLockItems = true;
        rvc.rewardAmountLabel = Kit.Label(rvcGo, "RewardAmount");
        rvc.rewardAmountLabelFree = Kit.Label(rvcGo, "RewardAmountFree");
        foreach (string d in new[] { "simpleLockDialogUI", "shopLockDialogUI", "shopChoiceLockDialogUI", "rewardDialogUI", "rewardDialogUIFree" })
            typeof(RewardedVideoController).GetField(d).SetValue(rvc, Kit.Node(d, rvcGo, false));
        rvc.successSound = Kit.Clip("success");
        rvc.denySound = Kit.Clip("deny");

        PolyAchievements(uiRoot);
        MiniGameExit(uiRoot);
    }

    /// <summary>
    /// The scene's AchieveManager: Main's list less the achievements whose Init rebuild reads Main's lock lists and quiz
    /// menu; and the helper that tells whether every category has a finished model.
    /// </summary>
    static void PolyAchievements(GameObject uiRoot)
    {
        SceneAchievements(uiRoot, r => !r.StartsWith("Quiz") && !r.StartsWith("BuyAll"));
        Kit.Node("ColorsByNumbersHelper").AddComponent<ColorsByNumbersHelper>();
    }
}

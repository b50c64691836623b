// The Main scene's small pieces: the screen fader, the Play button's pop that closes the menu, the wheel button's pulse,
// the mini-games tab (its Tab sprite and a glow that blinks until it is first used), the colours-by-numbers tab's "new"
// banner, the rate button, the photo switch icon, the interstitial on leaving a picture, the frame-rate label, the logo's
// tilt, the gyro on the sequins' materials and the iOS lock lists' editor helper. Also ColorsByNumbers' number camera and
// its palette editor helper, and the Benchmark03 scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public const string RateUrl = "https://example.com/rate";

    static partial void MainSmallUI(MainRefs m)
    {
        var fader = Kit.Sprite2D(m.uiRoot, "ScreenFader");
        fader.width = 720;
        fader.height = 1280;
        fader.alpha = 0f;
        fader.gameObject.AddComponent<TweenAlpha>().enabled = false;
        fader.gameObject.AddComponent<ScreenFader>();

        var play = m.menu.transform.Find("Play").gameObject.AddComponent<TweenButton>();
        play.midleSize = 0.9f;
        play.speed = 0.1f;
        play.setActiveStateOnFinished = new[] { m.menu };
        play.OnFinished = new List<EventDelegate>();
        m.main.transform.Find("WheelBtn").gameObject.AddComponent<TweenScaleAnimation>().OnFinished = new List<EventDelegate>();

        Transform tabs = m.main.transform.Find("Tabs");
        var mini = tabs.Find("MiniGames").gameObject;
        var tab = mini.AddComponent<Tab>();
        tab.spriteOff = mini.GetComponent<UI2DSprite>().sprite2D;
        tab.spriteOn = Kit.Sprite("MiniGames_on");
        foreach (Transform t in tabs) t.GetComponent<UIButton>().onClick.Add(new EventDelegate(tab, t == mini.transform ? "TabSetActive_True" : "TabSetActive_False"));
        var glow = Kit.Sprite2D(mini, "Glow", Kit.Sprite("glow"));
        glow.alpha = 0f;
        var blink = glow.gameObject.AddComponent<TweenAlphaReverser>();
        blink.duration = 0.5f;
        var once = mini.AddComponent<SingleTimeAnimations>();
        once.tas = new[] { blink };
        mini.GetComponent<UIButton>().onClick.Add(new EventDelegate(once, "RemoveAnimation"));

        var cbnTab = tabs.Find("ColorsByNumbers").GetComponent<UIButton>();
        var banner = Kit.Sprite2D(cbnTab.gameObject, "New", Kit.Sprite("new")).gameObject.AddComponent<NewBannerSingleTime>();
        banner.prefPrefix = "ColorsByNumbers";
        cbnTab.onClick.Add(new EventDelegate(banner, "RemoveBanner"));

        Kit.Button(m.menu, "Rate").AddComponent<OpenUrl>().andoidURL = RateUrl;
        m.gameView.transform.Find("Back").gameObject.AddComponent<ShowIntBannerOnClick>();
        var sw = m.uiRoot.transform.Find("Photo/Switch").gameObject;
        var cs = sw.AddComponent<ChangeSprite>();
        cs.sprites = Kit.Sprites("switch_a", "switch_b");
        cs.btn = Kit.Sprite2D(sw, "Icon", cs.sprites[0]);
        sw.GetComponent<UIButton>().onClick.Add(new EventDelegate(cs, "Change"));

        var fps = Kit.Node("FPS", m.uiRoot);
        fps.AddComponent<FpsCounter>().lable = fps.AddComponent<UnityEngine.UI.Text>();
        m.menu.transform.Find("Language/Logo").gameObject.AddComponent<Acceleration>();
        m.sc.transform.parent.gameObject.AddComponent<SetRotation>();
        // The iOS lock lists' editor helper, its context items run by `call`; forceApply stays off outside an iOS build.
        m.rvc.gameObject.AddComponent<RVC_DataChangerIOS>().rvc = m.rvc;
    }

    /// <summary>ColorsByNumbers: the numbers' camera stops just short of the board; the editor helper's picture and materials.</summary>
    static void CbnSmallUI(Camera numbers, Segmenting seg, ColorsByNumbers cbn, string picture)
    {
        var nc = numbers.gameObject.AddComponent<NumberCameraDistanceUpdater>();
        nc.target = seg.def.transform;
        nc.offset = 0.05f;
        var ec = Kit.Node("EditorController").AddComponent<EditorController>();
        ec.obj = seg.def;
        ec.tex = Resources.Load(picture) as Texture2D;
        ec.materials = cbn.materials;
        ec.color = Color.white;
    }

    /// <summary>TextMesh Pro's example: one Benchmark03 of each spawn type, a placeholder font for the TextMesh labels.</summary>
    static void BuildBenchmark03()
    {
        var font = new Font("bench") { material = Kit.Material("bench") };
        for (int type = 0; type < 2; type++)
        {
            var b = Kit.Node("Benchmark" + type).AddComponent<TMPro.Examples.Benchmark03>();
            b.SpawnType = type;
            b.TheFont = font;
        }
    }
}

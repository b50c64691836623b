/*
 * Covers smaller UI and editor pieces: the screen fader's alpha curves, tab glow and banners,
 * two-stage button scaling, ads and the rate link, tilt, gyro and FPS, particles under paused
 * time, best-score kinds, a text benchmark scene, the iOS data changer and the editor controller's
 * one-shot flags. Each test starts a scene with Play.Start, acts through Play.Do commands or
 * direct field writes, and advances time with Engine.Frames. The editor tests set a bool through a
 * "set" command and then read what that action left behind on the scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ScreenFaderPlayDirection;

public class SmallUITests
{
    const string Tabs = "UI Root/Main/Tabs/";
    static void Click(string path) { Play.Do("click " + path); }
    static float Alpha(string path) { return Play.Get<UI2DSprite>(path).alpha; }
    static string Sprite(string path) { return Play.Get<UI2DSprite>(path).sprite2D.name; }
    static float Scale(string path) { return Play.Find(path).transform.localScale.x; }

    [Fact]
    public void FaderCurvesAndDirections()
    {
        Play.Start("Main");
        const string F = "UI Root/ScreenFader";
        // Each tuple holds a direction, a duration argument, the alpha expected at the start and
        // the alpha expected midway. In the two rows with a mid value of 0.5, the fade runs one
        // way and ends at 1 − start. In the other two rows, the fade goes out and back and ends
        // where it started.
        foreach (var (dir, time, start, mid) in new[] { (FadeInOut, 1f, 0f, 1f), (FadeOutIn, -1f, 1f, 0f), (FadeOut, 0.5f, 1f, 0.5f), (FadeIn, -1f, 0f, 0.5f) })
        {
            ScreenFader.PlayTween(dir, time);
            Assert.Equal(start, Alpha(F), 2);
            // The one-way fades are checked near their midpoint after 8 frames. The out-and-back
            // fades are checked at their turning point after 15 frames.
            Engine.Frames(mid == 0.5f ? 8 : 15);
            Assert.InRange(Alpha(F), mid - 0.1f, mid + 0.1f);
            Engine.Frames(16);
            Assert.Equal(mid == 0.5f ? 1f - start : start, Alpha(F), 2);
        }
        Play.NoErrors();
    }

    [Fact]
    public void GlowAndBannerUntilFirstUse()
    {
        Play.Start("Main", 1);
        const string G = Tabs + "MiniGames/Glow", New = Tabs + "ColorsByNumbers/New";
        for (int i = 0; i < 4; i++)
        {
            // The glow alternates between alpha 1 and alpha 0. Its first peak comes 13 frames in,
            // and each later change comes after 15 frames.
            Engine.Frames(i == 0 ? 13 : 15);
            Assert.Equal(i % 2 == 0 ? 1f : 0f, Alpha(G), 3);
        }
        Click(Tabs + "MiniGames");
        Assert.Equal("MiniGames_on", Sprite(Tabs + "MiniGames"));
        Click(Tabs + "ColorsByNumbers");
        Assert.Null(Host.Find(New));

        // Restarting with kept data shows that the glow and the banner stay off once each tab has
        // been used.
        Play.Start("Main", 40, keepData: true);
        Assert.Equal(0f, Alpha(G));
        Assert.Null(Host.Find(New));
        Play.NoErrors();
    }

    [Fact]
    public void ButtonsScaleInTwoStagesRateAdAndSwitchIcon()
    {
        Play.Start("Main", 60);
        Click("UI Root/Main/MenuBtn");
        Click("UI Root/Menu/Rate");
        Assert.Contains(Scenes.RateUrl, Application.OpenedUrls);
        Click("UI Root/Menu/Play");
        Engine.Frames(2);
        // The pressed button shrinks to 0.9 first, and five frames later the menu has closed.
        Assert.Equal(0.9f, Scale("UI Root/Menu/Play"), 3);
        Engine.Frames(5);
        Assert.False(Play.Find("UI Root/Menu").activeSelf);
        const string W = "UI Root/Main/WheelBtn";
        int done = 0;
        Play.Get<TweenScaleAnimation>(W).OnFinished.Add(new EventDelegate(() => done++));
        Click(W);
        Engine.Frames(2);
        Assert.Equal(0.7f, Scale(W), 3);
        Engine.Frames(5);
        // The wheel button dips to 0.7 and returns to 1, and its OnFinished callback fires exactly
        // once.
        Assert.Equal((1f, 1), (Scale(W), done));

        Click("UI Root/Main/Scroll/Grid/LockItemRegular1");
        int ads = AdMob.InterstitialsShown;
        Click("UI Root/GameView/Back");
        // Leaving a game view through Back shows exactly one interstitial.
        Assert.Equal(ads + 1, AdMob.InterstitialsShown);

        Click(Tabs + "Make");
        Click("UI Root/Main/Scroll/MakeGrid/Photo");
        // Each click on Switch toggles the icon, so it reads a, then b, then a again.
        foreach (string icon in new[] { "switch_a", "switch_b", "switch_a" })
        {
            Assert.Equal(icon, Sprite("UI Root/Photo/Switch/Icon"));
            Click("UI Root/Photo/Switch");
        }
        Play.NoErrors();
    }

    [Fact]
    public void TiltGyroFpsAndParticles()
    {
        Play.Start("Main");
        Click("UI Root/Main/MenuBtn");
        Assert.Equal(30f, float.Parse(Play.Get<UnityEngine.UI.Text>("UI Root/FPS").text), 3);
        Play.Do("tilt 0.5 0 -1");
        Play.Do("gyro 10 20 0");
        Engine.Frames(1);
        // A tilt of 0.5 is expected to turn the logo to 15 degrees about x.
        Assert.Equal(15f, Play.Find("UI Root/Menu/Language/Logo").transform.eulerAngles.x, 2);
        // The gyro input (10, 20, 0) is expected to produce a shader rotation of Euler(20, 40, 0).
        Assert.True(Segmenting.I.mat4.GetMatrix("_Rotation").rotation == Quaternion.Euler(20f, 40f, 0f));

        var ps = new GameObject("Sparks", typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(ParticleNoTimeScale)).GetComponent<ParticleSystem>();
        Engine.Frames(15);
        // With the ParticleNoTimeScale component attached, the system's time stays at 0 while
        // timeScale is normal. Once timeScale is 0, it advances by 0.5 over 15 frames.
        Assert.Equal(0f, ps.time);
        Time.timeScale = 0f;
        Engine.Frames(15);
        Assert.Equal(0.5f, ps.time, 3);
    }

    static BestScore Best(ScoreType type)
    {
        // All fields are filled in before SetActive(true), and one frame is then run, so the
        // component's enable and start code sees them. One label serves as all three score labels.
        var go = Kit.Node("Best", null, false);
        var b = go.AddComponent<BestScore>();
        b.scoreType = type;
        b.bestScoreLabel = b.endGameScoreLabel = b.currentScoreLabel = Kit.Label(go, "Score");
        go.SetActive(true);
        Engine.Frames(1);
        return b;
    }

    [Fact]
    public void BestScoreKindsAndBenchmarkLabels()
    {
        Play.Start("Couple", 0);
        var b = Best(ScoreType.BestTime);
        Assert.Equal("--:--", b.bestScoreLabel.text);
        // BestTime keeps the lowest value. Of 125 and 130 it keeps 125, shown as 02:05 (2 minutes
        // 5 seconds), and a later 200 does not replace it.
        b.SaveRecords(125);
        b.SaveRecords(130);
        b = Best(ScoreType.BestTime);
        Assert.Equal("02:05", b.bestScoreLabel.text);
        b.SaveRecords(200);
        Assert.Equal(125, PlayerPrefs.GetInt("BestScore"));
        b.SaveRecords(100);
        // All kinds share the "BestScore" key. After BestTime stored 100, Score shows 100 and
        // keeps the highest value, so 50 is ignored and 300 stays ahead of 200.
        b = Best(ScoreType.Score);
        Assert.Equal("100", b.bestScoreLabel.text);
        b.SaveRecords(50);
        Assert.Equal(100, PlayerPrefs.GetInt("BestScore"));
        b.SaveRecords(300);
        b.SaveRecords(200);
        b.UpdateCurrentScore(7, 9);
        // The end-game label shows the second argument of UpdateCurrentScore.
        Assert.Equal("SCORE: 9", b.endGameScoreLabel.text);
        b = Best(ScoreType.TotalScore);
        b.SaveRecords(5);
        b.SaveRecords(10);
        // TotalScore adds each result to the stored value: 300 + 5 + 10 = 315.
        Assert.Equal((315, 315), (PlayerPrefs.GetInt("BestScore"), b.bestScore));

        Play.Start("Benchmark03", 1);
        Font font = Play.Get<TMPro.Examples.Benchmark03>("Benchmark1").TheFont;
        var pro = Object.FindObjectsOfType<TMPro.TextMeshPro>();
        var meshes = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal((12, 12), (pro.Length, meshes.Length));
        // The benchmark scene is expected to create 12 TextMeshPro and 12 TextMesh objects, all
        // showing "@". Each TextMesh uses the benchmark font's material.
        Assert.All(pro, t => Assert.True(t.text == "@" && t.fontSize == 96f));
        Assert.All(meshes, t => Assert.True(t.text == "@" && t.GetComponent<Renderer>().sharedMaterial == font.material));
    }

    [Fact]
    public void EditorHopAndNumberCamera()
    {
        Play.Start("ColorsByNumbers", 5);
        var cbn = ColorsByNumbers.Instance;
        Assert.Equal(9.95f, cbn.secCam.farClipPlane, 3);
        var ec = Play.Get<EditorController>("EditorController");
        var red = new Color(0.6f, 0.1f, 0.1f);
        var tex = Kit.Texture("editor");
        // Fills a block 4 pixels wide and 8 tall with red.
        for (int i = 0; i < 32; i++) tex.SetPixel(i % 4, i / 4, red);
        Resources.Register("editor", tex);
        Play.Do("set EditorController EditorController.tex editor");
        Play.Do("set EditorController EditorController.hop true");
        Sequin left = Play.Get<Sequin>("Board/Pattern/Sequin 2 0"), right = Play.Get<Sequin>("Board/Pattern/Sequin 2 7");
        // The editor is expected to yield two colours, grey and red, with one picker. The hop flag
        // reads false again afterwards, so it acts as a one-shot trigger.
        Assert.Equal(new[] { new Color(0.5f, 0.5f, 0.5f), red }, cbn.colors);
        Assert.Single(cbn.pickers);
        Assert.Equal("2", left.number.GetComponent<TextMesh>().text);
        Assert.True(right.isBackground && !left.isBackground && !ec.hop);
        Assert.True(cbn.materials[0].color == Color.white && !cbn.materials[0].GetTexture("_SecondTex"));
        Play.NoErrors();
    }

    [Fact]
    public void EditorLevelFlags()
    {
        Play.Start("Symmetry", 5);
        var s = Symmetry.I;
        var ec = Kit.Node("Editor").AddComponent<EditorController>();
        ec.symScr = ec.symmetry = s;
        ec.dot = Kit.Sprite("editor_dot");
        s.lvl = new List<GameObject>();
        foreach (Transform t in s.lvlContainer.transform) s.lvl.Add(t.gameObject);
        Play.Do("set Editor EditorController.createLvl true");
        foreach (GameObject l in s.lvl)
            Assert.Equal(l.transform.childCount - 1, System.Array.FindAll(l.GetComponentsInChildren<UI2DSprite>(), u => u.sprite2D == ec.dot).Length);

        ec.objects = new[] { s.lvl[0] };
        Play.Do("set Editor EditorController.disabledChild true");
        // With disabledChild set, an entry keeps its sprite enabled only if it has children of its
        // own.
        foreach (Transform t in s.lvl[0].transform) Assert.Equal(t.childCount > 0, t.GetComponent<UI2DSprite>().enabled);
        var w = Kit.Sprite2D(Kit.Add<UIWidget>(null, "Parent").gameObject, "W");
        w.width = 50;
        w.transform.localPosition = new Vector3(-25f, 10f, 0f);
        ec.objects = new[] { w.gameObject };
        Play.Do("set Editor EditorController.setAnchor true");
        // A 50-wide widget at x = −25, y = 10 is expected to get relative anchors of 0, 0.1, 0.5
        // and 1.1 (left, bottom, right, top).
        Assert.Equal(new[] { 0f, 0.1f, 0.5f, 1.1f }, new[] { w.leftAnchor.relative, w.bottomAnchor.relative, w.rightAnchor.relative, w.topAnchor.relative });

        GameObject last = s.lvl[1];
        Play.Do("set Editor EditorController.spriteCounter 5");
        Play.Do("set Editor EditorController.deleteLast true");
        Assert.True(last == null && s.lvl.Count == 1);
        // deleteLast destroys the last level and leaves createdCounter at 0 and spriteCounter at
        // 3, down from 5. reset then empties the levels and sets spriteCounter to −1.
        Assert.Equal((0, 3), (ec.createdCounter, ec.spriteCounter));
        Play.Do("set Editor EditorController.reset true");
        Assert.Empty(s.lvl);
        Assert.Equal((0, -1), (ec.createdCounter, ec.spriteCounter));
        Assert.False(ec.createLvl || ec.setAnchor || ec.reset);
    }

    [Fact]
    public void IosChangerSwapsAndCopies()
    {
        Play.Start("Main", 1);
        var go = Kit.Node("RVC iOS", null, false);
        var rvc = go.AddComponent<RewardedVideoController>();
        rvc.noLockItems = true;
        rvc.rewardAmountLabel = rvc.rewardAmountLabelFree = Kit.Label(go, "Reward");
        rvc.itemsRewardMultiplier = new[] { 1f, 2f };
        var ios = new List<ListOfList> { new ListOfList { startingIndex = 1, listItems = { new ListItem(), new ListItem() } } };
        var ch = Kit.Node("Changer").AddComponent<RVC_DataChangerIOS>();
        ch.rvc = rvc;
        ch.forceApply = true;
        ch.lockItemsIOS = ios;
        go.SetActive(true);
        // With forceApply set, enabling the controller gives it the iOS list itself, not a copy.
        // Numbering starts from startingIndex, so the second entry gets index 2, and it gets
        // multiplier 2.
        Assert.Same(ios, rvc.lockItems);
        Assert.Equal((2, 2f), (ios[0].listItems[1].itemIndex, ios[0].listItems[1].multiplier));

        var all = Play.Get<RewardedVideoController>("RVC").lockItems;
        ch = Play.Get<RVC_DataChangerIOS>("RVC");
        // GetItemsFromRVC makes the changer share the controller's list object.
        Play.Do("call RVC RVC_DataChangerIOS.GetItemsFromRVC");
        Assert.Same(all, ch.lockItemsIOS);
        var own = ch.lockItemsIOS = new List<ListOfList> { new ListOfList() };
        Play.Do("call RVC RVC_DataChangerIOS.UpdateItemsFromRVC");
        // While the changer's list is shorter than the controller's, UpdateItemsFromRVC does not
        // copy this entry in.
        Assert.DoesNotContain(own[0], all);
        while (own.Count < all.Count) own.Add(new ListOfList());
        ch.catIndexesNotChange.Add(0);
        Play.Do("call RVC RVC_DataChangerIOS.UpdateItemsFromRVC");
        // Once the lengths match, entries 1–7 are taken from the controller. Entry 0 is in
        // catIndexesNotChange, so it keeps its own object.
        Assert.Equal(all.GetRange(1, 7), own.GetRange(1, 7));
        Assert.NotSame(all[0], own[0]);
    }
}

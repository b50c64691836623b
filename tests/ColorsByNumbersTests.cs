/*
 * Writes a small test picture as a PNG under the data's Resources folder and opens the
 * ColorsByNumbers scene on it. The tests check painting by number, the palette, tap, hold and pan
 * gestures, zoom and pan limits, and saved progress. Cell describes the picture by board row and
 * column, and Start turns it into a 20 × 28 texture. The touch helpers aim at each sequin's screen
 * position, so the tests act only through Play.Do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ColorsByNumbersTests
{
    static readonly Color Blue = new Color(0.2f, 0.4f, 0.8f), Red = new Color(0.6f, 0.1f, 0.1f);
    /// <summary>
    /// R and r differ slightly from Red, and P from the palette's (0.9, 1, 1). Rounded to one
    /// decimal they match, e.g. 0.58 → 0.6 and 0.08 → 0.1, while W rounds to white and becomes
    /// background.
    /// </summary>
    static readonly Dictionary<char, Color> Ink = new Dictionary<char, Color>
    {
        ['B'] = Blue, ['R'] = new Color(0.62f, 0.12f, 0.12f), ['r'] = new Color(0.58f, 0.08f, 0.14f),
        ['P'] = new Color(0.94f, 1f, 1f), ['W'] = new Color(0.96f, 0.97f, 0.99f)
    };
    // Rows 5 to 8 (from the bottom), columns 4 and 5 of the board; the rest is white.
    static readonly string[] Cells = { "BR", "rR", "rP", "RW" };
    static Color Cell(int r, int c) { return r >= 5 && r <= 8 && c >= 4 && c <= 5 ? Ink[Cells[r - 5][c - 4]] : Color.white; }

    /// <summary>The picture for prefs category c, item i: two pixels a sequin, as each sequin samples its lower right corner.</summary>
    static ColorsByNumbers Start(int c = 0, int i = 0, bool keep = false)
    {
        // With keep set, the fresh start, the prefs and the picture are skipped, so the scene
        // reopens on what the last run saved.
        if (!keep)
        {
            Play.Start(Scenes.Startup, 0);
            PlayerPrefs.SetInt("ColorsByNumbersCategory", c);
            PlayerPrefs.SetInt("ColorsByNumbersIndex", i);
            var t = new Texture2D(20, 28);
            // Pixel row y shows board row (y + 1) / 2 and pixel column x shows (x − 1) / 2, so
            // sequin (5, 4) covers pixels 9–10 in both directions. x = 0 is sent to column 9,
            // which is white, rather than to column 0, where (0 − 1) / 2 would truncate.
            for (int y = 0; y < 28; y++)
                for (int x = 0; x < 20; x++) t.SetPixel(x, y, Cell((y + 1) / 2, x == 0 ? 9 : (x - 1) / 2));
            string dir = Path.Combine(Play.Data, "Resources", "ColorsByNumbers");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "Category" + c + "_Item" + i + ".png"), t.EncodeToPNG());
        }
        Play.Start("ColorsByNumbers", 5, keepData: true);
        return ColorsByNumbers.Instance;
    }

    static Sequin Seq(int r, int c) { return Play.Get<Sequin>("Board/Pattern/Sequin " + r + " " + c); }
    static Color Face(int r, int c) { return Seq(r, c).sides[1].GetComponent<MeshRenderer>().material.color; }
    /// <summary>
    /// n counts same-named clones from 1 in palette order: Picker(1) is Blue and Picker(2) is Red.
    /// </summary>
    static string Picker(int n, string child = "") { return "UI Root/Palette/Picker(Clone)#" + n + child; }
    static void Pick(int n) { Play.Do("click " + Picker(n)); }
    static void Touch(string kind, int r, int c, float dx = 0f)
    {
        // Converting the sequin's world position on each call keeps touches on target after zoom
        // and pan. dx shifts the touch by that many pixels, and Invariant formatting keeps a
        // decimal point in any culture.
        Vector3 p = ColorsByNumbers.Instance.mainCam.WorldToScreenPoint(Seq(r, c).transform.position);
        Play.Do(FormattableString.Invariant($"{kind} {p.x + dx} {p.y}"));
    }
    static void Tap(int r, int c) { Touch("down", r, c); Touch("up", r, c); }
    /// <summary>
    /// Two fingers, ids 0 and 1, centred at (360, 640), move from one gap in pixels to another.
    /// From 100 to 500 in 8 steps, step 1 gives a half gap of (100 + 400 × 1 / 8) / 2 = 75, putting
    /// the fingers at 285 and 435. Spreading zooms in.
    /// </summary>
    static void Pinch(int from, int to, int steps = 8)
    {
        Play.Do($"down {360 - from / 2} 640 0");
        Play.Do($"down {360 + from / 2} 640 1");
        for (int i = 1; i <= steps; i++)
        {
            int h = (from + (to - from) * i / steps) / 2;
            Play.Do($"drag {360 - h} 640 0");
            Play.Do($"drag {360 + h} 640 1");
        }
        Play.Do($"up {360 - to / 2} 640 0");
        Play.Do($"up {360 + to / 2} 640 1");
    }

    [Fact]
    public void PictureIsPaintedByNumbersToTheFinish()
    {
        var cbn = Start(2, 5);
        Pinch(100, 500);
        Assert.True(cbn.mainCam.orthographicSize < 3f);
        // Picker 1 (Blue) is selected at start. Once its only sequin is painted, the picker takes
        // the wrong colour, shows Done and stops taking clicks.
        Tap(5, 4);
        Assert.Equal(Blue, Face(5, 4));
        Assert.False(Seq(5, 4).number.activeSelf);
        Assert.Equal(cbn.wrong, Play.Get<UI2DSprite>(Picker(1)).color);
        Assert.True(Play.Find(Picker(1, "/Done")).activeSelf);
        Assert.False(Play.Get<BoxCollider>(Picker(1)).enabled);

        Pick(3);
        Assert.True(Play.Find(Picker(3, "/Selected")).activeSelf);
        Assert.False(Play.Find(Picker(1, "/Selected")).activeSelf);
        Tap(7, 5);
        Pick(2);
        foreach (var (r, c) in new[] { (5, 5), (6, 4), (6, 5), (7, 4), (8, 4) }) Tap(r, c);

        // Completion saves the prize and 100 percent under keys ending in category 2 and item 5.
        // It also hides the palette and hint, shows Play, and within 30 frames zooms back to 4.5.
        Assert.Equal(1, PlayerPrefs.GetInt("ColorsByNumbersPrize25"));
        Assert.Equal(100, PlayerPrefs.GetInt("ColorsByNumbersProcent25"));
        Assert.False(Play.Find("UI Root/Palette").activeSelf);
        Assert.False(Play.Find("UI Root/Hints/Hint").activeSelf);
        Assert.True(Play.Find("UI Root/Play").activeSelf);
        Play.Do("frames 30");
        Assert.Equal(4.5f, cbn.mainCam.orthographicSize);

        Play.Do("click UI Root/Select");
        Assert.True(Play.Find("UI Root/SelectWindow").activeSelf);
        Assert.True(Game.I.rotateUp);
        Play.Do("click UI Root/Play");
        Assert.False(Play.Find("UI Root/Play").activeSelf);
        Assert.False(Play.Find("UI Root/SelectWindow").activeSelf);
        Assert.True(SequinsController.I.canRotate);
        Play.NoErrors();
    }

    [Fact]
    public void PaletteIsNumberedInBoardOrderFromRoundedColoursWithoutTheBackground()
    {
        var cbn = Start();
        Assert.Equal(3, Play.Find("UI Root/Palette").transform.childCount);
        // Colours appear in order of first appearance when reading the board from row 5; the white
        // W is left out, so there are 3 pickers.
        Assert.Equal(new[] { Blue, Red, new Color(0.9f, 1f, 1f) }, cbn.colors.ToArray());
        Assert.Equal("2", Play.Get<UILabel>(Picker(2, "/Number")).text);
        Assert.Equal(Red, Play.Get<UI2DSprite>(Picker(2)).color);
        Assert.True(Play.Find(Picker(1, "/Selected")).activeSelf);
        Assert.Equal(7, cbn.currentSequins.Count);
        foreach (var (r, c, n) in new[] { (5, 4, "1"), (5, 5, "2"), (6, 4, "2"), (7, 5, "3") })
            Assert.Equal(n, Seq(r, c).number.GetComponent<TextMesh>().text);
        Assert.True(Seq(8, 5).isBackground);
        Assert.Null(Seq(8, 5).number);
        Assert.Equal(cbn.defaultColor, Face(6, 4));
        Play.NoErrors();
    }

    [Fact]
    public void WrongColourMarksOnlyASequinNotYetPainted()
    {
        var cbn = Start();
        // Red on the blue sequin only marks it wrong. Once the sequin is painted Blue, a later red
        // tap leaves it Blue and successful.
        Pick(2);
        Tap(5, 4);
        Assert.Equal(cbn.wrong, Face(5, 4));
        Assert.False(Seq(5, 4).success);
        Pick(1);
        Tap(5, 4);
        Pick(2);
        Tap(5, 4);
        Assert.Equal(Blue, Face(5, 4));
        Assert.True(Seq(5, 4).success);
        Play.NoErrors();
    }

    [Fact]
    public void TapHoldAndPanAreToldApartByFramesAndPixels()
    {
        Start();
        Pick(2);
        // Held for 4 frames, a touch paints only when released; a fifth frame of holding paints it
        // without release.
        Touch("down", 5, 5);
        Play.Do("frames 4");
        Assert.False(Seq(5, 5).success);
        Touch("up", 5, 5);
        Assert.True(Seq(5, 5).success);

        Touch("down", 6, 4);
        Play.Do("frames 4");
        Assert.False(Seq(6, 4).success);
        Play.Do("frames 1");
        Assert.True(Seq(6, 4).success);
        Touch("up", 6, 4);

        // A 5-pixel drag still counts as a tap. A 6-pixel drag makes it a pan, and holding for 10
        // frames after that paints nothing.
        Touch("down", 6, 5);
        Touch("drag", 6, 5, 5f);
        Touch("up", 6, 5, 5f);
        Assert.True(Seq(6, 5).success);
        Touch("down", 7, 4);
        Touch("drag", 7, 4, 6f);
        Play.Do("frames 10");
        Touch("up", 7, 4, 6f);
        Assert.False(Seq(7, 4).success);
        Play.NoErrors();
    }

    [Fact]
    public void PinchZoomIsLimitedAndPanStaysInsideTheStartView()
    {
        var cbn = Start();
        // A pinch to 1000 pixels stops at the minimum size of 1, and secCam follows.
        Pinch(100, 1000);
        Assert.Equal(1f, cbn.mainCam.orthographicSize);
        Assert.Equal(1f, cbn.secCam.orthographicSize);
        for (int k = 0; k < 3; k++)
        {
            Play.Do("down 60 640");
            for (int x = 260; x <= 660; x += 200) Play.Do($"drag {x} 640");
            Play.Do("up 660 640");
        }
        // The left edge of the start view (half width 4.5 * 720 / 1280) less the zoomed half width.
        Assert.Equal(-2.53125f + 0.5625f, cbn.mainCam.transform.position.x, 3);
        Pinch(1000, 100);
        Assert.Equal(4.5f, cbn.mainCam.orthographicSize);
        Assert.Equal(0f, cbn.mainCam.transform.position.x, 3);
        Play.NoErrors();
    }

    [Fact]
    public void ProgressIsSavedAndRestoredOnRelaunch()
    {
        Start();
        Tap(5, 4);
        Pick(2);
        Tap(5, 5);
        // With 2 of 7 sequins painted, 2 / 7 = 0.2857 is saved as 28 under the key for category 0,
        // item 0.
        Assert.Equal(28, PlayerPrefs.GetInt("ColorsByNumbersProcent00"));
        Start(keep: true);
        Assert.True(Seq(5, 4).success && Seq(5, 5).success);
        Assert.Equal(Red, Face(5, 5));
        Assert.False(Seq(5, 5).number.activeSelf);
        // After relaunch, picker 1 is Done because its only sequin is painted, while picker 2,
        // with 1 of its 5 painted, is not.
        Assert.False(Seq(6, 4).success);
        Assert.True(Play.Find(Picker(1, "/Done")).activeSelf);
        Assert.False(Play.Find(Picker(2, "/Done")).activeSelf);
        Play.NoErrors();
    }
}

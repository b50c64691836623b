/*
 * Drives the PolyByNumbers coloring mode: the Main tab that lists models, and the scene where
 * numbered parts are painted by holding their button over them. Open writes the chosen category
 * and index to PlayerPrefs, then starts PolyByNumbers with a seed. A test can then relaunch the
 * same model on the kept data folder and check what was restored. Parts are found by number
 * through P, and buttons through Button, which looks for the table child whose IndexButton
 * matches. Hints, the video offer and camera gestures are checked through their singletons and
 * PlayerPrefs keys.
 */
using System.IO;
using System.Linq;
using PolyPaint;
using UnityEngine;
using Xunit;
using static System.FormattableString;

public class PolyTests
{
    /// <summary>
    /// Cells ends with # so a 1-based position can be appended to pick one of several same-named
    /// clones.
    /// </summary>
    const string Cells = "UI Root/Main/Scroll/ColorsByNumbersGrid/Grid/PolyItem(Clone)#", Table = "UI Root/Buttons/Table";

    /// <summary>The PolyByNumbers scene for model (c, i), in a fresh data folder unless kept; seed deals the numbers.</summary>
    static Level Open(int c, int i, bool keep = false, int seed = 1)
    {
        // Without keep, a zero-frame start of the startup scene gives a fresh data folder; with
        // keep, the current folder and its saves are reused.
        if (!keep) Play.Start(Scenes.Startup, 0);
        PlayerPrefs.SetInt("PolyByNumbersCategory", c);
        PlayerPrefs.SetInt("PolyByNumbersIndex", i);
        PlayerPrefs.Save();
        // Setup runs again so this launch's seed takes effect before the scene starts. Relaunching
        // with another seed shows whether the numbers come from the save.
        Host.Setup(Play.Data, Path.Combine(Play.Data, "Resources"), seed, SystemLanguage.English);
        Host.Start("PolyByNumbers");
        Engine.Frames(10);
        return Level.Instance;
    }

    /// <summary>
    /// Part numbers are 1-based and the parts list is 0-based.
    /// </summary>
    static Part P(int number) { return Level.Instance.parts[number - 1]; }
    /// <summary>
    /// A part counts as painted when its renderer uses the level's activeMaterial.
    /// </summary>
    static bool Painted(int number) { return P(number).mRenderer.sharedMaterial == Level.Instance.activeMaterial; }
    static string Button(int number)
    {
        var t = Play.Find(Table).transform;
        // Looks up the current table each call, so the returned 1-based # index stays right after
        // buttons are removed; First throws if no button has the number.
        int k = Enumerable.Range(0, t.childCount).First(j => t.GetChild(j).GetComponentInChildren<TrianglesItemScript>().IndexButton == number);
        return Table + "/PartButton(Clone)#" + (k + 1);
    }

    /// <summary>Presses button b, puts the finger where the picker's ray (200 pixels above it) meets part p, holds, lifts.</summary>
    static void Hold(int b, int p, int frames = 16)
    {
        // bisectorPoint is in the part's local space; it is turned into world space and then into
        // screen pixels.
        Vector3 s = Camera.main.WorldToScreenPoint(P(p).transform.TransformPoint(P(p).bisectorPoint));
        Play.Do("press " + Button(b));
        // The finger goes 200 pixels below the part's screen point so that the picker's ray above
        // it meets the part.
        Play.Do(Invariant($"down {s.x} {s.y - 200}"));
        Play.Do("frames " + frames);
        Play.Do(Invariant($"up {s.x} {s.y - 200}"));
    }

    /// <summary>Opens the video offer and accepts it.</summary>
    static void Offer()
    {
        // HintForAd opens the dialog and Yes accepts the video.
        Play.Do("click UI Root/Hints/HintForAd");
        Play.Do("click UI Root/Hints/HintForAdDialog/Yes");
    }

    [Fact]
    public void ADoubleTapOnTheTabStillFillsTheGrid()
    {
        Play.Start("Main", 30);
        // Two clicks on the tab in a row must still leave the first cell active with eight cells
        // in the grid.
        Play.Do("click UI Root/Main/Tabs/ColorsByNumbers");
        Play.Do("click UI Root/Main/Tabs/ColorsByNumbers");
        Play.Do("frames 15");
        Assert.True(Play.Find(Cells + "1").activeInHierarchy);
        Assert.Equal(8, Play.Find(Cells + "1").transform.parent.childCount);
        Play.NoErrors();
    }

    [Fact]
    public void ACategoryButtonOfTheViewShowsItsPanelAndHidesTheOthers()
    {
        const string View = "UI Root/Main/Scroll/ColorsByNumbersGrid/";
        Play.Start("Main", 30);
        Play.Do("click UI Root/Main/Tabs/ColorsByNumbers");
        // After Category1 then Category2, only the panel chosen last stays active.
        Play.Do("click " + View + "Categories/Category1");
        Play.Do("click " + View + "Categories/Category2");
        Assert.True(Play.Find(View + "Category2").activeSelf);
        Assert.False(Play.Find(View + "Category1").activeSelf || Play.Find(View + "Category0").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void GridShowsProgressLocksTheFourthCategoryAndACellOpensItsModel()
    {
        // Progress and prize keys are written in a fresh folder before Main starts on it. The test
        // expects Procent12 to show 40% on cell 2 and Prize21 to give cell 3 its Done sprite.
        Play.Start(Scenes.Startup, 0);
        PlayerPrefs.SetInt("PolyByNumbersProcent12", 40);
        PlayerPrefs.SetInt("PolyByNumbersPrize21", 1);
        Play.Start("Main", 30, keepData: true);
        Play.Do("click UI Root/Main/Tabs/ColorsByNumbers");
        Play.Do("frames 15");
        Assert.Equal(8, Play.Find(Cells + "1").transform.parent.childCount);
        Assert.Equal("40%", Play.Get<UILabel>(Cells + "2/Procent/Label").text);
        // Cell 1 has no stored percentage, so its Procent is hidden.
        Assert.False(Play.Find(Cells + "1/Procent").activeSelf);
        Assert.Equal("poly2_1_1", Play.Get<UI2DSprite>(Cells + "3/Done").sprite2D.name);
        Assert.Equal("poly2_2_2", Play.Get<UI2DSprite>(Cells + "4/Done").sprite2D.name);
        Assert.Equal("poly2_2_3", Play.Get<UI2DSprite>(Cells + "4/Icon").sprite2D.name);
        // Cells 7 and 8 are locked and cell 6 is not. Cell 8's itemIndex matches the second entry
        // of the first lock list.
        Assert.True(Play.Find(Cells + "7/Lock").activeSelf && Play.Find(Cells + "8/Lock").activeSelf);
        Assert.False(Play.Find(Cells + "6/Lock").activeSelf);
        Assert.Equal(RewardedVideoController.Instance.lockItems[0].listItems[1].itemIndex, Play.Get<LockItem>(Cells + "8").itemIndex);

        // Clicking cell 4 loads PolyByNumbers with the Category2_Item2 model, whose table has four
        // buttons.
        Play.Do("click " + Cells + "4");
        Play.Do("frames 2");
        Assert.Equal("PolyByNumbers", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Category2_Item2(Clone)", Level.Instance.name);
        Play.Do("frames 3");
        Assert.Equal(4, Play.Find(Table).transform.childCount);
        Play.NoErrors();
    }

    [Fact]
    public void HoldingAButtonOverItsPartPaintsItAndSavesTheProgress()
    {
        var level = Open(1, 1);
        Assert.Equal(5, level.parts.Count);
        // Part 2's expected sizes use cos 36°: minHeight 1.5 × 0.809 ≈ 1.214 and a mesh-center
        // distance of about 0.809, both checked to 3 decimals.
        float cos36 = Mathf.Cos(36f * Mathf.Deg2Rad);
        Assert.Equal(1.5f * cos36, P(2).minHeight, 3);
        Assert.Equal(cos36, ((Vector2)P(2).meshCenter).magnitude, 3);
        Assert.Equal("2", P(2).partNumber.GetComponent<TextMesh>().text);
        Assert.Equal(0.2f, P(2).partNumber.GetComponent<TextMesh>().characterSize);
        Assert.Equal("3", Play.Get<UILabel>(Button(3) + "/Number").text);
        Assert.NotNull(Play.Get<UITexture>(Button(3) + "/Drag/Icon").mainTexture);

        // Holding button 2 over part 3 for 30 frames paints nothing; only the matching part takes
        // paint.
        Hold(2, 3, 30);
        Assert.False(Painted(2) || Painted(3));
        // A match paints part 2 and hides its number. Its button goes, leaving four, and it
        // becomes first in the queue. Then 20 percent (1 of 5 parts) and countComplete 1 are saved
        // to the 1_1 file.
        Hold(2, 2);
        Assert.True(Painted(2));
        Assert.False(P(2).partNumber.activeSelf);
        Assert.Equal(4, Play.Find(Table).transform.childCount);
        Assert.Equal(1, P(2).queueIndex);
        Assert.Equal(20, PlayerPrefs.GetInt("PolyByNumbersProcent11"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("achieve_level_StartPaint"));
        Assert.Contains("\"countComplete\": 1", File.ReadAllText(Path.Combine(Play.Data, "1_1")));
        Play.NoErrors();
    }

    [Fact]
    public void RelaunchRestoresNumbersPaintAndQueueOrder()
    {
        Open(1, 1);
        string[] numbers = Level.Instance.GetComponentsInChildren<TextMesh>(true).Select(t => t.text).ToArray();
        Hold(3, 3);
        Hold(1, 1);
        // After parts 3 and 1 are painted, the relaunch with seed 7 must show the same numbers and
        // only those two parts painted. queueParts keeps their paint order, progress is 40 percent
        // (2 of 5) and three buttons remain.
        Open(1, 1, keep: true, seed: 7);
        Assert.Equal(numbers, Level.Instance.GetComponentsInChildren<TextMesh>(true).Select(t => t.text).ToArray());
        Assert.True(Painted(3) && Painted(1) && !Painted(2));
        Assert.Equal(new[] { P(3).gameObject, P(1).gameObject }, SaveController.Instance.queueParts);
        Assert.Equal(40, PlayerPrefs.GetInt("PolyByNumbersProcent11"));
        Assert.Equal(3, Play.Find(Table).transform.childCount);
        Play.NoErrors();
    }

    [Fact]
    public void LastPartFinishesReplaysSpinsAndStops()
    {
        var level = Open(2, 1);
        // This model has three parts, and painting the last one finishes it. The prize and 100
        // percent are saved, Buttons and Hints hide, and StopButton shows.
        for (int n = 1; n <= 3; n++) Hold(n, n);
        Assert.Equal(1, SaveController.Instance.isFinished);
        Assert.Equal(1, PlayerPrefs.GetInt("PolyByNumbersPrize21"));
        Assert.Equal(100, PlayerPrefs.GetInt("PolyByNumbersProcent21"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("achieve_level_CategoryFruits"));
        Assert.True(Play.Find("UI Root/StopButton").activeSelf);
        Assert.False(Play.Find("UI Root/Buttons").activeSelf || Play.Find("UI Root/Hints").activeSelf);
        // Right after finishing, part 3 does not yet show as painted; ten frames later all three
        // do.
        Assert.False(Painted(3));
        Play.Do("frames 10");
        Assert.True(Painted(1) && Painted(2) && Painted(3));
        // The finished model turns on its own. Stop freezes its rotation and Start turns dragging
        // back on.
        Quaternion r = level.transform.rotation;
        Play.Do("frames 10");
        Assert.NotEqual(r, level.transform.rotation);
        Play.Do("click UI Root/StopButton/Stop");
        r = level.transform.rotation;
        Play.Do("frames 10");
        Assert.Equal(r, level.transform.rotation);
        Play.Do("click UI Root/StopButton/Start");
        Assert.True(PolyGameScript.Instance.isDragObject);

        // A relaunch of the finished model shows every part painted, no buttons, and StopButton
        // again.
        Open(2, 1, keep: true);
        Assert.True(Painted(1) && Painted(2) && Painted(3));
        Assert.Equal(0, Play.Find(Table).transform.childCount);
        Assert.True(Play.Find("UI Root/StopButton").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void HintOutlinesThePartAndItsCountdownSurvivesARelaunch()
    {
        Open(1, 1);
        var hints = PolyByNumbersHints.Instance;
        // Using a hint leaves a count of 1 and disables the hint button's collider while the hint
        // runs.
        Play.Do("click UI Root/Hints/Hint");
        Assert.Equal("1", Play.Get<UILabel>("UI Root/Hints/Hint/Count").text);
        Assert.False(hints.button.GetComponent<BoxCollider>().enabled);
        // While a button is pressed during a hint, its part takes hintMaterial and a green
        // Outline. Release restores inactiveMaterial, removes the Outline and puts the drag icon
        // back at its origin.
        Play.Do("press " + Button(4));
        Assert.Same(PolyGameScript.Instance.hintMaterial, P(4).mRenderer.sharedMaterial);
        Assert.Equal(Color.green, P(4).GetComponent<Outline>().OutlineColor);
        Play.Do("release " + Button(4));
        Assert.Same(Level.Instance.inactiveMaterial, P(4).mRenderer.sharedMaterial);
        Assert.Null(P(4).GetComponent<Outline>());
        Assert.Equal(Vector3.zero, Play.Find(Button(4) + "/Drag/Icon").transform.localPosition);
        Play.Do("wait 4");

        // After 4 seconds of the hint, the relaunch restores it as active with between 5.3 and 6
        // seconds left, shown as 0:05.
        Open(1, 1, keep: true);
        hints = PolyByNumbersHints.Instance;
        Assert.True(hints.active);
        Assert.InRange(hints.timer.currentHintTimer, 5.3f, 6f);
        Assert.Equal("0:05", Play.Get<UILabel>("UI Root/Hints/Timer").text);
        Play.Do("press " + Button(4));
        // Waiting past the timer with a button held ends the hint. The part returns to
        // inactiveMaterial, HintActive becomes 0, the hint button works again and the timer hides.
        Play.Do("wait 6");
        Play.Do("release " + Button(4));
        Assert.Same(Level.Instance.inactiveMaterial, P(4).mRenderer.sharedMaterial);
        Assert.Null(P(4).GetComponent<Outline>());
        Assert.False(hints.active);
        Assert.Equal(0, PlayerPrefs.GetInt("HintActive"));
        Assert.True(hints.button.GetComponent<BoxCollider>().enabled);
        Assert.False(Play.Find("UI Root/Hints/Timer").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void VideoOfferGivesTwoHintsUpToTheCap()
    {
        Open(1, 1);
        // The offer is still hidden after 19 seconds and appears within 2 more.
        Play.Do("wait 19");
        Assert.False(Play.Find("UI Root/Hints/HintForAd").activeSelf);
        Play.Do("wait 2");
        // An offer whose video is not shown adds nothing. The accepted one leaves
        // PolyByNumbersHintCount at 4 and hides the offer.
        Play.WithoutVideo(Offer);
        Offer();
        Assert.Equal(4, PlayerPrefs.GetInt("PolyByNumbersHintCount"));
        Assert.False(Play.Find("UI Root/Hints/HintForAd").activeSelf);
        // A skipped offer left in the scene pays nothing for a video watched in Main.
        Play.Do("wait 21");
        Play.WithoutVideo(Offer);
        Play.Do("click UI Root/Back");
        Play.Do("frames 60");
        Play.Do("click UI Root/Main/VideoReward");
        Play.Do("click UI Root/Dialogs/RewardDialog/Yes");
        Assert.Equal(4, PlayerPrefs.GetInt("PolyByNumbersHintCount"));

        // With the count at 98, GiveHints stops at 99, and the offer stays unavailable both then
        // and after a relaunch.
        PlayerPrefs.SetInt("PolyByNumbersHintCount", 98);
        Open(1, 1, keep: true);
        PolyByNumbersHints.Instance.GiveHints();
        Assert.Equal(99, PlayerPrefs.GetInt("PolyByNumbersHintCount"));
        Assert.False(PolyByNumbersHints.Instance.canShowHintForAd);
        Open(1, 1, keep: true);
        Assert.False(PolyByNumbersHints.Instance.canShowHintForAd);
        Play.NoErrors();
    }

    [Fact]
    public void OneFingerOrbitsAPinchZoomsAndTwoHeldFingersMove()
    {
        Open(1, 1);
        var orbit = MouseOrbitZoom.Instance;
        // A 10-pixel drag with one finger turns the orbit to 12 degrees of yaw.
        Play.Do("down 300 900");
        Play.Do("drag 310 900");
        Play.Do("up 310 900");
        Assert.Equal(12f, orbit.transform.eulerAngles.y, 2);

        // Two fingers spread from 120 to 320 pixels apart in five steps: this zooms in below
        // distance 4.8 and leaves the target at the origin.
        Play.Do("down 300 640 0");
        Play.Do("down 420 640 1");
        for (int d = 1; d <= 5; d++) { Play.Do($"drag {300 - 20 * d} 640 0"); Play.Do($"drag {420 + 20 * d} 640 1"); }
        Play.Do("up 200 640 0");
        Play.Do("up 520 640 1");
        Assert.True(orbit.distance < 4.8f);
        Assert.Equal(Vector3.zero, orbit.target.position);

        // After 40 frames, two fingers held for 8 frames and then moved apart at once shift the
        // target to -0.4 along the orbit's right axis, with distance unchanged.
        Play.Do("frames 40");
        float dist = orbit.distance;
        Play.Do("down 300 640 0");
        Play.Do("down 420 640 1");
        Play.Do("frames 8");
        Play.Do("drag 200 640 0");
        Play.Do("drag 520 640 1");
        Assert.Equal(-0.4f, Vector3.Dot(orbit.target.position, orbit.transform.right), 3);
        Assert.Equal(dist, orbit.distance);
        Play.NoErrors();
    }
}

/*
 * Plays the Symmetry and Couple mini-games through simulated touch strokes, then checks sequin
 * faces, the win rule, hints, unlocking and how the Couple board resets. StartSymmetry first
 * starts the startup scene, writes training, level and lock-item preferences, and then restarts
 * Symmetry with that data kept. Solve strokes each cell of the current level's mirror set and
 * waits for the result. Cells are named by row and then column, and a cell's face is 1 while its
 * second side is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SymmetryTests
{
    /// <summary>
    /// One of the two rotations Turn applies. It is the one the win check counts as turned, and the
    /// other rotation negates its z component.
    /// </summary>
    static readonly Quaternion Up = new Quaternion(0f, 0.7071068f, 0.7071068f, 0f);

    static GameObject Cell(float c, float r) { return Play.Find("Board/PatternMini/Sequin " + r + " " + c); }
    static int Face(float c, float r) { return Cell(c, r).GetComponent<Sequin>().sides[1].activeSelf ? 1 : 0; }

    /// <summary>A short upward stroke of one finger at a mini-pattern cell position (corners too).</summary>
    static void Stroke(float c, float r)
    {
        Vector3 p = Scenes.OverCell(c, r);
        // OverCell gives an offset that is added to (360, 640) to reach a screen point. The stroke
        // then drags 30 pixels upward.
        float x = 360 + p.x, y = 640 + p.y;
        Play.Do("down " + x + " " + y);
        Play.Do("drag " + x + " " + (y + 30));
        Play.Do("up " + x + " " + (y + 30));
    }

    static void LongStroke(float c, float r)
    {
        Vector3 p = Scenes.OverCell(c, r);
        float x = 360 + p.x, y = 640 + p.y;
        Play.Do("down " + x + " " + (y - 100));
        // Starts 100 pixels below the cell, drags in 50-pixel steps through −50, 0, 50 and 100,
        // and lifts at +100, so a longer path is swept.
        for (int d = -50; d <= 100; d += 50) Play.Do("drag " + x + " " + (y + d));
        Play.Do("up " + x + " " + (y + 100));
    }

    static Symmetry StartSymmetry(bool trained, int levels, int lockItem = 0)
    {
        Play.Start(Scenes.Startup, 0);
        // Training is set only for trained runs, so an untrained start still gets the training
        // level.
        if (trained) PlayerPrefs.SetInt("Training", 1);
        PlayerPrefs.SetInt("LevelNumber", levels);
        PlayerPrefs.SetInt("CurrentLockItem", lockItem);
        Play.Start("Symmetry", 70, keepData: true);
        return Symmetry.I;
    }

    static void Solve(Symmetry s)
    {
        foreach (Vector2 c in Scenes.SymmetryCells(s.currentLevel)) Stroke(c.x, c.y);
        Engine.Frames(35);
    }

    [Fact]
    public void TrainingLevelIsMirroredThenTheNextLevelLoads()
    {
        var s = StartSymmetry(false, 3);
        Assert.Equal("level 1/3", Play.Get<UILabel>("UI Root/Level").text);
        Assert.True(s.trainingLevel.GetComponent<SymmetryLevel>().isTrainingLevel);
        var cells = Scenes.SymmetryCells(1).Select(c => Cell(c.x, c.y)).ToList();
        Assert.Equal(cells, s.sequinsRotate);
        // The first level has 56 sequins that must stay unturned.
        Assert.Equal(56, s.sequinsNoRotate.Count);
        Play.Do("click UI Root/Hint");
        Assert.Equal("5", Play.Get<UILabel>("UI Root/Hint/Count").text);

        Solve(s);
        Assert.All(Scenes.SymmetryCells(1), c => Assert.Equal(0, Face(c.x, c.y)));
        Assert.True(Play.Find("UI Root/WinDialog").activeSelf);
        Assert.False(s.trainingLevel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Training"));
        Assert.False(SequinsController.I.enabled);

        Play.Do("click UI Root/WinDialog/Window/Next");
        Assert.Equal("Level 2/3", Play.Get<UILabel>("UI Root/Level").text);
        Assert.False(Play.Find("UI Root/WinDialog").activeSelf);
        // After Next, the board is expected to be reset: this cell shows face 1 again before the
        // next level is solved.
        Assert.Equal(1, Face(4, 3));
        Engine.Frames(35);
        Assert.Equal(Scenes.SymmetryCells(s.currentLevel).Select(c => Cell(c.x, c.y)), s.sequinsRotate);
        Solve(s);
        Assert.True(Play.Find("UI Root/WinDialog").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void FinishingTheSetUnlocksTheLockItemAndMainOpensTheHardMenu()
    {
        var s = StartSymmetry(true, 1, 105);
        Assert.Null(s.trainingLevel);
        Assert.NotEqual(0, s.currentLevel);
        Solve(s);
        Assert.True(Play.Find("UI Root/CongratsDialog").activeSelf);
        Assert.False(Play.Find("UI Root/WinDialog").activeSelf);
        Play.Do("click UI Root/CongratsDialog/Ok");
        Assert.Equal(1, PlayerPrefs.GetInt("lockitem_105"));
        Assert.Equal((int)Game.MenuState.Symmetry, PlayerPrefs.GetInt("MenuState"));
        Engine.Frames(60);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.True(Play.Find("UI Root/Main/Scroll/HardGrid").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MenuState"));
        Play.NoErrors();
    }

    [Fact]
    public void WinNeedsNinetyPercentOfTheMirrorAndAtMostThirtyPercentOfTheRest()
    {
        var s = StartSymmetry(true, 5);
        var rest = s.sequinsNoRotate.ToList();
        void Turn(GameObject go, bool up) { go.transform.rotation = up ? Up : new Quaternion(0f, 0.7071068f, -0.7071068f, 0f); }
        Turn(s.sequinsRotate[0], true);
        Turn(s.sequinsRotate[1], true);
        Engine.Frames(31);
        Assert.False(Play.Find("UI Root/WinDialog").activeSelf);
        Turn(s.sequinsRotate[2], true);
        // Turns rest[0] through rest[16], 17 sequins outside the mirror set. Turning rest[16] back
        // leaves 16, and that step crosses the thirty-percent limit named in the test.
        for (int i = 0; i < 17; i++) Turn(rest[i], true);
        Engine.Frames(31);
        Assert.False(Play.Find("UI Root/WinDialog").activeSelf);
        Turn(rest[16], false);
        Engine.Frames(31);
        Assert.True(Play.Find("UI Root/WinDialog").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ThreeHintsAreFreeOneALevelThenEachCostsAVideo()
    {
        var s = StartSymmetry(true, 5);
        var dots = s.points.Select(p => p.GetComponent<UI2DSprite>()).ToList();
        Assert.All(dots, d => Assert.Equal(0f, d.color.a));
        Play.Do("click UI Root/Hint");
        Play.Do("click UI Root/Hint");
        // Only one free hint is used per level, so the second click leaves the count at 4. The
        // hint dots go from alpha 0 to alpha 1.
        Assert.Equal("4", Play.Get<UILabel>("UI Root/Hint/Count").text);
        Assert.All(dots, d => Assert.Equal(1f, d.color.a));
        s.HintWasUsed = false;
        s.HintNumber = 3;
        Play.Do("click UI Root/Hint");
        Assert.Equal("2", s.hintLabel.text);

        s.HintWasUsed = false;
        Play.Do("click UI Root/Hint");
        // With HintNumber at 2, the next hint needs a video. The dialog opens, and the count drops
        // only after a watched video.
        Assert.Equal("2", s.hintLabel.text);
        Assert.True(Play.Find("UI Root/HintDialog").activeSelf);
        Play.WithoutVideo(() => Play.Do("click UI Root/HintDialog/Yes"));
        Assert.Equal("2", s.hintLabel.text);
        Play.Do("click UI Root/HintDialog/Yes");
        Assert.Equal("1", s.hintLabel.text);
        Assert.False(Play.Find("UI Root/HintDialog").activeSelf);

        s.HintWasUsed = false;
        Play.Do("click UI Root/Hint");
        Play.Do("click UI Root/HintDialog/No");
        Assert.False(Play.Find("UI Root/HintDialog").activeSelf);
        // With no hints left, clicking Hint does not open the dialog.
        s.HintNumber = 0;
        Play.Do("click UI Root/Hint");
        Assert.False(Play.Find("UI Root/HintDialog").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void CoupleSweepsTheBoardDownOnceTwoPointsAreTurned()
    {
        Play.Start("Couple", 70);
        var c = Play.Get<Couple>("Couple");
        // Each point of the Couple board covers four sequins.
        Assert.All(c.sequinsUnderPoint, l => Assert.Equal(4, l.Count));
        Assert.Equal(1, Face(1, 2));
        LongStroke(1.5f, 2.5f);
        Assert.Equal(0, Face(1, 2));
        Assert.Equal(0, Face(2, 3));
        Assert.False(c.rotate);
        Assert.True(SequinsController.I.canRotate);
        // Turning a second point sets rotate, which blocks input. After 60 frames the board is
        // back at face 1 and input is allowed again.
        LongStroke(3.5f, 6.5f);
        Assert.True(c.rotate);
        Assert.False(SequinsController.I.canRotate);
        Engine.Frames(60);
        Assert.Equal(1, Face(1, 2));
        Assert.Equal(1, Face(4, 7));
        Assert.True(SequinsController.I.canRotate);
        Play.NoErrors();
    }

    [Fact]
    public void CouplePointCountsWithFortyPercentOfItsSequins()
    {
        Play.Start("Couple", 70);
        var c = Play.Get<Couple>("Couple");
        // A single short stroke is enough to register point 0, even though it does not turn all
        // four of that point's sequins.
        Stroke(1, 2);
        Assert.Equal(new[] { 0 }, c.indexes);
        Assert.True(SequinsController.I.canRotate);
        Stroke(4, 3);
        Assert.True(c.rotate);
        Assert.False(SequinsController.I.canRotate);
        Play.NoErrors();
    }
}

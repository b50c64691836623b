/*
 * Checks the Main scene's menus and drawing board. Startup lands on Main with the Hard tab, and a
 * saved menu state is restored once and then reset. Tabs and the middle menu choose the grid and
 * how many pictures it shows, and a grid picture sets two face textures and opens the game view.
 * Fingers dragged over the board flip the sequins they pass while sounds play. ActiveCells counts
 * shown grid items, Face reads which side of a sequin is up, and Swipe drags one finger in
 * 100-pixel steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests
{
    /// <summary>
    /// GetComponentsInChildren without true skips inactive cells, so only shown pictures are
    /// counted.
    /// </summary>
    static int ActiveCells() { return Play.Find("UI Root/Main/Scroll/Grid").GetComponentsInChildren<Item>().Length; }
    /// <summary>
    /// Gives 1 when side 1 of the sequin is active, otherwise 0.
    /// </summary>
    static int Face(int row, int col) { return Play.Get<Sequin>("Board/Pattern/Sequin " + row + " " + col).sides[1].activeSelf ? 1 : 0; }
    static void Swipe(float fromY, float toY, int finger = 0)
    {
        Play.Do("down 360 " + fromY + " " + finger);
        // fromY and toY must differ by a multiple of 100 for y to reach toY; 700 to 300 drags
        // through 600, 500, 400 and 300.
        for (float y = fromY; y != toY; y += toY > fromY ? 100 : -100) Play.Do("drag 360 " + (y + (toY > fromY ? 100 : -100)) + " " + finger);
        Play.Do("up 360 " + toY + " " + finger);
    }

    [Fact]
    public void StartupLoadsMainWithTheHardTabSelected()
    {
        Play.Start(Scenes.Startup, 60);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Hard_on", Play.Get<UI2DSprite>("UI Root/Main/Tabs/Hard").sprite2D.name);
        Assert.Equal(Scenes.PicturesIn(0), ActiveCells());
        Play.NoErrors();
    }

    [Theory]
    [InlineData((int)Game.MenuState.Make, -1, "MakeGrid")]
    [InlineData((int)Game.MenuState.Symmetry, (int)Game.Mode.Easy, "EasyGrid")]
    [InlineData((int)Game.MenuState.Symmetry, -1, "HardGrid")]
    [InlineData((int)Game.MenuState.ColorsByNumbers, -1, "ColorsByNumbersGrid")]
    [InlineData((int)Game.MenuState.Quiz, -1, "QuizCategories")]
    public void SavedMenuStateIsRestoredOnceAtStart(int state, int mode, string grid)
    {
        Play.Start(Scenes.Startup, 0);
        PlayerPrefs.SetInt("MenuState", state);
        // A mode of -1 writes no MenuMode, and Symmetry then shows the Hard grid.
        if (mode >= 0) PlayerPrefs.SetInt("MenuMode", mode);
        Play.Start("Main", 60, keepData: true);
        Assert.True(Play.Find("UI Root/Main/Scroll/" + grid).activeSelf);
        // MenuState reads 0 after start, so the saved state is applied only once.
        Assert.Equal(0, PlayerPrefs.GetInt("MenuState"));
        Play.NoErrors();
    }

    [Fact]
    public void TabsMenuAndMiddleMenuPickWhatTheGridShows()
    {
        Play.Start("Main", 60);
        Play.Do("click UI Root/Main/Tabs/Easy");
        Assert.Equal("Easy_on", Play.Get<UI2DSprite>("UI Root/Main/Tabs/Easy").sprite2D.name);
        Assert.Equal("Hard_off", Play.Get<UI2DSprite>("UI Root/Main/Tabs/Hard").sprite2D.name);
        Assert.True(Play.Find("UI Root/Main/Scroll/EasyGrid").activeSelf);
        Assert.Equal(Scenes.PicturesIn(1), ActiveCells());

        Play.Do("click UI Root/Main/MiddleMenu/Animals");
        // Animals stores middle-menu mode 2. The chosen entry gets alpha 1 and the others 0.6.
        Assert.Equal(2, PlayerPrefs.GetInt("MiddleMenuMode"));
        Assert.Equal(Scenes.PicturesIn(2), ActiveCells());
        Assert.Equal(1f, Play.Get<UI2DSprite>("UI Root/Main/MiddleMenu/Animals").alpha);
        Assert.Equal(0.6f, Play.Get<UI2DSprite>("UI Root/Main/MiddleMenu/Hard").alpha);

        Play.Do("click UI Root/Main/MenuBtn");
        Assert.True(Play.Find("UI Root/Menu").activeSelf);
        Assert.False(Play.Find("UI Root/Main").activeSelf);
        Play.Do("click UI Root/Menu/Play");
        Assert.True(Play.Find("UI Root/Main").activeSelf);
        UI2DSprite old = Play.Get<UI2DSprite>("UI Root/Main/MiddleMenu/Animals");
        // After Main reloads, clicking Hard must leave the old scene's sprite at alpha 1.
        Play.Do("scene Main");
        Play.Do("frames 30");
        Play.Do("click UI Root/Main/MiddleMenu/Hard");
        Assert.Equal(1f, old.alpha);
        Play.NoErrors();
    }

    [Fact]
    public void GridPicturePutsItsTwoTexturesOnTheFaces()
    {
        Play.Start("Main", 60);
        Play.Do("click UI Root/Main/Scroll/Grid/LockItemRegular1");
        // LockItemRegular1 puts Hard1a on mat2 and Hard1b on mat1, both as _SecondTex.
        Assert.Equal("Hard1a", Segmenting.I.mat2.GetTexture("_SecondTex").name);
        Assert.Equal("Hard1b", Segmenting.I.mat1.GetTexture("_SecondTex").name);
        Assert.Equal(Game.MenuState.Game, Game.I.menuState);
        Assert.True(Play.Find("UI Root/GameView").activeSelf);
        Assert.False(Play.Find("UI Root/Main").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void FingerFlipsTheSequinsItPassesUpThenDown()
    {
        Play.Start("Main", 60);
        Play.Do("click UI Root/Main/Scroll/Grid/LockItemRegular1");
        // The sequin at row 9, column 6 starts on side 1. Dragging up from 400 to 700 turns it to
        // 0, column 0 stays at 1, and the loop sound plays only while the finger is down.
        Assert.Equal(1, Face(9, 6));
        Play.Do("down 360 400");
        Assert.True(Play.Get<AudioSource>("Sound/Loop").isPlaying);
        Play.Do("drag 360 500");
        Play.Do("drag 360 700");
        // One-shot sounds add children under Sound while dragging, and 10 frames after release
        // only 2 remain.
        Assert.True(Play.Find("Sound").transform.childCount > 2);
        Play.Do("up 360 700");
        Assert.False(Play.Get<AudioSource>("Sound/Loop").isPlaying);
        Assert.Equal(0, Face(9, 6));
        Assert.Equal(1, Face(9, 0));
        Play.Do("frames 10");
        Assert.Equal(2, Play.Find("Sound").transform.childCount);
        // With one-shots cleared by hand and the loop sound off, a downward swipe adds no children
        // and turns the sequin back to 1.
        Play.Do("set Sound SoundPlayer.manualOneShotsClear true");
        Play.Do("set Board/Panel SequinsController.useLoopSound false");
        Swipe(700, 300);
        Assert.Equal(2, Play.Find("Sound").transform.childCount);
        Assert.Equal(1, Face(9, 6));
        Play.NoErrors();
    }

    [Fact]
    public void CanDownCanRotateAndMaxFingersLimitTheStrokes()
    {
        Play.Start("Main", 60);
        Play.Do("click UI Root/Main/Scroll/Grid/LockItemRegular1");
        Play.Do("down 100 300 0");
        Play.Do("down 300 300 1");
        Play.Do("down 500 300 2");
        Play.Do("drag 500 800 2");
        // Only two of the three fingers are tracked.
        Assert.Equal(2, SequinsController.I.fingers.Count);
        for (int f = 0; f < 3; f++) Play.Do("up 100 300 " + f);
        Swipe(300, 800);
        // canDown false stops the downward swipe from flipping the sequin back to 1, and canRotate
        // false has the same effect.
        SequinsController.I.canDown = false;
        Swipe(800, 300);
        Assert.Equal(0, Face(9, 6));
        SequinsController.I.canDown = true;
        SequinsController.I.canRotate = false;
        Swipe(800, 300);
        Assert.Equal(0, Face(9, 6));
        Play.NoErrors();
    }

    [Fact]
    public void MuteIsToggledAndRemembered()
    {
        Play.Start("Main", 10);
        Play.Do("click UI Root/Main/Mute");
        // Mute is saved as 1 in MusicIsMuted, is restored with its sprite after a restart, and the
        // next click unmutes.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicIsMuted"));
        Assert.True(Play.Get<AudioSource>("UI Root/Main/Music").mute);
        Play.Start("Main", 10, keepData: true);
        Assert.True(Play.Get<AudioSource>("UI Root/Main/Music").mute);
        Assert.Equal("sound_off", Play.Get<UI2DSprite>("UI Root/Main/Mute").sprite2D.name);
        Play.Do("click UI Root/Main/Mute");
        Assert.False(Play.Get<AudioSource>("UI Root/Main/Music").mute);
        Play.NoErrors();
    }
}

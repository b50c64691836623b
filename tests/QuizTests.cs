/*
 * Drives the Quiz mode: the category and level lists in Main, and the Quiz scene where touches
 * reveal a picture and one answer button is right. Prefs starts a fresh data folder and writes the
 * given key/value pairs. StartQuiz adds the mode and its level, then starts Quiz on that folder.
 * Touch sweeps a finger up the screen, and Answer picks a right or wrong button from the current
 * level's name. The attempt and lock tests back-date time stamps with Ago, then check the attempt,
 * ad and availability keys each category keeps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests
{
    /// <summary>
    /// Both are path prefixes ending in a slash, so child names can be appended.
    /// </summary>
    const string Cats = "UI Root/Main/Scroll/QuizCategories/", Levels = "UI Root/Main/Scroll/QuizLevels/";

    /// <summary>
    /// Reads the pairs as key then value. An int value goes to SetInt and any other value is cast
    /// to string, so an odd count or a non-string key throws.
    /// </summary>
    static void Prefs(params object[] kv)
    {
        Play.Start(Scenes.Startup, 0);
        for (int i = 0; i < kv.Length; i += 2)
            if (kv[i + 1] is int n) PlayerPrefs.SetInt((string)kv[i], n); else PlayerPrefs.SetString((string)kv[i], (string)kv[i + 1]);
    }

    static void StartQuiz(string mode, int level = 0, params object[] kv)
    {
        // Mode and level are written first, so a caller's pairs for the same keys win.
        Prefs(new object[] { "QuizMode", mode, mode + "QuizLevel", level }.Concat(kv).ToArray());
        Play.Start("Quiz", 5, keepData: true);
    }

    /// <summary>
    /// Presses at height 100 and drags up in 100-pixel steps to 1200 at one x, then runs two frames
    /// before Up is read.
    /// </summary>
    static void Touch(float x = 360)
    {
        Play.Do("down " + x + " 100");
        for (int y = 200; y <= 1200; y += 100) Play.Do("drag " + x + " " + y);
        Play.Do("up " + x + " 1200");
        Engine.Frames(2);
    }

    static string Answer(bool right)
    {
        // The right answer is the button whose text equals the current level's name; a wrong one
        // is any other button with an active parent. FindIndex returns the first match, or -1 if
        // there is none.
        string name = Quiz.I.currentLvlType.lvl[Quiz.I.currentLevel].name;
        return "UI Root/Answers/Answer" + Array.FindIndex(Quiz.I.answers, l => (l.text == name) == right && l.transform.parent.gameObject.activeSelf);
    }

    /// <summary>
    /// Counts sequins whose rotation quaternion z is not negative. A new level starts with none,
    /// and a full sweep brings all maxSequins up.
    /// </summary>
    static int Up() { return SequinsController.I.objs.Count(o => o.transform.rotation.z >= 0f); }
    /// <summary>
    /// A moment the given number of seconds ago, encoded with DateTime.ToBinary the way the stored
    /// time keys are.
    /// </summary>
    static string Ago(double seconds) { return DateTime.Now.AddSeconds(-seconds).ToBinary().ToString(); }
    /// <summary>
    /// Achievement values for all levels, two stars and three stars, in that order.
    /// </summary>
    static float[] Achieved() { return new[] { "QuizAllLevels", "Quiz2Star", "Quiz3Star" }.Select(a => PlayerPrefs.GetFloat("achieve_level_" + a + "Complete")).ToArray(); }

    /// <summary>
    /// Opens the attempts dialog and accepts a video that is reported as not shown.
    /// </summary>
    static void RefillWithoutVideo()
    {
        Play.Do("click UI Root/Attempts");
        Play.WithoutVideo(() => Play.Do("click UI Root/AttemptsDialog/Yes"));
    }

    [Fact]
    public void QuizMenuShowsCategoriesAndTheirLevelsAndALevelStartsTheQuiz()
    {
        // With these keys the Sights card shows 1/5 and a 3000 reward. Its Level1 has index 1120
        // and two stars, Level2 is open and Level3 is locked.
        Prefs("Stars1120", 2, "State2120", 0, "Sights", 1);
        Play.Start("Main", 60, keepData: true);
        Play.Do("click UI Root/Main/Tabs/Quiz");
        Assert.Equal("1/5", Play.Get<UILabel>(Cats + "Sights/Levels").text);
        Assert.Equal("3000", Play.Get<UILabel>(Cats + "Sights/Reward/Label").text);
        Assert.False(Play.Find(Cats + "Sights/Timer").activeSelf);
        Play.Do("click " + Cats + "Sights");
        Assert.False(Play.Find(Cats).activeSelf);
        Assert.Equal("Sights", PlayerPrefs.GetString("QuizMode"));
        Assert.Equal(3000, PlayerPrefs.GetInt("QuizModeReward"));
        Assert.Equal(1120, Play.Get<QuizLevelItem>(Levels + "Level1").index);
        Assert.Equal(new[] { true, true, false, false }, new[] { "Star0", "Star1", "Star2", "Lock" }.Select(s => Play.Find(Levels + "Level1/" + s).activeSelf));
        Assert.False(Play.Find(Levels + "Level2/Lock").activeSelf);
        Assert.True(Play.Find(Levels + "Level3/Lock").activeSelf);
        // A click on the locked Level3 stays in Main; Level2 opens Quiz at level 2 of 5.
        Play.Do("click " + Levels + "Level3");
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Play.Do("click " + Levels + "Level2");
        Assert.Equal("Quiz", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Level 2/5", Play.Get<UILabel>("UI Root/Level").text);
        Assert.Contains("Sights 2", Quiz.I.answers.Select(a => a.text));
        // Back from Quiz opens Main on the level list and leaves ModeToggle at 0.
        Play.Do("click UI Root/Back");
        Engine.Frames(60);
        Assert.True(Play.Find(Levels).activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ModeToggle"));
        Play.NoErrors();
    }

    [Fact]
    public void BackFromTheQuizOpensTheLevelsOfTheCategoryPlayed()
    {
        StartQuiz("Sights");
        Play.Do("click UI Root/Back");
        Engine.Frames(60);
        Assert.Equal(1120, Play.Get<QuizLevelItem>(Levels + "Level1").index);
        Assert.Equal("Sights", PlayerPrefs.GetString("QuizMode"));
        Play.NoErrors();
    }

    [Fact]
    public void TouchRevealsThePictureAndTheRightAnswerWinsStarsAndTheNextLevel()
    {
        StartQuiz("Sights");
        // The first Sights level puts the picture named Sights 1 on mat1, and one touch turns
        // every sequin up.
        Assert.Equal("Sights 1", Segmenting.I.mat1.GetTexture("_SecondTex").name);
        Assert.Equal(0, Up());
        Touch();
        Assert.Equal(Quiz.I.maxSequins, Up());
        // A right answer after one touch gives three stars, saved to Stars1120. It opens the next
        // level, sets Sights to 1 and sets all three achievements to 1.
        Play.Do("click " + Answer(true));
        Engine.Frames(90);
        Assert.True(Play.Find("UI Root/WinDialog").activeSelf);
        Assert.All(Quiz.I.winStars, s => Assert.True(s.activeSelf));
        Assert.Equal(3, PlayerPrefs.GetInt("Stars1120"));
        Assert.Equal(0, PlayerPrefs.GetInt("State2120", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("Sights"));
        Assert.Equal(new[] { 1f, 1f, 1f }, Achieved());
        // Next moves to level 2 with its picture and all sequins down again; a second win raises
        // the all-levels achievement to 2.
        Play.Do("click UI Root/WinDialog/Next");
        Assert.Equal("Level 2/5", Play.Get<UILabel>("UI Root/Level").text);
        Assert.Equal("Sights 2", Segmenting.I.mat1.GetTexture("_SecondTex").name);
        Assert.Equal(0, Up());
        Touch();
        Play.Do("click " + Answer(true));
        Assert.Equal(2f, Achieved()[0]);
        Play.NoErrors();
    }

    [Theory]
    [InlineData(1, 3)]
    [InlineData(2, 2)]
    [InlineData(3, 1)]
    public void StarsComeFromTheTouchesAndTheBestIsKept(int touches, int stars)
    {
        // Stars13 starts at 2, so the saved value has to be the higher of 2 and the stars won.
        StartQuiz("App", 0, "Stars13", 2);
        // An answer before any touch does nothing, and the button stays.
        Play.Do("click " + Answer(true));
        Assert.True(Play.Find(Answer(true)).activeSelf);
        // Touches at x 160, 360 and 560. After three, a further touch turns no more sequins up.
        for (int i = 0; i < touches; i++) Touch(160 + 200 * i);
        int up = Up();
        if (touches == 3) Touch();
        Assert.Equal(up, Up());
        Play.Do("click " + Answer(true));
        // One, two or three touches give three, two or one stars; only three stars set the
        // three-star achievement.
        Assert.Equal(stars, Quiz.I.winStars.Count(s => s.activeSelf));
        Assert.Equal(Math.Max(2, stars), PlayerPrefs.GetInt("Stars13"));
        Assert.Equal(new[] { 0f, 0f, stars == 3 ? 1f : 0f }, Achieved());
        Play.NoErrors();
    }

    [Fact]
    public void WrongAnswersSpendAttemptsThenLockTheCategoryUntilAVideoOrTheDelay()
    {
        // Auto starts with 2 attempts and 2 ads.
        StartQuiz("Auto", 0, "AttemptsAuto", 2, "NumAdAuto", 2);
        Touch();
        // A wrong answer drops to 1 attempt, shows a fill of 0.2 (1 of 5) and lights Glow.
        Play.Do("click " + Answer(false));
        Assert.Equal("1", Play.Get<UILabel>("UI Root/Attempts/Label").text);
        Assert.Equal(0.2f, Play.Get<UI2DSprite>("UI Root/Attempts").fillAmount, 3);
        Assert.True(Play.Find("UI Root/Glow").activeSelf);
        // The second wrong answer locks the category: LoseBg, a countdown under an hour, the Ad
        // button, AvailableAuto at 0, and sequins that no longer rotate.
        Play.Do("click " + Answer(false));
        Assert.True(Play.Find("UI Root/LoseBg").activeSelf);
        Assert.StartsWith("Free in: 59m:", Play.Get<UILabel>("UI Root/Attempts/Time").text);
        Assert.True(Play.Find("UI Root/Attempts/Ad").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("AvailableAuto", 1));
        Assert.False(SequinsController.I.canRotate);
        // A refill whose video is not shown changes nothing, even after a restart: Ad still shows
        // and the attempts label stays hidden.
        RefillWithoutVideo();
        Play.Start("Quiz", 5, keepData: true);
        Assert.True(Play.Find("UI Root/Attempts/Ad").activeSelf);
        Assert.False(Play.Find("UI Root/Attempts/Label").activeSelf);

        RefillWithoutVideo();
        // After another refused video, Yes with a shown video restores 5 attempts, spends one ad
        // (2 to 1) and reopens the category.
        Play.Do("click UI Root/AttemptsDialog/Yes");
        Assert.Equal(5, Quiz.I.attempts);
        Assert.Equal(1, PlayerPrefs.GetInt("NumAdAuto"));
        Assert.Equal(1, PlayerPrefs.GetInt("AvailableAuto"));
        Assert.False(Play.Find("UI Root/LoseBg").activeSelf);

        // With no ads left, the attempts button opens no dialog. Setting delay to 0 ends the lock
        // on the next frame, restoring 5 attempts and resetting NumAdAuto to 2.
        StartQuiz("Auto", 0, "AttemptsAuto", 1, "NumAdAuto", 0);
        Touch();
        Play.Do("click " + Answer(false));
        Play.Do("click UI Root/Attempts");
        Assert.False(Play.Find("UI Root/AttemptsDialog").activeSelf);
        Quiz.I.delay = 0;
        Engine.Frames(1);
        Assert.False(Play.Find("UI Root/LoseBg").activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("AttemptsAuto"));
        Assert.Equal(2, PlayerPrefs.GetInt("NumAdAuto"));

        // A lock stamped more than QuizDelay ago is lifted at start: the label shows 5, and a
        // wrong answer costs one attempt without locking.
        StartQuiz("Auto", 0, "AttemptsAuto", 0, "AvailableAuto", 0, "NumAdAuto", 0, "AutoTime", Ago(Scenes.QuizDelay + 1));
        Assert.Equal("5", Play.Get<UILabel>("UI Root/Attempts/Label").text);
        Touch();
        Play.Do("click " + Answer(false));
        Assert.False(Play.Find("UI Root/LoseBg").activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("AttemptsAuto"));
        Assert.Equal(2, PlayerPrefs.GetInt("NumAdAuto"));
        Play.NoErrors();
    }

    [Fact]
    public void LockedCategoryCountsDownInTheMenuAndReopensAfterTheDelay()
    {
        // Locked 10 seconds ago, the Auto card shows a countdown starting at 59m, turns grey and
        // has its collider off.
        Prefs("AvailableAuto", 0, "NumAdAuto", 0, "AutoTime", Ago(10), "QuizMode", "Auto");
        Play.Start("Main", 60, keepData: true);
        Play.Do("click UI Root/Main/Tabs/Quiz");
        Assert.True(Play.Find(Cats + "Auto/Timer").activeSelf);
        Assert.StartsWith("59m:", Play.Get<UILabel>(Cats + "Auto/Timer/Label").text);
        Assert.Equal(Color.grey, Play.Get<UI2DSprite>(Cats + "Auto").color);
        Assert.False(Play.Get<BoxCollider>(Cats + "Auto").enabled);

        // Once the stamp is past QuizDelay, the menu hides the timer, restores 5 attempts, and
        // Quiz starts available.
        PlayerPrefs.SetString("AutoTime", Ago(Scenes.QuizDelay + 1));
        Play.Start("Main", 60, keepData: true);
        Play.Do("click UI Root/Main/Tabs/Quiz");
        Assert.False(Play.Find(Cats + "Auto/Timer").activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("AttemptsAuto"));
        Play.Start("Quiz", 5, keepData: true);
        Assert.True(Quiz.I.available);
        Assert.False(Play.Find("UI Root/LoseBg").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ARefillGoesToTheCategoryWhoseCountdownEndedNotTheOnePlayedLast()
    {
        // Three locked categories: Auto stamped 10 seconds ago, Sights 2 seconds short of the
        // delay, and App already past it.
        Prefs("QuizMode", "Auto", "AttemptsAuto", 1, "AvailableAuto", 0, "NumAdAuto", 0, "AutoTime", Ago(10),
            "AvailableSights", 0, "NumAdSights", 0, "SightsTime", Ago(Scenes.QuizDelay - 2),
            "AvailableApp", 0, "NumAdApp", 0, "AppTime", Ago(Scenes.QuizDelay + 1));
        Play.Start("Main", 60, keepData: true);
        Play.Do("click UI Root/Main/Tabs/Quiz");
        Assert.True(Play.Find(Cats + "Sights/Timer").activeSelf);
        // After 2 real seconds Sights runs out. The refill reaches Sights and App, while Auto, the
        // mode played last, keeps 1 attempt and 0 ads.
        System.Threading.Thread.Sleep(2000);
        Engine.Frames(1);
        Assert.Equal(5, PlayerPrefs.GetInt("AttemptsSights"));
        Assert.Equal(2, PlayerPrefs.GetInt("NumAdApp"));
        Assert.Equal(1, PlayerPrefs.GetInt("AttemptsAuto"));
        Assert.Equal(0, PlayerPrefs.GetInt("NumAdAuto"));
        Play.NoErrors();
    }

    [Fact]
    public void LastLevelPaysTheCategoryRewardOnce()
    {
        // On the last level with a 500 reward, the win shows the congrats reward, pays 500
        // shopcurrency and sets CategoryCompleteSights.
        StartQuiz("Sights", Scenes.QuizLevels - 1, "QuizModeReward", 500);
        Touch();
        Play.Do("click " + Answer(true));
        Engine.Frames(90);
        Assert.True(Play.Find("UI Root/CongratsDialog/Reward").activeInHierarchy);
        Assert.Equal(500, PlayerPrefs.GetInt("shopcurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("CategoryCompleteSights"));
        Play.Do("click UI Root/CongratsDialog/Menu");
        Engine.Frames(60);
        Assert.True(Play.Find(Cats).activeSelf);

        // Replaying the last level shows Menu without Next and pays nothing more.
        PlayerPrefs.SetInt("SightsQuizLevel", Scenes.QuizLevels - 1);
        Play.Start("Quiz", 5, keepData: true);
        Touch();
        Play.Do("click " + Answer(true));
        Engine.Frames(90);
        Assert.True(Play.Find("UI Root/WinDialog/Menu").activeSelf);
        Assert.False(Play.Find("UI Root/WinDialog/Next").activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("shopcurrency"));
        Play.NoErrors();
    }

    [Fact]
    public void HelperCountsPlayedLevelsAndStarsOverAllCategories()
    {
        // Five Stars keys with values 3, 2, 1, 3 and 0 are written before Main starts, and the
        // helper's counts are read from them.
        Prefs("Stars10", 3, "Stars20", 2, "Stars1120", 1, "Stars6190", 3, "Stars30", 0);
        Play.Start("Main", 5, keepData: true);
        var h = Play.Get<QuizCategoriesHelper>("QuizCategoriesHelper");
        Assert.Equal(20 * Scenes.QuizLevels, h.GetAllItemsCount());
        Assert.Equal(3, h.GetStarsItemsCount(0));
        Assert.Equal(2, h.GetStarsItemsCount(2));
        Assert.Equal(1, h.GetStarsItemsCount(3));
        Play.NoErrors();
    }
}

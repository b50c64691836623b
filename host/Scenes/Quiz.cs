// The Quiz scene: the mini sequins board over the level's picture, four answers, attempts with their lockout and video
// refill, the win and congrats dialogs, the quiz achievements a win credits; and the category prefabs
// "QuizPrefabs/QuizCategory{n}" Quiz loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// QuizLevels sets both how many textures each registered category holds and MainQuiz's
    /// numberLevels, so the two always agree. QuizDelay is shared the same way by MainQuiz's items
    /// and Quiz.delay.
    /// </summary>
    public const int QuizLevels = 5, QuizDelay = 3600;

    /// <summary>Prefab n holds the category of value n (0-9) or n*10 (10-19): its pictures, named with their answers.</summary>
    public static string QuizAnswer(int prefab, int level)
    {
        // Tracing it: prefab 3 at level 0 gives QuizMode value 3 followed by " 1", and prefab 12
        // at level 4 gives value 120 followed by " 5". If no enum member has that value, the
        // number itself is printed.
        return (Game.QuizMode)(prefab < 10 ? prefab : prefab * 10) + " " + (level + 1);
    }

    /// <summary>
    /// Registers 20 category prefabs, each holding QuizLevels 8x8 textures named by their answers.
    /// The colour index cycles through Palette by n+i; for example n=9, i=2 gives index 11 % 10 =
    /// 1.
    /// </summary>
    static void RegisterQuiz()
    {
        for (int n = 0; n < 20; n++)
        {
            var lvl = new List<Texture2D>();
            for (int i = 0; i < QuizLevels; i++) lvl.Add(Kit.Texture(QuizAnswer(n, i), 8, 8, Palette[(n + i) % Palette.Length]));
            var prefab = Kit.Prefab("QuizCategory" + n);
            // The LvlType takes the prefab's name, "QuizCategory{n}".
            prefab.AddComponent<QuizLevelHelper>().currentLvlType = new LvlType { name = prefab.name, lvl = lvl };
            Resources.Register("QuizPrefabs/QuizCategory" + n, prefab);
        }
    }

    static void BuildQuiz()
    {
        // RegisterQuiz registers all 20 categories together, so probing category 0 stands for all
        // of them, and a later build of the scene does not register them again.
        if (!Resources.Load("QuizPrefabs/QuizCategory0")) RegisterQuiz();
        var cam = Cameras(out GameObject ui, out GameObject uiCam);
        Board(cam);
        var q = Kit.Node("Quiz").AddComponent<Quiz>();
        q.maxSequins = 8;
        q.delay = QuizDelay;
        q.side1Color = new Color(0.8f, 0.8f, 0.8f);
        q.side2Color = Color.white;
        q.levelLable = Kit.Label(ui, "Level");
        Kit.Button(ui, "Back", q, "SaveModeAndGoToMain");

        var answers = Kit.Node("Answers", ui);
        q.answers = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            var b = Kit.Button(answers, "Answer" + i);
            var label = q.answers[i] = Kit.Label(b, "Label");
            EventDelegate.Add(b.GetComponent<UIButton>().onClick, () => q.CheckAnswer(label.text, b));
        }

        var attempts = Kit.Button(ui, "Attempts", q, "GiveAttempsForAd");
        attempts.AddComponent<UI2DSprite>().sprite2D = Kit.Sprite("attempts");
        q.attemptsObj = attempts.GetComponent<UIButton>();
        q.attemptsLabel = Kit.Label(attempts, "Label");
        q.attemptsTime = Kit.Label(attempts, "Time");
        // The attempts timer and the video sprite start hidden.
        q.attemptsTime.gameObject.SetActive(false);
        q.adSprite = Kit.Sprite2D(attempts, "Ad", Kit.Sprite("video"));
        q.adSprite.gameObject.SetActive(false);
        q.losebg = Kit.Node("LoseBg", ui, false);
        q.loseGlow = Kit.Node("Glow", ui, false);
        q.glowTween = q.loseGlow.AddComponent<TweenAlpha>();
        // The glow tween fades to 0 and stays disabled until it is started.
        q.glowTween.to = 0f;
        q.glowTween.enabled = false;
        q.attemptsDialogAd = Dialog(ui, "AttemptsDialog", q, "GiveYes", "GiveNo");

        var win = q.winDialog = Kit.Node("WinDialog", ui, false);
        q.bgTween = Kit.Sprite2D(win, "Bg").gameObject.AddComponent<TweenAlpha>();
        // The win dialog starts hidden; its background fades in from 0 and its window scales up
        // from half size.
        q.bgTween.from = 0f;
        q.dialogTween = Kit.Node("Window", win).AddComponent<TweenScale>();
        q.dialogTween.from = Vector3.one * 0.5f;
        q.winStars = Stars(win);
        q.winNextButton = Kit.Button(win, "Next", q, "UpdateLevel");
        q.winMenuButton = Kit.Button(win, "Menu", q, "SaveModeAndGoToMain", false);
        var congrats = q.congratsDialog = Kit.Node("CongratsDialog", ui, false);
        q.congratsStars = Stars(congrats);
        q.categoryRewardContainer = Kit.Node("Reward", congrats);
        q.categoryRewardLabel = Kit.Label(q.categoryRewardContainer, "Label");
        Kit.Button(congrats, "Menu", q, "SaveModeAndGoToMainCategories");

        // SmallRvc returns an inactive RVC. Setting currencyLabel before SetActive(true) means the
        // controller's Awake, which Unity defers until activation, already sees the label.
        var rvc = SmallRvc(Kit.Node("RVCDialogs", ui));
        rvc.currencyLabel = Kit.Label(ui, "Currency", "0");
        rvc.gameObject.SetActive(true);

        // The quiz achievements a win credits; with no category buttons here, Init starts them at 0.
        SceneAchievements(ui, r => r.StartsWith("Quiz"));
        SceneLoading(ui);
    }

    /// <summary>
    /// Returns three star nodes under the dialog, all hidden.
    /// </summary>
    static GameObject[] Stars(GameObject dialog)
    {
        var stars = new GameObject[3];
        for (int i = 0; i < 3; i++) stars[i] = Kit.Node("Star" + i, dialog, false);
        return stars;
    }
}

// The Main scene's achievements (AchieveManager, one AchieveInfo per achievement the game counts, the window and the Achieve
// prefab), return days (DayCounter), time in game (TimeCounter) and the daily rewards' bonus panel with its day tiles.
using System.Collections.Generic;
using System.Linq;
using Pet;
using UnityEngine;
using TA = AchieveManager.TypeAchive;

public static partial class Scenes
{
    // Type | English name | Russian name | the five levels (the 20% ones are rebuilt by AchieveManager.Init).
    static readonly string[] AchieveTable =
    {
        "MakeItem|Make pictures|Создай картинки|1 3 5 10 20",
        "DrawOnItem|Draw on sequins|Рисуй на пайетках|1 3 5 10 20",
        "PhotoOnItem|Photos on sequins|Фото на пайетках|1 3 5 10 20",
        "HelixLevelReached|Helix level|Уровень спирали|5 10 20 35 50",
        "CollectMoney|Collect coins|Собери монеты|1000 5000 10000 25000 50000",
        "TimeInGame|Time in game|Время в игре|600 1800 3600 10800 36000",
        "SpinWheel|Spin the wheel|Крути колесо|1 5 10 25 50",
        "Quiz2StarComplete|Quiz levels on 2 stars|Викторина на 2 звезды|1 1 1 1 1",
        "Quiz3StarComplete|Quiz levels on 3 stars|Викторина на 3 звезды|1 1 1 1 1",
        "QuizAllLevelsComplete|Quiz levels|Уровни викторины|1 1 1 1 1",
        "BuyAllSequinsEasy|Easy pictures|Лёгкие картинки|1 1 1 1 1",
        "BuyAllSequinsHard|Hard pictures|Сложные картинки|1 1 1 1 1",
        "UseHint|Use hints|Используй подсказки|1 5 10 25 50",
        "StartPaint|Paint|Раскрашивай|10 50 100 500 1000",
        "ReturnDays|Days in game|Дни в игре|2 5 10 20 30",
        "PaintInAllCategories|Paint in every category|Раскрась в каждой категории|1 2 3 5 10",
        "CategoryAnimals|Animals|Животные|1 3 5 10 20",
        "CategoryFruits|Fruits|Фрукты|1 3 5 10 20",
        "CategoryForms|Forms|Формы|1 3 5 10 20",
        "CategoryTransport|Transport|Транспорт|1 3 5 10 20",
        "CategoryEquipment|Equipment|Техника|1 3 5 10 20",
        "CategoryCars|Cars|Машины|1 3 5 10 20",
        "CategoryMasks|Masks|Маски|1 3 5 10 20",
    };
    /// <summary>
    /// Five rewards, one per achievement level. Each AchieveInfo gets its own Clone, so changing
    /// one info's rewards touches neither the others nor this array. Its length also sizes the
    /// Achieve prefab's levels, rewards and dots.
    /// </summary>
    public static readonly int[] AchieveRewards = { 100, 200, 300, 500, 1000 };
    /// <summary>
    /// Seven daily amounts give seven day tiles, and each amount is stored as a string.
    /// </summary>
    public static readonly int[] DailyRewards = { 100, 150, 200, 250, 300, 400, 500 };

    static partial void MainAchievements(MainRefs m)
    {
        var amGo = Kit.Node("AchieveManager");
        var am = amGo.AddComponent<AchieveManager>();
        am.achieveInfos = new List<AchieveManager.AchieveInfo>();
        // Each row is split on '|': the type name, parsed to TA by Enum.Parse, which throws on a
        // name not in the enum; then the English name, the Russian name, and the space-separated
        // levels, each parsed with float.Parse. For example, the SpinWheel row gives levels 1, 5,
        // 10, 25, 50 with rewards 100 to 1000.
        foreach (string row in AchieveTable)
        {
            string[] f = row.Split('|');
            am.achieveInfos.Add(new AchieveManager.AchieveInfo
            {
                typeAchive = (TA)System.Enum.Parse(typeof(TA), f[0]), engName = f[1], RusName = f[2], icon = Kit.Sprite("achieve_" + f[0]),
                levels = System.Array.ConvertAll(f[3].Split(' '), float.Parse), rewards = (int[])AchieveRewards.Clone(),
            });
        }
        am.spriteMoney = Kit.Sprite("coin");
        am.spriteCrystal = Kit.Sprite("crystal");
        // The helper is found by node name and needs that node in the scene before this runs.
        am.quizCatHelper = Host.Find("QuizCategoriesHelper").GetComponent<QuizCategoriesHelper>();
        Kit.Node("ColorsByNumbersHelper").AddComponent<ColorsByNumbersHelper>();

        // The window is built hidden with a vertical grid of 120-high rows. Its Close button and
        // the main screen's open button both call AchieveManager by method name.
        var window = am.achievementsWindow = Kit.Node("Achievements", m.uiRoot, false);
        am.achievesGrid = Kit.Add<UIGrid>(window, "Grid");
        am.achievesGrid.arrangement = UIGrid.Arrangement.Vertical;
        am.achievesGrid.cellHeight = 120f;
        Kit.Button(window, "Close", am, "CloseAchievementsWindow");
        Kit.Button(m.main, "AchievementsBtn", am, "OpenAchievementsWindow");

        var p = am.achievePrefab = Kit.Prefab("Achieve");
        var a = p.AddComponent<Achieve>();
        // The arrays are sized to five so they match each info's five levels and rewards.
        a.levels = new float[AchieveRewards.Length];
        a.rewards = new int[AchieveRewards.Length];
        a.icon = Kit.Sprite2D(p, "Icon");
        a.label = Kit.Label(p, "Label");
        a.statusFill = Kit.Sprite2D(Kit.Node("Status", p), "Fill");
        a.btnGetParent = Kit.Node("Reward", p);
        a.btnGet = Kit.Button(a.btnGetParent, "Get", a, "GetReward", false);
        a.rewardAmount = Kit.Label(a.btnGetParent, "Amount");
        a.currencyIcon = Kit.Sprite2D(a.btnGetParent, "Currency");
        var dots = Kit.Node("Dots", p);
        a.dots = new GameObject[AchieveRewards.Length];
        // Dots Dot0 to Dot4, one per level, all made with the false argument.
        for (int i = 0; i < a.dots.Length; i++) a.dots[i] = Kit.Node("Dot" + i, dots, false);

        Kit.Node("DayCounter").AddComponent<DayCounter>();
        Kit.Node("TimeCounter").AddComponent<TimeCounter>().saveTime = 10f;

        var panel = Kit.Node("BonusPanel", m.uiRoot, false);
        // Both buttons drive the same panel: the one on the main screen has active true and the
        // Close inside the panel has false.
        BonusButton(m.main, "BonusBtn", panel, true);
        BonusButton(panel, "Close", panel, false);
        var drc = Kit.Node("DailyRewards").AddComponent<DailyRewardsController>();
        drc.grid = Kit.Add<UIGrid>(panel, "Days");
        // With four per line, the seven day tiles lay out as a row of 4 and a row of 3.
        drc.grid.maxPerLine = 4;
        foreach (int money in DailyRewards)
            drc.rewards.Add(new DailyRewardsController.DailyReward { value = money.ToString(), icons = new List<Sprite>(Kit.Sprites("coins_on", "coins_off")) });
        var tile = Kit.Prefab("DayTile");
        var t = drc.itemPrefab = tile.AddComponent<DailyRewardItemMono>();
        t.rewardIcon = Kit.Sprite2D(tile, "Icon");
        t.rewardValueLabel = Kit.Label(tile, "Value");
        t.dayLabel = Kit.Label(tile, "Day");
        t.claimedBg = Kit.Node("Claimed", tile, false);
        t.activeBg = Kit.Node("Active", tile, false);
        var claim = Kit.Node("Claim", panel);
        claim.AddComponent<UI2DSprite>();
        claim.AddComponent<BoxCollider>();
        // The label's text is chosen once, by the system language at build time.
        Kit.Label(claim, "Label", Application.systemLanguage == SystemLanguage.Russian ? "Забрать" : "Claim");
        drc.claimButton = claim.AddComponent<ClaimButton>();
    }

    static void BonusButton(GameObject parent, string name, GameObject panel, bool open)
    {
        var b = Kit.Button(parent, name).AddComponent<OpenBonusPanel>();
        b.bonusPanel = panel;
        b.active = open;
    }

    /// <summary>
    /// A mini-game scene's AchieveManager: the rows of Main's list that keep, an empty quiz helper, a hidden window.
    /// </summary>
    static void SceneAchievements(GameObject uiRoot, System.Func<string, bool> keep)
    {
        var go = Kit.Node("AchieveManager");
        var am = go.AddComponent<AchieveManager>();
        am.quizCatHelper = go.AddComponent<QuizCategoriesHelper>();
        am.quizCatHelper.categories = new QuizCategoryItem[0];
        am.achieveInfos = AchieveTable.Where(keep).Select(r => r.Split('|'))
            .Select(f => new AchieveManager.AchieveInfo
            {
                typeAchive = (TA)System.Enum.Parse(typeof(TA), f[0]), engName = f[1], RusName = f[2],
                levels = System.Array.ConvertAll(f[3].Split(' '), float.Parse), rewards = (int[])AchieveRewards.Clone()
            }).ToList();
        am.achievementsWindow = Kit.Node("Achievements", uiRoot, false);
        am.achievesGrid = Kit.Add<UIGrid>(am.achievementsWindow, "Grid");
        var p = am.achievePrefab = Kit.Prefab("Achieve");
        var a = p.AddComponent<Achieve>();
        // levels are sized to five, while dots are left empty; Get here is a plain node rather
        // than a button.
        a.levels = new float[AchieveRewards.Length];
        a.icon = Kit.Sprite2D(p, "Icon");
        a.label = Kit.Label(p, "Label");
        a.rewardAmount = Kit.Label(p, "Amount");
        a.statusFill = Kit.Sprite2D(Kit.Node("Status", p), "Fill");
        a.btnGetParent = Kit.Node("Reward", p);
        a.btnGet = Kit.Node("Get", a.btnGetParent, false);
        a.dots = new GameObject[0];
    }
}

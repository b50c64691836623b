// The Main scene's quiz menu: a button per Game.QuizMode category, the level grid QuizCategorySelect fills, and the
// QuizCategoriesHelper the achievements count quiz stars with.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the quiz menu into Game's existing quizCategoriesGrid and scroll, then hands the
    /// pieces to QuizCategoriesHelper and QuizCategorySelect through their fields.
    /// </summary>
    static partial void MainQuiz(MainRefs m)
    {
        Game g = m.game;
        var items = new List<QuizCategoryItem>();
        // Each name in Game.QuizMode gets one button and one QuizCategoryItem, and
        // helper.categories keeps them in that same order.
        foreach (string mode in System.Enum.GetNames(typeof(Game.QuizMode)))
        {
            string name = mode;
            // The click passes this button's own category name to Game.I.OpenQuizCategory.
            var b = Kit.Button(g.quizCategoriesGrid, name, () => Game.I.OpenQuizCategory(name));
            b.AddComponent<UI2DSprite>().sprite2D = Kit.Sprite("quiz_" + name);
            var item = b.AddComponent<QuizCategoryItem>();
            item.numberLevels = QuizLevels;
            item.delay = QuizDelay;
            item.available = true;
            item.completeLevels = Kit.Label(b, "Levels");
            item.rewardLabel = Kit.Label(Kit.Node("Reward", b), "Label");
            item.timeLable = Kit.Label(Kit.Node("Timer", b, false), "Label");
            items.Add(item);
        }
        var helper = Kit.Node("QuizCategoriesHelper").AddComponent<QuizCategoriesHelper>();
        helper.categories = items.ToArray();

        // A level cell has a number label, three star sprites and a lock sprite, and it becomes
        // QuizCategorySelect's levelItemPrefab.
        var cell = Kit.Prefab("QuizLevel");
        cell.AddComponent<UIWidget>();
        cell.AddComponent<BoxCollider>();
        var level = cell.AddComponent<QuizLevelItem>();
        level.number = Kit.Label(cell, "Number");
        level.starObjects = new GameObject[3];
        for (int i = 0; i < 3; i++) level.starObjects[i] = Kit.Sprite2D(cell, "Star" + i, Kit.Sprite("star")).gameObject;
        level.lockObject = Kit.Sprite2D(cell, "Lock", Kit.Sprite("lock")).gameObject;

        var gridGo = Kit.Node("QuizLevels", g.scroll, false);
        var resizer = ScrollGrid(gridGo, g.scroll.GetComponent<UIScrollView>(), 4, 0.22f);
        // With NGUI's hideInactive set, the grid leaves deactivated level cells out of its layout.
        resizer.grid.hideInactive = true;
        g.quizLevelsGrids = new[] { gridGo };

        var select = Kit.Node("QuizCategorySelect").AddComponent<QuizCategorySelect>();
        select.levelItemPrefab = cell;
        select.gridScript = resizer;
    }
}

// The Main scene's poly-by-numbers grid: SelectGeneratorCBN filling the colours-by-numbers view, one cell per model of each
// Category (icons from Resources "ColorsByNumbersIcons/..."), done and percent on each cell, a cell opens PolyByNumbers; the
// view's category switch (ColorsByNumbersMain: button N shows the panel of list entry N and hides the others).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Models per category; category c (1-based) holds PolyModels[c - 1].</summary>
    public static readonly int[] PolyModels = { 2, 2, 2, 2 };

    static partial void MainPoly(MainRefs m)
    {
        const string icons = "ColorsByNumbersIcons/IconCategory";
        bool registered = Resources.Load(icons + "1Pictures1_1");
        var cats = new List<Category>();
        for (int c = 1; c <= PolyModels.Length; c++)
        {
            cats.Add(new Category { number = c, numberOfElements = PolyModels[c - 1] });
            for (int a = 1; a <= PolyModels[c - 1] && !registered; a++)
                for (int k = 1; k <= 3; k++)
                    Resources.Register(icons + c + "Pictures" + a + "_" + k, Kit.Sprite("poly" + c + "_" + a + "_" + k));
        }

        // A cell: its icon (child 0), the done / not done sprite (child 1), the percent, the local lock.
        var cell = Kit.Prefab("PolyItem");
        cell.AddComponent<UIWidget>();
        cell.AddComponent<BoxCollider>();
        var item = cell.AddComponent<Item>();
        item.colorsByNumbersItem = true;
        item.lght = new GameObject[0];
        Kit.Sprite2D(cell, "Icon");
        Kit.Sprite2D(cell, "Done");
        item.procentObj = Kit.Node("Procent", cell, false);
        item.procentLable = Kit.Label(item.procentObj, "Label");
        var lockItem = cell.AddComponent<CustomVideoCountLI>();
        lockItem.useGlobalLock = false;
        lockItem.videosToUnlock = 1;
        lockItem.localLockUI = Kit.Button(cell, "Lock", lockItem, "ShowLockDialog", false);
        cell.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "SaveIndex"));
        // The cell pops in when shown and then reads its progress.
        var pop = cell.AddComponent<TweenScaleAnimation>();
        pop.startOnEnable = true;
        pop.OnFinished = new List<EventDelegate> { new EventDelegate(item, "UpdateSprites") };

        GameObject view = m.game.colorsByNumbersGrid;
        var resizer = ScrollGrid(Kit.Node("Grid", view, false), m.game.scroll.GetComponent<UIScrollView>(), 3, 0.3f);
        var grid = resizer.grid;

        // On an object that stays active, as SelectGenerator is: hiding the view would stop its spawning.
        var select = Kit.Node("SelectGeneratorCBN").AddComponent<SelectGeneratorCBN>();
        select.lockItemPrefab = cell;
        select.gridScript = resizer;
        select.categories = cats;

        var menu = Kit.Node("Categories", view).AddComponent<ColorsByNumbersMain>();
        menu.categories = new List<MenuCategory>();
        for (int c = 0; c < 3; c++)
        {
            int n = c;
            menu.categories.Add(new MenuCategory { categoryObjects = new[] { Kit.Node("Category" + c, view) } });
            Kit.Button(menu.gameObject, "Category" + c, () => menu.ShowCategory(n));
        }
    }
}

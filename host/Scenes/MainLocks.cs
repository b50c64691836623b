// The Main scene's locks, shop, rewards and in-app lockers: each grid cell's own lock and shop overlays (the cell's lock is
// local, as SelectGeneratorCBN's cells are; one global overlay cannot follow a grid of pooled cells), the choice dialog's
// way to the symmetry game, the reward buttons and the in-app shop window.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static partial void MainLocks(MainRefs m)
    {
        var cell = m.cellPrefab;
        var li = cell.GetComponent<CustomVideoCountLI>();
        li.useGlobalLock = false;
        li.localLockUI = Kit.Button(cell, "Lock", li, "ShowLockDialog", false);
        li.localShopUI = Kit.Button(cell, "Shop", li, "ShowLockDialog", false);
        Kit.Label(li.localShopUI, "Price");
        // The videos-left badge is a second mark of the same lock: hidden once the item is unlocked by any way.
        var dl = cell.AddComponent<DoubleLockItem>();
        dl.lockItem = li;
        dl.lockObj = li.videosLeftLabel.transform.parent.gameObject;

        Kit.Node("InAppUIController").AddComponent<Pet.InAppUIController>();

        // A shop item with a choice: buy it, or play its levelNumber symmetry levels (ShowLockDialog saved the item).
        var rvc = m.rvc;
        var sym = Kit.Button(rvc.shopChoiceLockDialogUI, "Symmetry", m.game, "SaveMode");
        var onSym = sym.GetComponent<UIButton>().onClick;
        onSym.Add(new EventDelegate(sym.AddComponent<MenuButton>(), "UpdateMenu"));
        EventDelegate.Add(onSym, () => SceneManager.LoadSceneAsync("Symmetry"));

        rvc.rewardDialogUIFree.transform.Find("Yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(rvc, "CloseRewardDialog"));
        Kit.Button(m.main, "FreeReward", () => rvc.rewardDialogUIFree.SetActive(true));
        Kit.Button(m.main, "VideoReward", () => rvc.ShowRewardDialog(TypeOfReward.Video));
        Kit.Button(m.main, "Bonus", () => rvc.ShowRewardDialog(TypeOfReward.Bonus));
    }
}

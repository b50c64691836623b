/*
 * Keeps a pool of selectable item widgets under a grid and refills it for one category at a time.
 * Start hides the grid and spawns widgets over several frames until maxItems exist, then passes
 * them to the grid and refreshes the menu and the game's select mode. UpdateItemsAndShow takes the
 * category's list from RewardedVideoController and grows the pool if it is too small. It then
 * copies each entry's lock and icon data onto the widget with the same index, hides the extra
 * widgets, and sorts and reorders the rest by sortOrder. Purchase state is kept per category in
 * PlayerPrefs under "isUnlockInapp" plus the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the three components taken from one spawned prefab instance, so later passes can set up a
/// widget without calling GetComponent again.
/// </summary>
[System.Serializable]
public class SelectItem
{
    public CustomVideoCountLI lockItem;
    public Item settingsItem;
    public InAppItem inappItem;
}

public class SelectGenerator : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last SelectGenerator to wake is the one reachable here.
    /// </summary>
    public static SelectGenerator Instance;

    /// <summary>
    /// Target pool size. UpdateItemsAndShow raises it when a category has more entries, and nothing
    /// here lowers it.
    /// </summary>
    public int maxItems = 40;
    public int itemsPerFrame = 2;

    /// <summary>
    /// When true, every shown item has its in-app locker disabled instead of refreshed.
    /// </summary>
    public bool inAppDebug;

    [SerializeField]
    public List<SelectItem> levelItems = new List<SelectItem>();
    /// <summary>
    /// The list object taken from the current category. Its entries get a back-reference to their
    /// widget in SetLockItemValues, and that reference is cleared when the category changes.
    /// </summary>
    public List<ListItem> currentItems = new List<ListItem>();
    public List<int> sortOrders = new List<int>();

    public bool useGenerator = false;

    public GameObject lockItemPrefab;
    public GridResizer gridScript;
    public SelectItemsSettings itemsSettings;
    
    private WaitForEndOfFrame wfeof = new WaitForEndOfFrame();
    private RewardedVideoController rvc;
    private int currentItemCnt = 0;

    private GameObject selectSpritesPrefab;
    public Sprite[] itemsSprites;

    /// <summary>
    /// Stored so SortBySortOrder can mark the right category as sorted.
    /// </summary>
    private int currentCatIndex;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        rvc = RewardedVideoController.Instance;
        // Stays hidden while widgets spawn; UpdateItemsAndShow turns it on again.
        gridScript.gameObject.SetActive(false);
        StartCoroutine(SpawnItems());
    }    

    /// <summary>
    /// Each pass adds itemsPerFrame widgets, waits for the end of the frame, then starts a new pass
    /// until currentItemCnt reaches maxItems. The count is checked after adding, so it can
    /// overshoot: with maxItems 5 and itemsPerFrame 2, passes give 2, 4, 6 widgets.
    /// </summary>
    IEnumerator SpawnItems()
    {
        for (int i = 0; i < itemsPerFrame; i++)
        {
            GameObject newItem = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);
            SelectItem levelItem = new SelectItem();
            levelItem.lockItem = newItem.GetComponent<CustomVideoCountLI>();
            levelItem.settingsItem = newItem.GetComponent<Item>();
            levelItem.inappItem = newItem.GetComponent<InAppItem>();
            levelItems.Add(levelItem);
            currentItemCnt++;
        }

        yield return wfeof; 

        if (currentItemCnt >= maxItems) 
        {
            gridScript.SetSelectWidgets(levelItems);
            gridScript.UpdateGrid();
            MiddleMenu.Instance.UpdateMenu();
            Game.I.UpdateSelectMode();
        }
        else
        {
            StartCoroutine(SpawnItems());
        }

    }

    /// <summary>
    /// Fills the pool up to maxItems within a single frame, for a category that needs more widgets
    /// than exist. Unlike SpawnItems it does not refresh MiddleMenu.
    /// </summary>
    void Spawn()
    {
        while (currentItemCnt < maxItems)
        {
            GameObject newItem = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);
            SelectItem levelItem = new SelectItem();
            levelItem.lockItem = newItem.GetComponent<CustomVideoCountLI>();
            levelItem.settingsItem = newItem.GetComponent<Item>();
            levelItem.inappItem = newItem.GetComponent<InAppItem>();
            levelItems.Add(levelItem);
            currentItemCnt++;
        }

        gridScript.SetSelectWidgets(levelItems);
        gridScript.UpdateGrid();

        Game.I.UpdateSelectMode();
    }

    public void UpdateItemsAndShow(int catIndex)
    {
        currentCatIndex = catIndex;
        // Clears the old category's back-references so they no longer point at widgets that are
        // about to be reused.
        foreach (ListItem li in currentItems)
            li.lockItem = null;

        currentItems = rvc.lockItems[catIndex].listItems;

        int countItemNumber = currentItems.Count;

        // The pool only grows. A category with 45 entries against a pool of 40 sets maxItems to
        // 45, and Spawn adds 5 widgets.
        if(countItemNumber > maxItems)
        {
            maxItems = countItemNumber;
            Spawn();
        }

        // The grid stays disabled while widgets are reconfigured and sorted, and is shown again
        // afterwards.
        gridScript.gameObject.SetActive(false);

        for (int i = 0; i < levelItems.Count; i++)
        {
            // Widgets past the category's count get sortOrder 99999, so sorting puts them last,
            // and they are hidden. With 30 entries and 40 widgets, indices 30 to 39 are hidden.
            if (i > countItemNumber - 1)
            {
                levelItems[i].settingsItem.sortOrder = 99999;
                levelItems[i].lockItem.gameObject.SetActive(false);
                continue;
            }
            
            SetSettingsValues(i, catIndex);
            SetLockItemValues(i);
            // The name uses typeLock, which SetLockItemValues has just copied, so this line must
            // come after that call.
            levelItems[i].lockItem.name = "LockItem" + levelItems[i].lockItem.typeLock + i;

            levelItems[i].settingsItem.UpdateSprites();
            levelItems[i].lockItem.gameObject.SetActive(true);
            if (!inAppDebug)
            {
                levelItems[i].inappItem.UpdateInappLocker();
            }
            else
            {
                levelItems[i].inappItem.DisableLocker();
            }
        }

        // Called only after every shown widget has its lock values and back-reference set.
        rvc.InitLockItems();
        SortBySortOrder();
        gridScript.gameObject.SetActive(true);
        gridScript.UpdateScroll();
    }

    /// <summary>
    /// Copies the lock data of category entry index onto the widget at the same index, and links
    /// the entry back to that widget.
    /// </summary>
    void SetLockItemValues(int index)
    {
        levelItems[index].lockItem.lockOnStart = currentItems[index].lockOnStart;
        levelItems[index].lockItem.price = currentItems[index].price;
        levelItems[index].lockItem.typeLock = currentItems[index].typeLock;
        levelItems[index].lockItem.useChoice = currentItems[index].useChoice;
        levelItems[index].lockItem.levelNumber = currentItems[index].levelNumber;
        currentItems[index].lockItem = levelItems[index].lockItem;
        levelItems[index].lockItem.videosToUnlock = currentItems[index].videosToUnlock;
        levelItems[index].settingsItem.sortOrder = currentItems[index].sortOrder;
    }

    /// <summary>
    /// Builds Resources paths as folder/itemName/iconName. settingsList is read at itemIndex, so it
    /// needs at least as many entries as the category's list. category and indexColor are 1-based:
    /// catIndex 0 and itemIndex 2 give category 1 and indexColor 3.
    /// </summary>
    void SetSettingsValues(int itemIndex,int catIndex)
    {
        levelItems[itemIndex].settingsItem.activeSprite = LoadSprite(itemsSettings.folder + "/" + itemsSettings.selectItems[catIndex].itemName + "/" + itemsSettings.selectItems[catIndex].settingsList[itemIndex].activeIconName);
        levelItems[itemIndex].settingsItem.inactiveSprite = LoadSprite(itemsSettings.folder + "/" + itemsSettings.selectItems[catIndex].itemName + "/" + itemsSettings.selectItems[catIndex].settingsList[itemIndex].inactiveIconName);
        levelItems[itemIndex].settingsItem.folder = itemsSettings.folder + "/" + itemsSettings.selectItems[catIndex].itemName;
        levelItems[itemIndex].settingsItem.firstSide = itemsSettings.selectItems[catIndex].settingsList[itemIndex].activeIconName;
        levelItems[itemIndex].settingsItem.secondSide = itemsSettings.selectItems[catIndex].settingsList[itemIndex].inactiveIconName;
        levelItems[itemIndex].settingsItem.indexColor = itemIndex + 1;
        levelItems[itemIndex].settingsItem.category = catIndex+1;
        levelItems[itemIndex].settingsItem.procentObj.SetActive(false);

        // The key uses the zero-based catIndex; PlayerPrefs.GetInt returns 0 when the key is
        // missing.
        levelItems[itemIndex].inappItem.isBuy = PlayerPrefs.GetInt("isUnlockInapp" + catIndex);

    }

    /// <summary>
    /// catNum is compared with each widget's category field, which SetSettingsValues stores
    /// 1-based. Every match is marked bought, has its locker hidden, and causes the "isUnlockInapp"
    /// key for catNum to be written. If nothing matches, nothing is stored.
    /// </summary>
    public void UnlockedItems(int catNum)
    {
        for (int i = 0; i < levelItems.Count; i++)
        {
            if(levelItems[i].settingsItem.category == catNum)
            {
                levelItems[i].inappItem.isBuy = 1;
                levelItems[i].inappItem.InAppLocker.SetActive(false);
                PlayerPrefs.SetInt("isUnlockInapp" + catNum, 1);
            }
        }
    }

    public void Unlock()
    {
        UnlockedItems(4);
    }


    /// <summary>
    /// Loads the prefab "SelectTextures" plus catIndex from Resources and takes its sprite array.
    /// </summary>
    void LoadSpritesByCatIndex(int catIndex)
    {
        selectSpritesPrefab = Resources.Load("SelectTextures" + catIndex, typeof(GameObject)) as GameObject;
        itemsSprites = selectSpritesPrefab.GetComponent<SelectSpritesHelper>().itemsSprites;

    }

    /// <summary>
    /// Resources.Load returns null when nothing exists at the path.
    /// </summary>
    private Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// List.Sort is not stable, so items with equal sortOrder may change places. The sibling
    /// indices are then reset to match the list, so the grid follows the sorted order and hidden
    /// widgets end up last.
    /// </summary>
    void SortBySortOrder()
    {
        levelItems.Sort(delegate(SelectItem x, SelectItem y) 
        {
            return x.settingsItem.sortOrder.CompareTo(y.settingsItem.sortOrder);
        });

        for (int i = 0; i < levelItems.Count; i++)
        {
            levelItems[i].settingsItem.transform.SetSiblingIndex(i);
        }
        rvc.lockItems[currentCatIndex].sorted = true;
    }
}

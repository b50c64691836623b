/*
 * Spawns one item widget for each element of each configured category, handling one category per
 * frame. For each widget it sets the category and 1-based index and loads three sprites from
 * Resources paths built from those numbers. Items from the fourth category in the list onward
 * start locked and are written, in spawn order, into the first lock list of
 * RewardedVideoController. After the last category the widgets go to the grid, the lock items are
 * initialised and the grid is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectGeneratorCBN : MonoBehaviour
{
    public GameObject lockItemPrefab;
    public GridResizer gridScript;

    public List<SelectItem> levelItems = new List<SelectItem>();
    public List<Category> categories;

    private int maxItems;
    private int currentItemCnt = 0;
    /// <summary>
    /// For category number 2 and element 3, the first sprite path is
    /// "ColorsByNumbersIcons/IconCategory2Pictures3_1"; suffixes _2 and _3 give the other two
    /// sprites.
    /// </summary>
    string locationsPath = "ColorsByNumbersIcons/IconCategory";
    string itemPrefix = "Pictures";

    private WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

    void Start()
    {
        StartCoroutine(SpawnItems());
    }    

    IEnumerator SpawnItems()
    {
        for (int i = 1; i <= categories.Count; i++)
        {
            for (int a = 1; a <= categories[i-1].numberOfElements; a++)
            {
                GameObject newItem = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);
                SelectItem levelItem = new SelectItem();
                levelItem.lockItem = newItem.GetComponent<CustomVideoCountLI>();
                levelItem.settingsItem = newItem.GetComponent<Item>();                 
                
                levelItems.Add(levelItem);

                levelItem.settingsItem.indexColor = a;
                levelItem.settingsItem.category = categories[i-1].number;            
                levelItem.settingsItem.activeSprite = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix +  a + "_1");
                levelItem.settingsItem.inactiveSprite = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix +  a + "_2");
                newItem.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix + a + "_3");
                
                // i counts from 1, so this covers the fourth list entry onward. currentItemCnt
                // indexes lockItems[0].listItems, which therefore needs at least one entry per
                // locked item.
                if(i >=4)
                {
                    levelItem.lockItem.available = false;
                    levelItem.lockItem.lockOnStart = true;
                    levelItem.lockItem.localLockUI.SetActive(true);
                    RewardedVideoController.Instance.lockItems[0].listItems[currentItemCnt].lockItem = levelItem.lockItem;
                    currentItemCnt++;
                }
            }
            // Yields once per category, not once per item.
            yield return wfeof;                
        }    

        gridScript.SetSelectWidgets(levelItems);
        gridScript.UpdateGrid();
        RewardedVideoController.Instance.InitLockItems();
        gridScript.gameObject.SetActive(true);

    }

    
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the level grid of the chosen quiz category and shows it, reusing the cells made for
/// earlier categories.
/// </summary>
public class QuizCategorySelect : MonoBehaviour
{
    public static QuizCategorySelect Instance;
    public GameObject levelItemPrefab;
    public GridResizer gridScript;

    private List<QuizLevelItem> levelItems = new List<QuizLevelItem>();

    void Awake()
    {
        Instance = this;
    }

    public void UpdateItemsAndShow(int type, int numberLevels)
    {
        List<QuizLevelItem> newItems = new List<QuizLevelItem>();
        while (levelItems.Count < numberLevels)
        {
            QuizLevelItem item = NGUITools.AddChild(gridScript.grid.gameObject, levelItemPrefab).GetComponent<QuizLevelItem>();
            levelItems.Add(item);
            // Named by its number, so each cell has its own path.
            item.name = "Level" + levelItems.Count;
            newItems.Add(item);
        }
        // SetQuizWidgets appends, so only the new cells are handed over.
        gridScript.SetQuizWidgets(newItems);

        for (int i = 0; i < levelItems.Count; i++)
        {
            QuizLevelItem item = levelItems[i];
            item.gameObject.SetActive(i < numberLevels);
            if (i >= numberLevels)
            {
                continue;
            }
            item.number.text = (i + 1).ToString();
            item.index = Convert.ToInt32(string.Empty + (i + 1) + type);
            item.stars = (QuizLevelItem.Stars)PlayerPrefs.GetInt("Stars" + item.index);
            // The first level is always open; a later one opens once Quiz has saved its state.
            int defaultState = i == 0 ? (int)QuizLevelItem.LvlType.Open : (int)QuizLevelItem.LvlType.Closed;
            item.lvlType = (QuizLevelItem.LvlType)PlayerPrefs.GetInt("State" + item.index, defaultState);
            item.UpdateLvl();
        }
        gridScript.gameObject.SetActive(true);
        gridScript.UpdateGrid();
    }
}

/*
 * Tallies, per category, how many items have a stored prize flag, and answers whether every
 * category has reached the current level of the paint-in-all-categories achievement. Start fills
 * paintedList once, and CheckPaintedLevelByIndex then compares each category's completeLevels with
 * the level AchieveManager reports, so Start must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsByNumbersHelper : MonoBehaviour
{
    public static ColorsByNumbersHelper Instance;
    public int levelPainted = -1;
    public int categoryCnt = 7;
    public int maxItemsCnt = 20;
    public List<PaintedList> paintedList = new List<PaintedList>();
    public bool useRewardController;

    AchieveManager am;
    List<ListOfList> lockItems = new List<ListOfList>();
    PaintedList tmpList = new PaintedList();
    int forSteps = 0; // Sometimes categories can have different items.

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        am = AchieveManager.Instance;

        if (useRewardController)
        {
            // When the reward controller is used, its lockItems list sets both the category count
            // and each category's item count.
            lockItems = RewardedVideoController.Instance.lockItems;
            categoryCnt = lockItems.Count;
        }

        CheckPaintedInAllCategories();
    }

    public void CheckPaintedInAllCategories()
    {
        for (int i = 0; i < categoryCnt; i++)
        {
            tmpList = new PaintedList();

            if (useRewardController)
            {
                forSteps = lockItems[i].listItems.Count;
            }
            else
            {
                forSteps = maxItemsCnt;
            }

            for (int j = 1; j <= forSteps; j++)
            {
                // Categories and items are both counted from 1 in the key, so i = 0, j = 3 reads
                // the flag stored under the suffix "13"; only a stored value of 1 counts as
                // complete.
                if (PlayerPrefs.GetInt("PolyByNumbersPrize" + (i + 1) + j) == 1)
                {
                    tmpList.levels.Add(true);
                    tmpList.completeLevels++;
                }
                else
                {
                    tmpList.levels.Add(false);
                }
            }

            paintedList.Add(tmpList);
        }
    }

    /// <summary>
    /// Возвращает true - если необходимо добавить к достижениям уровень.
    /// </summary>
    /// <returns></returns>
    public bool CheckPaintedLevelByIndex()
    {
        int currentAchieveLevel = am.GetCurrentAchieveLevel(AchieveManager.TypeAchive.PaintInAllCategories);

        Debug.Log($"currentAchieveLevel: {currentAchieveLevel}");

        // A level of -1 from AchieveManager means there is no level to check, so nothing is added.
        if (currentAchieveLevel == -1)
        {
            return false;
        }

        for (int i = 0; i < categoryCnt; i++)
        {
            // paintedList is indexed by category, so it must hold at least categoryCnt entries.
            if (paintedList[i].completeLevels < currentAchieveLevel) 
            {
                return false;
            }
        }

        levelPainted = currentAchieveLevel;
        return true;
    }

}

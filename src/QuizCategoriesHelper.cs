/*
 * Counts quiz levels and star scores across the listed categories. Init, run once from Start,
 * reads each category's keys of "Stars" plus level number plus QuizMode value, the same keys Quiz
 * writes, and keeps only the nonzero scores under the category's object name.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuizCategoriesHelper : MonoBehaviour
{
    public QuizCategoryItem[] categories;
    /// <summary>
    /// Nonzero star scores per category object name; each name must parse as a QuizMode value.
    /// </summary>
    private Dictionary<string, List<int>> levelsStars = new Dictionary<string, List<int>>();

    private string currentPrefName;
    private List<int> starsCnt = new List<int>();

    void Start()
    {
        Init();
    }

    public int GetAllItemsCount()
    {
        int cnt = 0;
        foreach(QuizCategoryItem i in categories)
        {
            cnt += i.numberLevels;
        }
        return cnt;
    }

    /// <summary>
    /// 0 counts every won level and other values count levels with exactly that score, except 2,
    /// which adds the 3-star count to mean at least 2. Example: scores 1, 2, 3, 3 give 4, 1, 3 and
    /// 2 for arguments 0 to 3.
    /// </summary>
    public int GetStarsItemsCount(int stars)
    {
        int cnt = 0;
        foreach (QuizCategoryItem i in categories)
        {
            if (stars == 0)
            {           
                cnt += levelsStars[i.transform.name].Count;
            }
            else
            {
                for (int j = 0; j < levelsStars[i.transform.name].Count; j++)
                {
                    if (levelsStars[i.transform.name][j] == stars)
                    {
                        cnt++;
                    }
                }
            }
        }
        if (stars + 1 == 3)
        {
            cnt += GetStarsItemsCount(stars + 1);
        }
        return cnt;
    }

    private void Init()
    {
        levelsStars.Clear();
        foreach (QuizCategoryItem i in categories)
        {     
            starsCnt = new List<int>();
            var gmMode = TalleTix.EnumOperations.ParseEnum<Game.QuizMode>(i.transform.name);
            for (int j = 0; j < i.numberLevels; j++)
            {
                currentPrefName = "Stars" + (j + 1).ToString() + (int)gmMode;

                    if (PlayerPrefs.HasKey(currentPrefName) && PlayerPrefs.GetInt(currentPrefName) != 0)
                    {
                        starsCnt.Add(PlayerPrefs.GetInt(currentPrefName));
                    }               
            }
            levelsStars.Add(i.transform.name, starsCnt);
        }
    }
}

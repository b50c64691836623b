using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One level cell of a quiz category: its number, best stars and whether it is open. A click on an
/// open cell plays that level in the Quiz scene.
/// </summary>
public class QuizLevelItem : MonoBehaviour
{
    /// <summary>
    /// Read from "State" + index, which Quiz.SaveStars sets to 0 once a level is reached, so Open
    /// stays first.
    /// </summary>
    public enum LvlType
    {
        Open,
        Closed
    }

    public enum Stars
    {
        Zero,
        One,
        Two,
        Three
    }

    public UILabel number;
    /// <summary>
    /// Level number and category value joined as digits, as in Quiz's "Stars" and "State" keys:
    /// level 3 of category 120 is 3120.
    /// </summary>
    public int index;
    public Stars stars;
    public LvlType lvlType;
    public GameObject[] starObjects;
    public GameObject lockObject;

    public void UpdateLvl()
    {
        for (int i = 0; i < starObjects.Length; i++)
        {
            starObjects[i].SetActive(lvlType == LvlType.Open && i < (int)stars);
        }
        lockObject.SetActive(lvlType == LvlType.Closed);
    }

    void OnClick()
    {
        if (lvlType == LvlType.Closed)
        {
            return;
        }
        // Quiz starts at "<QuizMode>QuizLevel"; Game.SaveMode stored the category under "QuizMode"
        // when it opened this grid.
        PlayerPrefs.SetInt(PlayerPrefs.GetString("QuizMode") + "QuizLevel", int.Parse(number.text) - 1);
        if (SceneController.Instance)
        {
            SceneController.Instance.ShowLoadingScreen();
        }
        SceneManager.LoadScene("Quiz");
    }
}

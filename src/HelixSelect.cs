/*
 * Switches between the ball selection screen and the game. ShowSelect shows the selection objects,
 * hides the game objects and pauses time; HideSelect reverses both. SetBall enables exactly one
 * ball by index and then closes the screen.
 */
using UnityEngine;

public class HelixSelect : MonoBehaviour
{
    public static HelixSelect Instanse;

    public GameObject[] selectObjs;
    public GameObject[] gameObjs;
    public GameObject selectButton;

    public GameObject[] balls;

    public UIScrollView scroll;

    private void Awake()
    {
        Instanse = this;
    }

    void Update()
    {

    }

    public void ShowSelect()
    {
        selectButton.SetActive(false);
        foreach (var item in selectObjs)
        {
            item.SetActive(true);
        }
        foreach (var item in gameObjs)
        {
            item.SetActive(false);
        }
        scroll.ResetPosition();

        // A timeScale of 0 freezes physics and scaled time while the player chooses; HideSelect
        // sets it back to 1.
        Time.timeScale = 0;
    }
    public void HideSelect()
    {
        foreach (var item in selectObjs)
        {
            item.SetActive(false);
        }
        foreach (var item in gameObjs)
        {
            item.SetActive(true);
        }
        Time.timeScale = 1;
    }
    public void HideSelectButton()
    {
        selectButton.SetActive(false);
    }
    public void SetBall(int index)
    {
        foreach (var item in balls)
        {
            item.SetActive(false);
        }
        // The index must lie within balls; all the others were switched off just above.
        balls[index].SetActive(true);
        HideSelect();
    }


}

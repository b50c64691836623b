/*
 * Shows the loading screen at once and again half a second later. WaitForSeconds follows
 * timeScale, so the second call waits while the game is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuButton : MonoBehaviour 
{
    public void UpdateMenu()
    {
        if (SceneController.Instance)
            SceneController.Instance.ShowLoadingScreen();

        StartCoroutine(ShowLoadingScreenDelay());
    }

    IEnumerator ShowLoadingScreenDelay()
    {
        yield return new WaitForSeconds(0.5f);
        if (SceneController.Instance)
            SceneController.Instance.ShowLoadingScreen();
    }
}

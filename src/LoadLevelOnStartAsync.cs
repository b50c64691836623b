/*
 * Starts loading the named scene asynchronously on Start, and does nothing when no name is set.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelOnStartAsync : MonoBehaviour 
{
	public string levelName;

	void Start ()
    {
        if (!string.IsNullOrEmpty(levelName))
            StartCoroutine (LoadNewLevel ());
	}
	
	IEnumerator LoadNewLevel()
    {
		AsyncOperation async = Application.LoadLevelAsync(levelName);

        // If there is a loading screen, its label coroutine is started and this coroutine waits
        // for the load. Otherwise the coroutine ends at once while the load keeps running.
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
	}
}

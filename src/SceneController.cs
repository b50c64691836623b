using UnityEngine;

/// <summary>
/// Shows this scene's loading screen before a scene change; the screen goes with the scene.
/// </summary>
public class SceneController : MonoBehaviour
{
    public static SceneController Instance;

    public LoadingScreen loadingScreen;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A second call while the screen is up changes nothing, so the dots run once.
    /// </summary>
    public void ShowLoadingScreen()
    {
        if (!loadingScreen.gameObject.activeSelf)
        {
            loadingScreen.gameObject.SetActive(true);
            loadingScreen.StartCoroutine(loadingScreen.LabelUpdate());
        }
    }
}

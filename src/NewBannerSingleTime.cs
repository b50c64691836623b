/*
 * Shows a "new" banner until it has been dismissed once. The dismissal is kept under the key
 * prefPrefix plus "SingleTimeNewBanner".
 */
using UnityEngine;

public class NewBannerSingleTime : MonoBehaviour 
{
    public string prefPrefix;

	void Awake () 
    {
        if (PlayerPrefs.HasKey(prefPrefix + "SingleTimeNewBanner"))
        {
            // Once the key exists, the banner is destroyed before it is ever seen.
            Destroy(gameObject);
        }
	}

    public void RemoveBanner()
    {
        if (!PlayerPrefs.HasKey(prefPrefix + "SingleTimeNewBanner"))
        {
            PlayerPrefs.SetInt(prefPrefix + "SingleTimeNewBanner", 1);
            Destroy(gameObject);
        }
    }
}

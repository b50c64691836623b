/*
 * On click, shows an interstitial ad if the ad singleton exists.
 */
using UnityEngine;

public class ShowIntBannerOnClick : MonoBehaviour
{
    void OnClick()
    {
        if (AdMob.Instance)
        {
            AdMob.Instance.ShowInterstitialBanner();
        }
    }
}

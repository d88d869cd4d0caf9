using UnityEngine;

/// <summary>
/// Plain stand-in for the ad network: an interstitial is "loaded" on request and "shown" once;
/// both are only logged.
/// </summary>
public class AdsManager : SingletonForScripts<AdsManager>
{
    bool interstitialLoaded;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void RequestForAd()
    {
        interstitialLoaded = true;
        Debug.Log("Ads: interstitial loaded");
    }

    public void ShowInterstitial()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Debug.Log("Ads: interstitial shown");
    }
}

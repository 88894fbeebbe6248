// A plain stand-in for the ad network's manager: no ad is fetched or drawn; it logs the
// interstitials that it would show and counts the game time since the last one.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager Instance;

    public bool BannerAdsEnabled;
    private float lastInterstitialTime;

    public float SecondsSinceLastInterstitial
    {
        get { return Time.time - lastInterstitialTime; }
    }

    void Awake()
    {
        Instance = this;
        lastInterstitialTime = Time.time;
    }

    public void ShowBannerAds()
    {
        BannerAdsEnabled = true;
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdManager: an interstitial is shown");
        lastInterstitialTime = Time.time;
    }
}

// Stand-in for the Android native plugin's AdMob ads: prints each call and counts interstitials and banners.
using UnionAssets.FLE;
using UnityEngine;

public enum GADBannerSize
{
    BANNER, SMART_BANNER, FULL_BANNER, LEADERBOARD, MEDIUM_RECTANGLE
}

public class AndroidAdMobController : EventDispatcher
{
    public void Init(string bannerId, string interstitialId)
    {
        Debug.Log("[AndroidNative] ads init " + bannerId + " " + interstitialId);
    }

    public void AddTestDevice(string deviceId)
    {
        Debug.Log("[AndroidNative] ads test device " + deviceId);
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("[AndroidNative] create banner " + anchor + " " + size);
        BannersCreated++;
        return new GoogleMobileAdBanner();
    }

    public void LoadInterstitialAd()
    {
        Debug.Log("[AndroidNative] load interstitial");
    }

    public void ShowInterstitialAd()
    {
        InterstitialsShown++;
        Debug.Log("[AndroidNative] show interstitial");
    }

    // Loads and shows an interstitial in one go, so it counts as shown.
    public void StartInterstitialAd()
    {
        InterstitialsShown++;
        Debug.Log("[AndroidNative] start interstitial");
    }

    // For the host and the tests.
    public int InterstitialsShown { get; private set; }
    public int BannersCreated { get; private set; }
}

public class GoogleMobileAdBanner : EventDispatcher
{
    // A new banner is on screen, as the plugin's banner appears when created: AdsManager.CreateBanner
    // never calls Show, and ShowBanner only shows it again after a Hide.
    public bool IsOnScreen { get; private set; } = true;

    public void Show()
    {
        IsOnScreen = true;
        Debug.Log("[AndroidNative] show banner");
    }

    public void Hide()
    {
        IsOnScreen = false;
        Debug.Log("[AndroidNative] hide banner");
    }
}

/*
 * Wraps the AdMob controller for one top banner and for interstitial ads, all gated by the
 * persisted AdsRemoved flag. Initialize reads that flag and sets up the controller only when ads
 * are still on. CreateBanner has to run before ShowBanner or HideBanner have a banner to act on.
 * RemoveAds stores the flag and hides the banner; after that, the creating, loading and showing
 * calls return early.
 */
using UnityEngine;


public class AdsManager
{
    #region Properties

    GoogleMobileAdBanner Banner { get; set; }
    public bool AdsRemoved { get; set; }

    #endregion

    #region Banner

    /// <summary>
    /// Inicializa el manejador de anuncios.
    /// </summary>
    public void Initialize()
    {
        // Only the key's presence counts and its value is never read, so the 1 stored by RemoveAds
        // serves as a marker.
        AdsRemoved = PlayerPrefs.HasKey("AdsRemoved");

        if (AdsRemoved)
        {
            return;
        }

        // Skipped when ads were removed, so the controller is not set up for those players.
        SA_Singleton<AndroidAdMobController>.instance.Init("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        SA_Singleton<AndroidAdMobController>.instance.AddTestDevice("YOUR_TEST_DEVICE_ID");
        SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_failed_loading", OnInterstitialAdFailedLoading);
    }

    private void OnInterstitialAdFailedLoading(UnionAssets.FLE.CEvent e)
    {
        Debug.LogWarning("[AdsManager] - Interstitial ad failed loading");
    }

    /// <summary>
    /// Crea un banner en la parte superior de la aplicación.
    /// </summary>
    public void CreateBanner()
    {
        if (AdsRemoved)
        {
            return;
        }

        Banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
        Banner.addEventListener("on_banner_ad_loaded", OnBannerAdLoaded);
        Banner.addEventListener("on_banner_ad_failed_loading", OnBannerAdFailedLoading);
    }

    public void LoadInterstitialAd()
    {
        if (AdsRemoved)
        {
            return;
        }

        Debug.LogWarning("[AdsManager] - Load Interstitial Ad");
        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        if (AdsRemoved)
        {
            return;
        }

        SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
    }

    int interstitialCount;

    public bool CanShowInterstitialAd
    {
        get
        {
            // Each read advances the count. Reads 1 to 4 return false; the fifth returns true and
            // resets the count to 0, so every fifth read returns true.
            interstitialCount++;
            if ((interstitialCount % 5) != 0)
            {
                return false;
            }
            interstitialCount = 0;
            return true;
        }

    }


    public void StartInterstitialAd()
    {
        if (AdsRemoved)
        {
            return;
        }

        Debug.LogWarning("[AdsManager] - Start Interstitial Ad");
        SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
    }

    /// <summary>
    /// Oculta el banner
    /// </summary>
    public void HideBanner()
    {
        // There is no AdsRemoved check here, so RemoveAds can still hide a banner that was created
        // earlier.
        if (Banner == null)
        {
            Debug.LogWarning("[AdsManager] - Can't hide banner because is null.");
            return;
        }
        Banner.Hide();
    }

    /// <summary>
    /// Muestra el banner
    /// </summary>
    public void ShowBanner()
    {
        if (AdsRemoved)
        {
            return;
        }

        if (Banner == null)
        {
            Debug.LogWarning("[AdsManager] - Can't show banner because is null.");
            return;
        }

        // Show is skipped when the banner is already visible.
        if (Banner.IsOnScreen)
        {
            return;
        }

        Banner.Show();
    }

    public bool IsBannerOnScreen
    {
        get
        {
            return Banner != null && Banner.IsOnScreen;
        }
    }

    public void RemoveAds()
    {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        // Saving right away writes the flag to disk now, instead of waiting for the next automatic
        // save.
        PlayerPrefs.Save();

        AdsRemoved = true;

        HideBanner();
    }

    private void OnBannerAdFailedLoading(UnionAssets.FLE.CEvent e)
    {
        Debug.Log("[AdsManager] - Banner ad loading failed. Data: " + e.data);
    }

    private void OnBannerAdLoaded(UnionAssets.FLE.CEvent e)
    {
        Debug.Log("[AdsManager] - Banner ad loaded. Data: " + e.data);
    } 
    #endregion
}

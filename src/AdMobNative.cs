/*
 * Loads one AdMob native ad for a UI panel and hands its content to `NativeUnifiedUI`. Awake
 * initializes the SDK, and Start sends a single request, but only when the device reports a
 * network. The load callback only stores the ad and raises a flag. Update consumes that flag on a
 * later frame to show the panel and pass the ad on. A failed load hides the panel instead.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdMobNative : MonoBehaviour
{
    private GameObject icon;
    public GameObject panel;
    public string app_id = "YOUR_ADMOB_APP_ID";
    public string nativeId = "YOUR_ADMOB_NATIVE_AD_UNIT_ID";
    UnifiedNativeAd nativeAd;
    /// <summary>
    /// Set by the load callback and cleared by Update, so each loaded ad is pushed to the UI
    /// exactly once.
    /// </summary>
    bool unifiedNativeAdLoaded;
    void Awake()
    {
        MobileAds.Initialize(app_id);
    }
   
    void Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestNativeAd();
        }
    }
    private void RequestNativeAd()
    {
        AdLoader adLoader = new AdLoader.Builder(nativeId).ForUnifiedNativeAd().Build();
        adLoader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
        adLoader.OnAdFailedToLoad += this.HandleNativeAdFailedToLoad;
        adLoader.LoadAd(new AdRequest.Builder().Build());
    }
    private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        MonoBehaviour.print("Unified Native ad loaded.");
        this.nativeAd = args.nativeAd;
        this.unifiedNativeAdLoaded = true;
    }
    private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "Native ad failed to load: " + args.Message);
        // On failure the panel is hidden, so an empty ad frame is not left on screen.
        this.panel.SetActive(false);
        this.unifiedNativeAdLoaded=false;
    }
    void Update()
    {
        if (this.unifiedNativeAdLoaded)
        {
            
            // The flag is cleared before the ad is read, so an exception further down cannot make
            // this block repeat every frame.
            this.unifiedNativeAdLoaded = false;
            string headlineText = this.nativeAd.GetHeadlineText();
            Texture2D iconTexture = this.nativeAd.GetIconTexture();
            List<Texture2D> images = this.nativeAd.GetImageTextures();
            string bodyText = this.nativeAd.GetBodyText();
            string callToActionText = this.nativeAd.GetCallToActionText();
            this.panel.SetActive(true); 
                // Receives the ad object itself along with the extracted texts and textures.
                NativeUnifiedUI.Instance.UpdateAd(headlineText, images, bodyText, iconTexture, callToActionText, nativeAd);
            
            
        }
    }

}

/*
 * Loads one AdMob native ad and binds each of its assets to a UI object. Start initializes the SDK
 * and sends the request when a network is reachable. The load callback only stores the ad and
 * raises a flag. Update consumes the flag once: it activates `nativeObject`, writes each available
 * asset into its object and registers that object with the ad, logging any registration that
 * returns false. An asset the ad lacks leaves its object untouched, except the icon, whose object
 * is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
public class NativeAdsMethod : MonoBehaviour
{

    public string AppId = "YOUR_ADMOB_APP_ID";
    public string adId = "YOUR_ADMOB_NATIVE_AD_UNIT_ID";
    public GameObject nativeObject;
    UnifiedNativeAd nativeAd;
    /// <summary>
    /// Handoff between the load callback and Update; true means a stored ad not yet drawn.
    /// </summary>
    bool unifiedNativeAdLoaded;

    public GameObject appIcon;
    public GameObject headlines;
    public GameObject bodyText;
    public GameObject bigImage;
    public GameObject callToAction;
    public GameObject text;
    public GameObject adChoice;
    void Start()
    {
        MobileAds.Initialize(AppId);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestNativeAd();
        }
    }
    void Update()
    {
        if (unifiedNativeAdLoaded)
        {
            nativeObject.SetActive(true);
            // Cleared first so the binding below runs once per loaded ad.
            unifiedNativeAdLoaded = false;
            Texture2D icon = nativeAd.GetIconTexture();
            if (icon != null)
            {
                
                appIcon.GetComponent<RawImage>().texture = icon;
                if (!nativeAd.RegisterIconImageGameObject(appIcon))
                    Debug.Log("RegisterIconImageGameObject Unsuccessfull");
            }
            else {
                // icon is null
                appIcon.SetActive(false);
            }
            Texture2D adChoiceIcon = nativeAd.GetAdChoicesLogoTexture();
            // Without an AdChoices logo, the object keeps its old texture and is not registered.
            if (adChoiceIcon != null)
            {
                adChoice.GetComponent<RawImage>().texture = adChoiceIcon;
                nativeAd.RegisterAdChoicesLogoGameObject(adChoice);

            }
            string headlineText = nativeAd.GetHeadlineText();

            // A null headline leaves the previous text in place; the body and call-to-action
            // checks work the same way.
            if (headlineText != null)
            {
                headlines.GetComponent<Text>().text = headlineText;

                if (!nativeAd.RegisterHeadlineTextGameObject(headlines))
                    Debug.Log("RegisterHeadlineTextGameObject Unsuccessfull");
            }
            string body = nativeAd.GetBodyText();
            if (body != null)
            {
                bodyText.GetComponent<Text>().text = body;
                if (!nativeAd.RegisterBodyTextGameObject(bodyText))
                    Debug.Log("RegisterBodyTextGameObject Unsuccessfull");
            }
            string callToActionText = nativeAd.GetCallToActionText();
            if (callToActionText != null)
            {
                // The label is written into `text`, while `callToAction` is the object registered
                // for clicks.
                text.GetComponent<Text>().text = callToActionText;
                if (!nativeAd.RegisterCallToActionGameObject(callToAction))
                    Debug.Log("RegisterCallToActionGameObject Unsuccessfull");
            }

            // Only the first image is displayed and registered; further images are ignored.
            if (nativeAd.GetImageTextures().Count > 0)
            {
                List<Texture2D> images = nativeAd.GetImageTextures();
                bigImage.GetComponent<RawImage>().texture = images[0];

                List<GameObject> gameObjects = new List<GameObject>();
                gameObjects.Add(bigImage);

                // A BoxCollider is added to `bigImage` each time an ad with images arrives.
                bigImage.AddComponent<BoxCollider>();
                nativeAd.RegisterImageGameObjects(gameObjects);
            }


        }
    }



    private void RequestNativeAd()
    {
        AdLoader adLoader = new AdLoader.Builder(this.adId).ForUnifiedNativeAd().Build();

        adLoader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
        adLoader.OnAdFailedToLoad += this.HandleNativeAdFailedToLoad;

        adLoader.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// A failure is only logged; there is no retry, and `nativeObject` stays as it was.
    /// </summary>
    private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Native ad failed to load: " + args.Message);
    }

    private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        Debug.Log("Unified Native Ad Loaded");
        this.nativeAd = args.nativeAd;
        this.unifiedNativeAdLoaded = true;
    }
}

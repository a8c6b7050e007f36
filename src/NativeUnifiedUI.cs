using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the assets of a loaded AdMob native ad on the panel, and registers each piece with the ad
/// so taps on it count as ad interactions.
/// </summary>
public class NativeUnifiedUI : MonoBehaviour
{
    public static NativeUnifiedUI _instance;
    public static NativeUnifiedUI Instance { get { return _instance; } }

    public Text headline;
    public Text body;
    public Text callToAction;
    public RawImage icon;
    public RawImage image;

    void Awake()
    {
        _instance = this;
    }

    public void UpdateAd(string headlineText, List<Texture2D> images, string bodyText, Texture2D iconTexture, string callToActionText, UnifiedNativeAd nativeAd)
    {
        headline.text = headlineText;
        body.text = bodyText;
        callToAction.text = callToActionText;
        icon.texture = iconTexture;
        nativeAd.RegisterHeadlineTextGameObject(headline.gameObject);
        nativeAd.RegisterBodyTextGameObject(body.gameObject);
        nativeAd.RegisterCallToActionGameObject(callToAction.gameObject);
        nativeAd.RegisterIconImageGameObject(icon.gameObject);
        // Only the first image is shown, as NativeAdsMethod does.
        if (images.Count > 0)
        {
            image.texture = images[0];
            nativeAd.RegisterImageGameObjects(new List<GameObject> { image.gameObject });
        }
    }
}

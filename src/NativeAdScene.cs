/*
 * Loads an Audience Network native ad and fills a panel from it. LoadAd disposes any earlier ad,
 * builds a new one and starts its load. The load callback turns the panel on, registers the media,
 * button and icon objects for interaction, and copies the ad's texts into the UI fields. The ad is
 * disposed when this component is disabled or destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdScene : MonoBehaviour
{

    private NativeAd nativeAd;

    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text body;
    public Text sponsored;

    [Header("Images:")]
    public GameObject mediaView;
    public GameObject iconImage;

    [Header("Buttons:")]
    public Button callToActionButton;

    [Header("Ad Choices:")]
    public AdChoices adChoices;
    public GameObject panel;
    private void Awake()
    {
        
    }

    void OnDestroy()
    {
        if (nativeAd)
        {
            nativeAd.Dispose();
        }
    }
    void Start()
    {
       
    }
    public void LoadAd()
    {
        if (nativeAd != null)
        {
            nativeAd.Dispose();
        }
        nativeAd = new NativeAd("YOUR_FACEBOOK_PLACEMENT_ID");
        nativeAd.RegisterGameObject(gameObject);
        // All UI work waits for a successful load; with no failure handler, the panel is left
        // unchanged when loading fails.
        nativeAd.NativeAdDidLoad = delegate () {
            panel.SetActive(true);
            nativeAd.RegisterGameObjectsForInteraction(
            mediaView.transform as RectTransform,
            callToActionButton.transform as RectTransform,
            iconImage.transform as RectTransform,
            null);
            adChoices.SetAd(nativeAd);
            advertiserName.text = nativeAd.AdvertiserName;
            socialContext.text = nativeAd.SocialContext;
            body.text = nativeAd.Body;
            sponsored.text = nativeAd.SponsoredTranslation;
            // The label is the first Text found under the call-to-action button.
            callToActionButton.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
        };

        nativeAd.LoadAd();
    }


    void OnDisable()
    {
        // After a disable, LoadAd must be called again to get a live ad.
        if (nativeAd != null)
        {
            nativeAd.Dispose();
        }
    }

}

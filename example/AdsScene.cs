/*
 * Builds the ad scene in code, the way the editor would hold it: six root GameObjects, each
 * carrying one ad script, with the UI that script fills laid out as its children, and the ids that
 * AdInventory serves ads under. Build returns an AdsScene holding each script, so Program and
 * JobTests can call its methods and read its panels. The native panels and the loading overlay
 * start off.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

/// <summary>
/// The scene as the editor holds it: each ad script on a GameObject, with the UI objects and ids that
/// the inspector would set.
/// </summary>
public class AdsScene
{
    public AdMobNative admobNative;
    public NativeAdsMethod nativePieces;
    public AdmobManager rewarded;
    public AdmobManager1 interstitial;
    public FacebookAdManager facebook;
    public NativeAdScene facebookNative;

    /// <summary>
    /// Each call makes a fresh set of root objects. JobTests calls it a second time after
    /// LoadScene(1) to get later copies of the managers.
    /// </summary>
    public static AdsScene Build()
    {
        var s = new AdsScene();

        // AddComponent on an active object runs the script's Awake at once, before nativeId and
        // panel are set below. Start waits for the first Engine.Frame, by which time Build has
        // filled them in.
        s.admobNative = new GameObject("AdMobNative").AddComponent<AdMobNative>();
        s.admobNative.nativeId = "admob-native-panel";
        var panel = s.admobNative.panel = UI("AdMob native panel", s.admobNative.gameObject);
        // The panel is turned off before NativeUnifiedUI is added, so its Awake, which sets
        // NativeUnifiedUI.Instance, runs only when the panel is first turned on.
        panel.SetActive(false);
        var ui = panel.AddComponent<NativeUnifiedUI>();
        ui.headline = UI<Text>("headline", panel);
        ui.body = UI<Text>("body", panel);
        ui.callToAction = UI<Text>("callToAction", panel);
        ui.icon = UI<RawImage>("icon", panel);
        ui.image = UI<RawImage>("image", panel);

        var m = s.nativePieces = new GameObject("NativeAdsMethod").AddComponent<NativeAdsMethod>();
        m.adId = "admob-native-pieces";
        var pieces = m.nativeObject = UI("AdMob native pieces", m.gameObject);
        pieces.SetActive(false);
        m.appIcon = UI<RawImage>("appIcon", pieces).gameObject;
        m.adChoice = UI<RawImage>("adChoice", pieces).gameObject;
        m.headlines = UI<Text>("headlines", pieces).gameObject;
        m.bodyText = UI<Text>("bodyText", pieces).gameObject;
        m.bigImage = UI<RawImage>("bigImage", pieces).gameObject;
        m.callToAction = UI<Button>("callToAction", pieces).gameObject;
        m.text = UI<Text>("text", m.callToAction).gameObject;

        s.rewarded = new GameObject("AdmobManager").AddComponent<AdmobManager>();
        s.rewarded.rewardId = "admob-rewarded";
        s.interstitial = new GameObject("AdmobManager1").AddComponent<AdmobManager1>();
        s.interstitial.fullId = "admob-interstitial";
        s.facebook = new GameObject("FacebookAdManager").AddComponent<FacebookAdManager>();
        s.facebook.interstitialId = "fb-interstitial";
        // The overlay is the first child of the Facebook object, and Program and JobTests reach it
        // through transform.GetChild(0), so it has to stay first.
        UI("loading overlay", s.facebook.gameObject).SetActive(false);

        var f = s.facebookNative = new GameObject("NativeAdScene").AddComponent<NativeAdScene>();
        var fPanel = f.panel = UI("Facebook native panel", f.gameObject);
        fPanel.SetActive(false);
        f.advertiserName = UI<Text>("advertiserName", fPanel);
        f.socialContext = UI<Text>("socialContext", fPanel);
        f.body = UI<Text>("body", fPanel);
        f.sponsored = UI<Text>("sponsored", fPanel);
        f.mediaView = UI("mediaView", fPanel);
        f.iconImage = UI("iconImage", fPanel);
        f.callToActionButton = UI<Button>("callToActionButton", fPanel);
        // This label is the only Text under the button, so GetComponentInChildren<Text> on the
        // button finds it.
        UI<Text>("label", f.callToActionButton.gameObject);
        f.adChoices = UI<AdChoices>("adChoices", fPanel);
        return s;
    }

    static GameObject UI(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // The RectTransform replaces the Transform before SetParent runs, so the parent's child
        // list holds the RectTransform that GetChild and Clickable lookups return.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform);
        return go;
    }

    static T UI<T>(string name, GameObject parent) where T : Component, new()
    {
        return UI(name, parent).AddComponent<T>();
    }
}

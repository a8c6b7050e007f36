/*
 * Runs the scripts' jobs as xUnit facts on the scene that AdsScene builds, with the ads of ads.txt
 * served by the stubbed networks. Every fact begins with Start, then drives time with Run or
 * Engine.Frame and calls the scripts' methods as a player would. The assertions read what the
 * stubs record: AdInventory.Requests, Shown and Clickable, texture names and the panels'
 * activeSelf.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The jobs of ../shared/JOBS.md through the scene that the example builds, on example/ads.txt.
public class JobTests
{
    /// <summary>
    /// Engine.Reset and AdInventory.Load clear the static state a previous fact left behind.
    /// Reachability is set before Build because AddComponent already runs each script's Awake
    /// inside Build.
    /// </summary>
    static AdsScene Start(NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork)
    {
        Engine.Reset();
        AdInventory.Load("ads.txt");
        Application.internetReachability = reachability;
        return AdsScene.Build();
    }

    /// <summary>
    /// Each frame moves engine time forward by 0.1 s, so the default five frames cover half a
    /// second. A result with no delay arrives on the frame after its request.
    /// </summary>
    static void Run(int frames = 5)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(0.1f);
    }

    static string Texture(GameObject go) => go.GetComponent<RawImage>().texture.name;

    [Fact]
    public void AdMobNativePanelShowsEveryAssetOfTheAd()
    {
        var panel = Start().admobNative.panel;
        Run();
        var ui = panel.GetComponent<NativeUnifiedUI>();
        Assert.True(panel.activeSelf);
        Assert.Equal(new[] { "Castle Builder", "Build your kingdom today", "Install", "castle-icon", "castle-banner" },
            new[] { ui.headline.text, ui.body.text, ui.callToAction.text, ui.icon.texture.name, ui.image.texture.name });
        // image0 comes from RegisterImageGameObjects, which names each view by its index;
        // NativeUnifiedUI registers only the first image.
        Assert.Equal(new[] { "headline", "body", "callToAction", "icon", "image0" },
            new Component[] { ui.headline, ui.body, ui.callToAction, ui.icon, ui.image }.Select(c => AdInventory.Clickable[c.gameObject]));
    }

    [Fact]
    public void AdMobNativeFailedLoadHidesThePanel()
    {
        var native = Start().admobNative;
        // missing is not a unit in the inventory, so AdInventory.Request answers No fill. The
        // panel is turned on first so that hiding it can be seen.
        native.nativeId = "missing";
        native.panel.SetActive(true);
        Run();
        Assert.False(native.panel.activeSelf);
    }

    [Fact]
    public void NativeAdsMethodFillsEachPieceAndRegistersItAsItsOwnAsset()
    {
        var m = Start().nativePieces;
        Run();
        Assert.True(m.nativeObject.activeSelf);
        Assert.Equal(new[] { "puzzle-icon", "adchoices-logo", "puzzle-banner" }, new[] { Texture(m.appIcon), Texture(m.adChoice), Texture(m.bigImage) });
        Assert.Equal(new[] { "Puzzle Quest", "A thousand levels to solve", "Play now" },
            new[] { m.headlines, m.bodyText, m.text }.Select(go => go.GetComponent<Text>().text));
        // AdsScene adds no BoxCollider, so this one has to come from the script.
        Assert.NotNull(m.bigImage.GetComponent<BoxCollider>());
        Assert.Equal(new[] { "icon", "adChoicesLogo", "headline", "body", "callToAction", "image0" },
            new[] { m.appIcon, m.adChoice, m.headlines, m.bodyText, m.callToAction, m.bigImage }.Select(go => AdInventory.Clickable[go]));
    }

    [Fact]
    public void NativeAdsMethodHidesTheIconOfAnAdWithoutOne()
    {
        var m = Start().nativePieces;
        // With no icon key, the loaded ad's icon texture is null, because AdInventory.Texture
        // gives null for a null name.
        AdInventory.Units[m.adId].Remove("icon");
        Run();
        Assert.False(m.appIcon.activeSelf);
        Assert.DoesNotContain(m.appIcon, AdInventory.Clickable.Keys);
    }

    [Fact]
    public void RewardedVideoIsShownRewardStaysAfterCloseAndTheNextIsLoaded()
    {
        var r = Start().rewarded;
        Run();
        r.ShowRewardAdd();
        // Ten frames cover the reward, which arrives the frame after Show, the close one frame
        // later, and the load that follows.
        Run(10);
        Assert.Equal(new[] { r.rewardId }, AdInventory.Shown);
        Assert.True(r.reward);
        Assert.Equal(2, AdInventory.Requests.Count(id => id == r.rewardId));
    }

    [Fact]
    public void FailedLoadOfTheNextVideoIsRequestedAgainAndKeepsTheReward()
    {
        var r = Start().rewarded;
        Run();
        // The unit is removed only after the first video has loaded, so that video can still be
        // shown while every later request answers No fill.
        AdInventory.Units.Remove(r.rewardId);
        r.ShowRewardAdd();
        Run(4);
        Assert.True(r.reward);
        Assert.Equal(4, AdInventory.Requests.Count(id => id == r.rewardId));
    }

    [Fact]
    public void InterstitialWaitsForShowInSceneZeroOnly()
    {
        var i = Start().interstitial;
        Run();
        i.ShowFullAd();
        Run();
        Assert.Empty(AdInventory.Shown);
        i.Show();
        Run();
        Assert.Equal(new[] { i.fullId }, AdInventory.Shown);
        SceneManager.LoadScene(1);
        i.ShowFullAd();
        Run();
        // The second show needs the ad loaded again, because the stub's InterstitialAd.Show clears
        // its loaded flag. The manager must also outlive LoadScene(1), which destroys every root
        // not kept by DontDestroyOnLoad.
        Assert.Equal(new[] { i.fullId, i.fullId }, AdInventory.Shown);
    }

    [Fact]
    public void LaterCopiesOfTheManagersDestroyThemselvesAndTheFirstKeepsWorking()
    {
        var s = Start();
        Run();
        SceneManager.LoadScene(1);
        var copy = AdsScene.Build();
        Run();
        // A destroyed component equals null only after Engine.Frame has flushed the destroy, so
        // the copies' self-destruction shows up only after Run.
        Assert.True(copy.rewarded == null && copy.interstitial == null && copy.facebook == null);
        Assert.Equal(1, AdInventory.Requests.Count(id => id == s.rewarded.rewardId));
        s.interstitial.ShowFullAd();
        Run();
        Assert.Equal(new[] { s.interstitial.fullId }, AdInventory.Shown);
    }

    [Fact]
    public void FacebookInterstitialShowsTheOverlayUntilTheAdLoads()
    {
        var f = Start().facebook;
        var overlay = f.transform.GetChild(0).gameObject;
        Run();
        f.ShowInterstitial();
        Assert.True(overlay.activeSelf);
        Run();
        Assert.False(overlay.activeSelf);
        Assert.Equal(new[] { f.interstitialId }, AdInventory.Shown);
    }

    [Fact]
    public void FacebookOverlayIsHiddenAtOnceOnErrorAndAfterEightSecondsWithoutALoad()
    {
        var f = Start().facebook;
        var overlay = f.transform.GetChild(0).gameObject;
        AdInventory.Units[f.interstitialId]["delay"] = "20";
        f.ShowInterstitial();
        // The request made at time 0 is due at 20 s, so the overlay must still be on at 7.9 s and
        // off at 8.1 s. Frame(12) then reaches 20.1 s, when the ad loads and is shown.
        Engine.Frame(7.9f);
        Assert.True(overlay.activeSelf);
        Engine.Frame(0.2f);
        Assert.False(overlay.activeSelf);
        Engine.Frame(12f);
        Assert.Equal(new[] { f.interstitialId }, AdInventory.Shown);
        f.interstitialId = "missing";
        f.ShowInterstitial();
        Engine.Frame(0.1f);
        Assert.False(overlay.activeSelf);
    }

    [Fact]
    public void FacebookNativePanelIsFilledAndRegisteredWhenTheAdLoads()
    {
        var n = Start().facebookNative;
        n.LoadAd();
        Run();
        Assert.True(n.panel.activeSelf);
        Assert.True(n.adChoices.ad);
        Assert.Equal(new[] { "Racing Stars", "2M players", "Race friends around the world", "Sponsored", "Get it" },
            new[] { n.advertiserName, n.socialContext, n.body, n.sponsored, n.callToActionButton.GetComponentInChildren<Text>() }.Select(t => t.text));
        Assert.Equal(new[] { "mediaView", "callToAction", "icon" },
            new[] { n.mediaView, n.callToActionButton.gameObject, n.iconImage }.Select(go => AdInventory.Clickable[go.transform]));
    }

    [Fact]
    public void FacebookNativeAdIsDisposedByTheNextLoadAndWhenDisabled()
    {
        var n = Start().facebookNative;
        n.LoadAd();
        Run();
        var first = n.adChoices.ad;
        n.LoadAd();
        Run();
        Assert.False(first);
        Assert.True(n.adChoices.ad);
        n.gameObject.SetActive(false);
        // No frame runs after SetActive(false): the stub sends OnDisable at once, so the ad must
        // be disposed by then.
        Assert.False(n.adChoices.ad);
    }

    [Fact]
    public void OfflineNoScriptRequestsAnAd()
    {
        var s = Start(NetworkReachability.NotReachable);
        Run();
        s.rewarded.ShowRewardAdd();
        s.interstitial.ShowFullAd();
        s.facebook.ShowInterstitial();
        Run();
        Assert.Empty(AdInventory.Requests);
        Assert.False(s.facebook.transform.GetChild(0).gameObject.activeSelf);
    }
}

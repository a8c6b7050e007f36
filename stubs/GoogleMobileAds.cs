// Stand-in for the AdMob SDK (GoogleMobileAds.Api), not the SDK: only the members that the scripts
// call, serving ads from AdInventory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Initialize does nothing in this stub, unlike the SDK, which initializes the Mobile Ads
        /// SDK; here ads load whether or not it was called.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class UnifiedNativeAdEventArgs : EventArgs { public UnifiedNativeAd nativeAd { get; set; } }
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }

    public class AdLoader
    {
        readonly string unitId;
        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        AdLoader(string unitId) { this.unitId = unitId; }

        public void LoadAd(AdRequest request) => AdInventory.Request(unitId,
            ad => OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd(ad) }),
            message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));

        public class Builder
        {
            readonly string unitId;
            public Builder(string unitId) { this.unitId = unitId; }
            public Builder ForUnifiedNativeAd() => this;
            public AdLoader Build() => new AdLoader(unitId);
        }
    }

    public class UnifiedNativeAd
    {
        readonly Dictionary<string, string> ad;
        readonly Texture2D icon, adChoicesLogo;
        readonly List<Texture2D> images;

        internal UnifiedNativeAd(Dictionary<string, string> ad)
        {
            this.ad = ad;
            icon = AdInventory.Texture(ad.GetValueOrDefault("icon"));
            adChoicesLogo = AdInventory.Texture(ad.GetValueOrDefault("adChoicesLogo"));
            images = ad.GetValueOrDefault("images", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(AdInventory.Texture).ToList();
        }

        public string GetHeadlineText() => ad.GetValueOrDefault("headline");
        public string GetBodyText() => ad.GetValueOrDefault("body");
        public string GetCallToActionText() => ad.GetValueOrDefault("callToAction");
        public Texture2D GetIconTexture() => icon;
        public Texture2D GetAdChoicesLogoTexture() => adChoicesLogo;
        public List<Texture2D> GetImageTextures() => images;

        public bool RegisterIconImageGameObject(GameObject view) => Register(view, "icon");
        public bool RegisterAdChoicesLogoGameObject(GameObject view) => Register(view, "adChoicesLogo");
        public bool RegisterHeadlineTextGameObject(GameObject view) => Register(view, "headline");
        public bool RegisterBodyTextGameObject(GameObject view) => Register(view, "body");
        public bool RegisterCallToActionGameObject(GameObject view) => Register(view, "callToAction");

        public void RegisterImageGameObjects(List<GameObject> views)
        {
            for (int i = 0; i < views.Count; i++) Register(views[i], "image" + i);
        }

        bool Register(GameObject view, string asset)
        {
            AdInventory.Clickable[view] = asset;
            // Every registration succeeds here; the SDK's register methods return false when the
            // view could not be registered.
            return true;
        }
    }

    // One for the app. A shown video is watched to the end and then closed.
    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        string unitId;
        Dictionary<string, string> loaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// A successful load raises no event in this stub, whereas the SDK's RewardBasedVideoAd
        /// raises OnAdLoaded; here only IsLoaded shows that the video arrived.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) => AdInventory.Request(adUnitId,
            ad => { unitId = adUnitId; loaded = ad; },
            message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));

        public bool IsLoaded() => loaded != null;

        public void Show()
        {
            var ad = loaded;
            if (ad == null) return;
            loaded = null;
            AdInventory.Show(unitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            var reward = new Reward { Type = ad.GetValueOrDefault("rewardType"), Amount = double.Parse(ad.GetValueOrDefault("rewardAmount", "0"), CultureInfo.InvariantCulture) };
            Engine.Later(() =>
            {
                OnAdRewarded?.Invoke(this, reward);
                Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
            });
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        // A destroyed ad's result is dropped.
        public void LoadAd(AdRequest request) => AdInventory.Request(unitId,
            ad => { if (destroyed) return; loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
            message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));

        public bool IsLoaded() => loaded;
        public void Destroy() { destroyed = true; loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdInventory.Show(unitId);
        }
    }
}

// Stand-in for Audience Network (AudienceNetwork), not the SDK: only the members that the scripts
// call, serving ads from AdInventory by placement id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        readonly string placementId;
        bool loaded, disposed;
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { this.placementId = placementId; }
        /// <summary>
        /// Register keeps nothing in this stub, and callbacks reach the handlers through
        /// Engine.Late on a later frame; the Audience Network SDK instead uses the registered
        /// GameObject to run the ad's callbacks.
        /// </summary>
        public void Register(GameObject gameObject) { }
        public void Dispose() { disposed = true; loaded = false; }

        // A disposed ad's result is dropped.
        public void LoadAd() => AdInventory.Request(placementId,
            ad => { if (disposed) return; loaded = true; InterstitialAdDidLoad?.Invoke(); },
            error => InterstitialAdDidFailWithError?.Invoke(error));

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdInventory.Show(placementId);
        }
    }

    public class NativeAd : IDisposable
    {
        readonly string placementId;
        Dictionary<string, string> ad;
        bool disposed;
        public Action NativeAdDidLoad;

        public NativeAd(string placementId) { this.placementId = placementId; }
        public void RegisterGameObject(GameObject gameObject) { }

        // A disposed ad's result is dropped.
        public void LoadAd() => AdInventory.Request(placementId,
            loaded => { if (disposed) return; ad = loaded; NativeAdDidLoad?.Invoke(); },
            error => Debug.Log("Native ad failed to load: " + error));

        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToAction, RectTransform icon, Camera camera)
        {
            AdInventory.Clickable[mediaView] = "mediaView";
            AdInventory.Clickable[callToAction] = "callToAction";
            AdInventory.Clickable[icon] = "icon";
        }

        public string AdvertiserName => ad.GetValueOrDefault("advertiserName");
        public string SocialContext => ad.GetValueOrDefault("socialContext");
        public string Body => ad.GetValueOrDefault("body");
        public string SponsoredTranslation => ad.GetValueOrDefault("sponsored");
        public string CallToAction => ad.GetValueOrDefault("callToAction");

        public void Dispose() => disposed = true;
        public static implicit operator bool(NativeAd nativeAd) => nativeAd != null && !nativeAd.disposed;
    }

    public class AdChoices : Component
    {
        public NativeAd ad;
        public void SetAd(NativeAd nativeAd) => ad = nativeAd;
    }
}

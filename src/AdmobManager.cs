using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.UI;

/// <summary>
/// Keeps one rewarded-video loader alive across scenes. `reward` is true only after a rewarded
/// callback, until the next open.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    public static int a = 0;
    public static AdmobManager _instance;
    private RewardBasedVideoAd rewardBasedVideo;
    public string appId;
    public string rewardId;
    public bool reward = false;

    public static AdmobManager Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {

        DontDestroyOnLoad(this);
        // The first instance becomes the singleton. Later copies, for example from reloading the
        // scene that holds this object, destroy themselves.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        MobileAds.Initialize(appId);

        // Handlers are attached once here; subscribing again would run each handler twice per
        // event.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad is shown.
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;

        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;

        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Skipped when offline. A later ShowRewardAdd coroutine then waits until some load
        // succeeds.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            this.RequestRewardBasedVideo();
        }


    }

    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, this.rewardId);
    }

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        // Cleared on open so a reward from an earlier view is not counted for this one.
        reward = false;
       
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // The flag is kept: a failed load of the next video takes no reward already earned.
        // Retries at once on every failure, with no delay and no limit.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // The reward callback comes before close, so the flag is kept for callers to read after
        // the video.
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Callers read this flag to learn whether the player earned the reward.
        reward = true;
    }

    #endregion

    #region  reward ads
    public void ShowRewardAdd()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            StartCoroutine(WaitAndShowRewardAd());

        }
    }
    #endregion
    void Update()
    {
    }
    IEnumerator WaitAndShowRewardAd()
    {

        // Waits with no timeout until a video is loaded.
        yield return new WaitUntil(() => rewardBasedVideo.IsLoaded());
        {
            // After the short wait the ad is checked again before Show.
            yield return new WaitForSeconds(0.05f);
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
                // Requests the next video right after Show, so a later call need not wait for a
                // fresh load.
                RequestRewardBasedVideo();

            }
            else
            {
                StartCoroutine(waitText());
            }
        }
    }

    IEnumerator waitText()
    {
        yield return new WaitForSeconds(2f);
    }
}

/*
 * Shows Audience Network interstitials with the object's first child acting as a wait indicator.
 * ShowInterstitial resets a timer, builds a new interstitial, starts its load and turns the child
 * on. The load callback raises a flag that Update consumes to hide the child and show the ad. A
 * load error hides the child. If nothing loads within 8 seconds, Update hides it too.
 */
using UnityEngine;
using AudienceNetwork;
using UnityEngine.UI;

public class FacebookAdManager : MonoBehaviour
{
    public static FacebookAdManager _instance;
    public static FacebookAdManager Instance { get { return _instance; } }

    /// <summary>
    /// Seconds since the last ShowInterstitial, grown every frame by Update.
    /// </summary>
    private float time;
    public string interstitialId;
    
    AudienceNetwork.InterstitialAd interstitialAd;
    bool isLoadedInterstitiale;
    
    void Awake()
    {
        DontDestroyOnLoad(this);
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }
    #region Interstitiale
    void RequestInterstitiale()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
        this.interstitialAd = new InterstitialAd(interstitialId);
        this.interstitialAd.Register(this.gameObject);
        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            isLoadedInterstitiale = true;
        };
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        };
        this.interstitialAd.LoadAd();
    }
    #endregion

    public void ShowInterstitial()
    {
      
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Reset so the 8-second limit counts from this request.
            time = 0;
            RequestInterstitiale();
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    
        
    

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Checked before the timeout, so an ad that loads after 8 seconds is still shown.
        if (isLoadedInterstitiale)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            Debug.Log("Show Ads");
            isLoadedInterstitiale = false;
            this.interstitialAd.Show();
        }else
        {
            // The timer also runs before any request, so once it passes 8 the child is hidden
            // every frame.
            if (time > 8)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Shows AdMob interstitials from one object that survives scene loads. ShowFullAd only starts a
 * load of a freshly built interstitial. Update decides when a loaded ad is shown. In any scene
 * other than build index 0 it is shown as soon as it is loaded. In scene 0 it waits until Show has
 * raised the `show` flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdmobManager1 : MonoBehaviour {

    public static AdmobManager1 _instance;
    public static AdmobManager1 Instance { get { return _instance; } }

    private InterstitialAd interstitial;
   

    public string appId;
    public string fullId;
    /// <summary>
    /// Raised by Show and cleared only after a loaded ad has been shown through this flag.
    /// </summary>
    private bool show;
   
    bool fullShow = false;    

    void Awake()
    {
        // Runs before the duplicate check, but a second copy's object is destroyed right after, so
        // only the first instance persists.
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

    void Start()
    {
       
        MobileAds.Initialize(appId);
    }
        

    private void RequestInterstitial()
    {
        
        // A new InterstitialAd is built for each request, and the handlers are attached to that
        // instance only. The previous one is destroyed first.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(fullId);

        AdRequest request = new AdRequest.Builder().Build();       
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        this.interstitial.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {

        Debug.Log("Lanrera+ HandleAdLoaded event received");
        
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Lanrera+  " + args.Message);
        
    }

    void Update()
    {
        // Does nothing until ShowFullAd has created an interstitial.
        if (interstitial == null)
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
            // This path shows the ad without consulting `show` and leaves the flag set.
            if(SceneManager.GetActiveScene().buildIndex!= 0)
            {
                interstitial.Show();
                return;
            }
        }
        if (show)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                show = false;
            }
           
        }
    }

    /// <summary>
    /// Starts a load but does not display anything; display happens in Update.
    /// </summary>
    public void ShowFullAd()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestInterstitial();
        }
    }

   

    /// <summary>
    /// Takes effect only in scene 0 and only once ShowFullAd has produced a loaded interstitial.
    /// </summary>
    public void Show()
    {
      
        show = true;
    }
    
}

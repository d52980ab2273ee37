/*
 * Keeps one ad controller alive across scene loads and shows ads through the GoogleMobileAds API.
 * Awake keeps the first instance and destroys any later copy. Start creates a top smart banner and
 * an interstitial, then loads both and asks for a rewarded video. A closed interstitial is
 * destroyed and replaced with a freshly loaded one. The rewarded-video callbacks set the public
 * reward flag, and closing the video with that flag set restarts the level through Manager after a
 * delay; the game's start routine reads and clears the flag.
 */
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class Admanager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts reach the ads through this field.
    /// </summary>
    public static Admanager Instance;

    private string bannerViewCA = "YOUR_BANNER_AD_UNIT_ID";
    private string interstitialAdCA = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private string rewardAdCA = "YOUR_REWARDED_AD_UNIT_ID";

    public BannerView bannerViewTop;
    InterstitialAd interstitialView;

    /// <summary>
    /// Filled from the library's shared rewarded-video object each time requestNewReward runs.
    /// </summary>
    public RewardBasedVideoAd rewardAd;
    [HideInInspector]
    public bool reward;

    /// <summary>
    /// Becomes true on the first ShowInterstitial call that finds a loaded ad and is never reset
    /// here, so only later calls show the ad.
    /// </summary>
    private bool InterAddShowed;
    /// <summary>
    /// The rewarded-video object is shared, so handlers attached on every request would stack and
    /// each event would fire them several times.
    /// </summary>
    private bool rewardBasedEventHandlersSet;

    /// <summary>
    /// The banner is created in Start, so this works only after Start has run.
    /// </summary>
    public void BannerViewTopShow(bool s)
    {
        if (s == true)
        {
            this.bannerViewTop.Show();
        }
        else this.bannerViewTop.Hide();
    }

    void Awake()
    {
        if (Instance)
        {
            // A second copy (for example, from reloading the scene that holds this object) removes
            // itself at once, so only one banner and one set of handlers exist.
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            // The surviving instance, with its banner and handlers, stays alive across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        reward = false;

        // Create a smart banner at the top of the screen.
        bannerViewTop = new BannerView(bannerViewCA, AdSize.SmartBanner, AdPosition.Top);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4")
            .AddTestDevice("TEST_DEVICE_ID_5").Build();
        // Load the banner with the request.
        bannerViewTop.LoadAd(request);

        // The interstitial must exist before requestNewInterstitial, which loads into this field.
        this.interstitialView = new InterstitialAd(interstitialAdCA);
        // Called when the ad is closed.
        this.interstitialView.OnAdClosed += HandleInterstitialAdClosed;

        this.requestNewInterstitial();

        this.requestNewReward();
    }
    private void HandleInterstitialAdClosed(object sender, EventArgs args)
    {
        // A shown interstitial cannot load again, so a new one takes its place.
        this.interstitialView.Destroy();
        this.interstitialView = new InterstitialAd(interstitialAdCA);
        // The new object has no subscribers, so the close handler is attached again.
        this.interstitialView.OnAdClosed += HandleInterstitialAdClosed;
        this.requestNewInterstitial();
    }

    private void requestNewInterstitial()
    {
        AdRequest request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4")
            .AddTestDevice("TEST_DEVICE_ID_5").Build();

        this.interstitialView.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // If nothing is loaded, a new load starts and nothing is shown; a later call can show it.
        if (this.interstitialView.IsLoaded())
        {
            if (InterAddShowed == false)
            {
                InterAddShowed = true;
            }
            else
                this.interstitialView.Show();
        }
        else
        {
            this.requestNewInterstitial();
        }
    }

    public void requestNewReward()
    {
        // The same shared object comes back on each call, so reassigning the field does not create
        // a new ad.
        this.rewardAd = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();

        if (!this.rewardBasedEventHandlersSet)
        {

            this.rewardAd.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            this.rewardAd.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            this.rewardAd.OnAdOpening += this.HandleRewardBasedVideoOpened;
            this.rewardAd.OnAdStarted += this.HandleRewardBasedVideoStarted;
            this.rewardAd.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardAd.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardAd.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

            this.rewardBasedEventHandlersSet = true;
        }

        // A load is requested on every call, even when the handlers are already attached.
        rewardAd.LoadAd(request, rewardAdCA);
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        // Only a video closed after a reward leads to a restart; closing it early does nothing.
        if (this.reward)
        {
            StartCoroutine(RestartLevelAfter(1.5f));
        }
    }

    IEnumerator RestartLevelAfter(float delay)
    {
       

        yield return new WaitForSeconds(delay);

        // Runs on this persistent object, so the restart still happens after the scene changes
        // during the delay.
        Manager.instanca.youLostOnRestartLevelClick();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        if (e.Amount > 0)
        {
            this.reward = true;
        }

    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
        
    }

    void OnApplicationQuit()
    {
        // These checks cover an instance whose Start never ran, such as a copy removed in Awake.
        if (bannerViewTop != null)
        {
            bannerViewTop.Destroy();
        }
        if (interstitialView != null)
        {
            interstitialView.Destroy();
        }
    }

    void OnDestroy()
    {
        if (bannerViewTop != null)
        {
            bannerViewTop.Destroy();
        }
        if (interstitialView != null)
        {
            interstitialView.Destroy();
        }
    }
}

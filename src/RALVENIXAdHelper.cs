/*
 * Keeps one ad controller alive across scenes. It starts the MoPub and ironSource SDKs, shows or
 * hides MoPub banners per scene, requests and shows interstitials, and plays ironSource rewarded
 * videos whose payout depends on RALVENIXGameConstants flags. Awake keeps the first instance and
 * starts MoPub, and Start then starts ironSource with the advertising ID that Awake read.
 * Interstitial state lives in the shared isInterstitialRequested and isInterstitialLoaded flags,
 * which the request methods set and the SDK callbacks clear. interstitialTimer and the ad break
 * window in isAdBreakOn gate when anything may show. For rewarded video, callers set a flag and
 * call ShowRewardedVideo; the reward callback reads and clears that flag, and the close callback
 * pays deferred double coins and restores audio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Prime31;
using System;
/// <summary>
/// Singleton that lives across scenes and drives MoPub banners and interstitials plus ironSource
/// rewarded videos and interstitials. Reward routing depends on RALVENIXGameConstants flags set by
/// the caller before a video is shown.
/// </summary>
public class RALVENIXAdHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy their own objects, so this keeps pointing at
    /// the helper that woke first.
    /// </summary>
    public static RALVENIXAdHelper instance = null;
    /// <summary>
    /// Seconds counted in FixedUpdate since the last interstitial close or rewarded video reward,
    /// end or close zeroed it. It is compared with RALVENIXGameConstants.InterstitialTimer before
    /// an interstitial may show.
    /// </summary>
    public static float interstitialTimer;
    /// <summary>
    /// Filled by Ad_ID on Android or set to a fixed label in the macOS editor; Start copies it to
    /// PlayerPrefs, to the shared constants and to the ironSource user ID.
    /// </summary>
    string advertisingID;
    /// <summary>
    /// Written by the banner load and banner fail handlers.
    /// </summary>
    static bool isBannerAdLoaded = false;
    /// <summary>
    /// Set when ironSource grants a reward and cleared on open and after it is checked on close, so
    /// the close handler pays double coins only for a video that granted a reward.
    /// </summary>
    bool isVideoAdRewarded;
    /// <summary>
    /// Start of the ad break window read by isAdBreakOn; while it holds its default value the
    /// elapsed time is huge, so no break is in effect.
    /// </summary>
    public static DateTime _adbreakStartTime;
    public static bool isAdBreakOn
    {
        get
        {
            // Example with a limit of 3 minutes: 2.5 minutes elapsed returns true and 3.1 returns
            // false, while exactly 3 still counts as inside the break because the test is strictly
            // greater.
            double timer = (DateTime.Now - _adbreakStartTime).TotalMinutes;
            RALVENIXGameConstants.Log("Time lapsed since ad break start " + timer);
            if (timer > RALVENIXGameConstants.Pause_Interstital_Timer_Minutes)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// Hooks scene loads and the MoPub and ironSource callbacks onto this object, so the SDKs
    /// report into the handlers below.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelLoaded;

        // The consent handler is static and removes itself after its first call.
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnSdkInitalizedEvent += OnSDKInitialised;
        MoPubManager.OnAdLoadedEvent += MopubBannerLoadedEvent;
        MoPubManager.OnAdFailedEvent += MopubBannerFailedEvent;
        MoPubManager.OnAdClickedEvent += MopubBannerClickedEvent;
        MoPubManager.OnAdExpandedEvent += MopubAdExpandEvent;
        MoPubManager.OnAdCollapsedEvent += MopubAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += MopubInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += MopubInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += MopubInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += MopubInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += MopubInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += MopubInterstitialExpiredEvent;

        // Rewarded video lifecycle: open clears the reward mark, reward routes the payout, and end
        // and close reset interstitialTimer.
        IronSourceEvents.onRewardedVideoAdOpenedEvent += IronsourceVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += IronsourceVideoAdRewardEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += IronsourceVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += IronsourceVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent += IronsourceVideoStart;
        IronSourceEvents.onRewardedVideoAdEndedEvent += IronsourceVideoEnd;

        // Only the ready, load failed, show failed and closed interstitial callbacks are hooked;
        // they keep the shared interstitial flags in step.
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // The reward events are created once, so a duplicate helper arriving with a reloaded scene
        // keeps the listeners that other objects have added.
        if (watchVideoAdFreeRewardEvent == null)
        {
            watchVideoAdFreeRewardEvent = new UnityEvent();
            watchVideoFreeFuelEvent = new UnityEvent();
            watchVideoFreeCoinsEvent = new UnityEvent();
        }

    }

    /// <summary>
    /// Mirrors OnEnable so that a disabled or destroyed helper stops receiving scene and ad
    /// callbacks.
    /// </summary>
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelLoaded;

        MoPubManager.OnAdLoadedEvent -= MopubBannerLoadedEvent;
        MoPubManager.OnAdFailedEvent -= MopubBannerFailedEvent;
        MoPubManager.OnAdClickedEvent -= MopubBannerClickedEvent;
        MoPubManager.OnAdExpandedEvent -= MopubAdExpandEvent;
        MoPubManager.OnAdCollapsedEvent -= MopubAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= MopubInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= MopubInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= MopubInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= MopubInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= MopubInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= MopubInterstitialExpiredEvent;

        IronSourceEvents.onRewardedVideoAdOpenedEvent -= IronsourceVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= IronsourceVideoAdRewardEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= IronsourceVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= IronsourceVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= IronsourceVideoStart;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= IronsourceVideoEnd;

        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialShowFailEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;

    }

    /// <summary>
    /// Singleton setup: a second helper, such as one placed in a scene that loads later, destroys
    /// its own object and returns before touching any SDK, so initialization happens once.
    /// </summary>
    private void Awake()
    {

        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        // Kept across scene loads, which is why OnLevelLoaded can react to every later scene.
        DontDestroyOnLoad(this.gameObject);
        // The advertising ID is read here in Awake so that Start, which runs afterwards, can pass
        // it to ironSource.
        if (Application.platform == RuntimePlatform.Android)
            Ad_ID();

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            advertisingID = "macbook";
        }

        // MoPub setup runs as a coroutine because it has to wait until the SDK reports it is
        // initialized.
        StartCoroutine(InitializeMoPUB());

    }

    /// <summary>
    /// Initializes MoPub with the tablet banner unit ID and checks each frame until
    /// IsSdkInitialized is true. It then loads banner and interstitial plugins for both the phone
    /// and tablet units, so either size can be shown later.
    /// </summary>
    IEnumerator InitializeMoPUB()
    {
        MoPubAndroid.InitializeSdk(RALVENIXGameConstants.mopubBannerTabID);
        yield return new WaitUntil(() => MoPubAndroid.IsSdkInitialized);
        MoPubAndroid.LoadBannerPluginsForAdUnits(new string[] { RALVENIXGameConstants.mopubBannerPhoneID, RALVENIXGameConstants.mopubBannerTabID });
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { RALVENIXGameConstants.mopubInterstitialPhoneID, RALVENIXGameConstants.mopubInterstitialTabID });
    }
    /// <summary>
    /// Starts ironSource for rewarded video and interstitials with the ID from Awake; on platforms
    /// other than Android and the macOS editor, advertisingID is never assigned before this runs.
    /// </summary>
    void Start()
    {
        var userId = advertisingID;
        PlayerPrefs.SetString("adid", advertisingID);
        RALVENIXGameConstants.advertising_ID = advertisingID;
        var appKey = RALVENIXGameConstants.SUPERSONIC_APPLICATION_KEY;
        IronSource.Agent.setUserId(userId);
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.validateIntegration();
    }

    /// <summary>
    /// Reads the Google advertising ID through the Android Java bridge: it takes the current Unity
    /// activity, asks AdvertisingIdClient for the ID info with it, and reads getId from the result.
    /// </summary>
    void Ad_ID()
    {
        AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass clsAdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
        AndroidJavaObject objAdInfo = clsAdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", objActivity);

        advertisingID = objAdInfo.Call<string>("getId").ToString();

    }

    /// <summary>
    /// Forwards the pause and resume lifecycle to ironSource, which needs it.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    /// <summary>
    /// Shows or hides the main banner for the device size. Nothing changes during an ad break, and
    /// once pack 2 is purchased the banners are destroyed instead of toggled.
    /// </summary>
    public static void ToggleBanner(bool isOn)
    {
        if (isAdBreakOn)
            return;

        // Adfree disable banner Ads
        if (G2WIAPHelper.instance.Store_IAPPacks[2].IsPurchased)
        {
            isOn = false;
            DestroyBanner();
            return; // Remove Ads condition
        }

        // Phone and tablet use separate ad unit IDs, chosen by DeviceSize.isPhone on each call.
        if (DeviceSize.isPhone())
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerPhoneID, isOn);
        else
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubBannerTabID, isOn);

    }

    /// <summary>
    /// Destroys both the main banner and the exit banner for the current device size; the units of
    /// the other size are left alone.
    /// </summary>
    public static void DestroyBanner()
    {
        MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
        MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
    }

    /// <summary>
    /// Showing smaller banner for screen exit 
    /// </summary>
    /// <param name="isOn"></param>
    public static void ToggleExitBanner(bool isOn)
    {
        if (DeviceSize.isPhone())
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubExitAdPhoneID, false); // for the time being Exit banner is disabled, hence setting alway false
        else
            MoPubAndroid.ShowBanner(RALVENIXGameConstants.mopubExitAdTabID, false);
    }

    /// <summary>
    /// Runs on every scene load because the helper persists. The banner is created only when
    /// ChapterLevelSelect loads and is then hidden there. GameOver and InterimScreen show it, Intro
    /// and Garage hide it, and other scenes leave it as it was.
    /// </summary>
    void OnLevelLoaded(Scene s, LoadSceneMode mode)
    {
        // No need to create banner here, destroy on ad free pick
        if (G2WIAPHelper.instance.Store_IAPPacks[2].IsPurchased)
            return; // Return 

        // Creation comes before the switch, so the ToggleBanner call that follows acts on a banner
        // that exists.
        if (SceneManager.GetActiveScene().name == "ChapterLevelSelect")
        {
            MoPubAndroid.CreateBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, MoPubBase.AdPosition.TopCenter);
        }

        switch (SceneManager.GetActiveScene().name)
        {
            case "Intro":
                {
                    ToggleBanner(false);
                    break;
                }
            case "ChapterLevelSelect":
                {
                    ToggleBanner(false);                    
                    break;
                }
            case "Garage":
                {
                    ToggleBanner(false);
                    break;
                }
            case "GameOver":
                {
                    ToggleBanner(true);
                    ToggleExitBanner(true);
                    break;
                }
            case "InterimScreen":
                {
                    ToggleBanner(true);
                    ToggleExitBanner(true);
                    break;
                }
            default:
                break;
        }
    }


    /// <summary>
    /// A missing IsGdprApplicable value is treated the same as false.
    /// </summary>
    public static bool IsGDPRApplicable()
    {
        if (MoPubAndroid.IsGdprApplicable.HasValue)
        {
            if (MoPubAndroid.IsGdprApplicable.Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// When MoPub finishes initializing and GDPR applies, this loads the consent dialog; the
    /// resulting status change reaches OnConsentStatusChangedEvent.
    /// </summary>
    void OnSDKInitialised(string s)
    {
        if (IsGDPRApplicable())
        {
            MoPubAndroid.LoadConsentDialog();
        }
    }

    /// <summary>
    /// Guards the MoPub interstitial coroutine: nothing happens during an ad break, after pack 2 is
    /// purchased or without internet. The failure, dismiss and expire handlers call this to queue
    /// the next ad.
    /// </summary>
    public void CheckForInterstitial()
    {
        if (isAdBreakOn)
            return;

        if (G2WIAPHelper.instance.Store_IAPPacks[2].IsPurchased)
            return;
        if (!RALVENIXGameConstants.IsInternetAvailable())
            return;
        StartCoroutine(CheckForInterstitialCoroutine());
    }

    /// <summary>
    /// Acts on the shared flags. With neither requested nor loaded, it sends one request. With an
    /// ad loaded and interstitialTimer at or past the threshold, it waits one unscaled second and
    /// shows the ad. A pending request, or a loaded ad before the threshold, does nothing; for
    /// example a threshold of 60 and a timer of 45 leave the ad for a later call.
    /// </summary>
    IEnumerator CheckForInterstitialCoroutine()
    {
        if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
        {
            // Set before the request so that repeated calls send nothing more until a load or fail
            // callback clears it.
            RALVENIXGameConstants.isInterstitialRequested = true;
            MoPubAndroid.RequestInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID, "", "");
        }
        else if (RALVENIXGameConstants.isInterstitialLoaded && interstitialTimer >= RALVENIXGameConstants.InterstitialTimer)
        {
            // Buffer time to get control back
            yield return new WaitForSecondsRealtime(1.0f);
            // Show interstitial ad.
            MoPubAndroid.ShowInterstitialAd(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubInterstitialPhoneID : RALVENIXGameConstants.mopubInterstitialTabID);
        }
    }

    /// <summary>
    /// ironSource counterpart of the coroutine, without the ad break, purchase and delay checks. It
    /// loads when nothing is requested or loaded. It shows only when the shared flag and the agent
    /// both report ready and interstitialTimer has reached the threshold; otherwise it logs the
    /// timer.
    /// </summary>
    public static void CheckForInterstitialSuperSonic()
    {
        if (!RALVENIXGameConstants.isInterstitialRequested && !RALVENIXGameConstants.isInterstitialLoaded)
        {
            // The request flag is set only when the network is reachable; loadInterstitial is
            // called either way.
            if (Application.internetReachability != NetworkReachability.NotReachable)
                RALVENIXGameConstants.isInterstitialRequested = true;

            IronSource.Agent.loadInterstitial();
        }
        else if (RALVENIXGameConstants.isInterstitialLoaded && IronSource.Agent.isInterstitialReady())
        {
            if (interstitialTimer >= RALVENIXGameConstants.InterstitialTimer)
            {
                IronSource.Agent.showInterstitial();
            }
            else
                RALVENIXGameConstants.Log("Timer : " + interstitialTimer.ToString());

        }
    }

    /// <summary>
    /// Callers set an isWatchVideo flag before calling. The first flag found in this order picks
    /// the ironSource placement, and the same flags later decide the payout in
    /// IronsourceVideoAdRewardEvent.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        if (RALVENIXGameConstants.IsInternetAvailable())
        {
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                if (GameManager.gameManager != null)
                {
                    // Game audio is muted while the video plays and is turned back on in
                    // IronsourceVideoAdClosedEvent.
                    GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
                }
                if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
                {
                    IronSource.Agent.showRewardedVideo("Gift_Double_IT");

                }
                else if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin)
                {
                    IronSource.Agent.showRewardedVideo("DoubleBonus");
                }
                else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
                {
                    IronSource.Agent.showRewardedVideo("Collect_Now");
                }
                else if (RALVENIXGameConstants.isWatchVideoForFreeCoins)
                    IronSource.Agent.showRewardedVideo("Collect_Now");
                else if (RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock)
                    IronSource.Agent.showRewardedVideo("Free_Drive_Unlock");
                else
                {
                    // With no listed flag set, the default placement is shown. The payout then
                    // depends on flags not checked here, such as isRewardFromStore or
                    // isWatchVideoForFreeFuel, and with none set it falls to the revive branch.
                    IronSource.Agent.showRewardedVideo();
                }
            }
            else
            {
                // No video available: an analytics event names the feature that asked, then
                // NoInternetEvent shows the no video text.
                if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin)
                    GAHelper.LogEvent("interimscreen_doubleit_video", "popup", "no_ads", 1);
                else if (RALVENIXGameConstants.isWatchVideoForFreeCoins)
                    GAHelper.LogEvent("homescreen_reward_video", "popup", "no_ads", 1);
                else if (RALVENIXGameConstants.isWatchVideoForAdFree)
                {
                    IronSource.Agent.showRewardedVideo("EndScreen_AdFree");

                    GAHelper.LogEvent(RALVENIXGameConstants.adFreeVideoSource.ToString(), "popup", "no_ads", 1);
                }
                else
                    GAHelper.LogEvent("revive_popup_shown", "popup", "no_ads", 1);
                EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoVideoAvailableText);
            }
        }
        else
        {
            // Offline: the same analytics pattern with a no_internet label, then NoInternetEvent
            // shows the no internet text.
            if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin)
                GAHelper.LogEvent("interimscreen_doubleit_video", "popup", "no_internet", 1);
            else if (RALVENIXGameConstants.isWatchVideoForFreeCoins)
                GAHelper.LogEvent("homescreen_reward_video", "popup", "no_internet", 1);
            else if (RALVENIXGameConstants.isWatchVideoForAdFree)
            {
                // One ad placement calling from multiple places hence passing identities
                if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.endscreen_adfree_video)
                    IronSource.Agent.showRewardedVideo("EndScreen_AdFree");
                else if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.interimscreen_adfree_video)
                    IronSource.Agent.showRewardedVideo("InterimScreen_AdFree");
                else if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.free_drive_adfree_video)
                    IronSource.Agent.showRewardedVideo("FreeDrive_AdFree");

                GAHelper.LogEvent(RALVENIXGameConstants.adFreeVideoSource.ToString(), "popup", "no_internet", 1);
            }
            else
                GAHelper.LogEvent("revive_popup_shown", "popup", "no_internet", 1);
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }

    /// <summary>
    /// Time.deltaTime read inside FixedUpdate returns the fixed step, so interstitialTimer grows in
    /// scaled game time and stops while Time.timeScale is zero.
    /// </summary>
    void FixedUpdate()
    {
        interstitialTimer += Time.deltaTime;
    }



    #region Mopub events

    /// <summary>
    /// A banner can finish loading after the scene has already hidden it; this hides it again in
    /// scenes that keep banners off, or while the instruction panel is open.
    /// </summary>
    void MopubBannerLoadedEvent(string s, float height)
    {
        isBannerAdLoaded = true;

        var activeScene = SceneManager.GetActiveScene().name;

        if (activeScene == "Intro" || activeScene == "ChapterLevelSelect" || activeScene == "Garage" || UIManager.ui.InstructionPanel.activeSelf)
            ToggleBanner(false);

    }

    /// <summary>
    /// Only records and logs the failure; no new banner request is made here.
    /// </summary>
    void MopubBannerFailedEvent(string errorMsg, string s)
    {
        isBannerAdLoaded = false;
        RALVENIXGameConstants.Log("onAdFailedEvent: " + errorMsg);
    }

    void MopubBannerClickedEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onAdClickedEvent: " + adUnitId);
    }

    void MopubAdExpandEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onAdExpandedEvent: " + adUnitId);
    }

    void MopubAdCollapsedEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onAdCollapsedEvent: " + adUnitId);
    }

    /// <summary>
    /// Marks the MoPub interstitial ready and frees the request slot, so
    /// CheckForInterstitialCoroutine can show it.
    /// </summary>
    void MopubInterstitialLoadedEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onInterstitialLoadedEvent: " + adUnitId);
        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
    }

    /// <summary>
    /// Clears both flags so that the CheckForInterstitial call sends a fresh request instead of
    /// waiting on the failed one.
    /// </summary>
    void MopubInterstitialFailedEvent(string errorMsg, string s)
    {
        RALVENIXGameConstants.Log("onInterstitialFailedEvent: " + errorMsg);
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
    }

    void MopubInterstitialShownEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onInterstitialShownEvent: " + adUnitId);
    }

    void MopubInterstitialClickedEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onInterstitialClickedEvent: " + adUnitId);
    }

    /// <summary>
    /// After an interstitial closes, the timer restarts at zero, so the next one waits a full
    /// InterstitialTimer interval; free drive then continues through its start panel.
    /// </summary>
    void MopubInterstitialDismissedEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onInterstitialDismissedEvent: " + adUnitId);
        RALVENIXAdHelper.interstitialTimer = 0;

        if (FreeDriveAdBreak.instance)
            FreeDriveAdBreak.instance.ShowGameStartPanel();

        // To check if the video available 
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        // Preloads the next interstitial right away, subject to the guards in
        // CheckForInterstitial.
        CheckForInterstitial();
    }

    /// <summary>
    /// Leaves both flags as they are and runs the usual check, so its outcome depends on their
    /// current state.
    /// </summary>
    void MopubInterstitialExpiredEvent(string adUnitId)
    {
        RALVENIXGameConstants.Log("onInterstitialExpiredEvent: " + adUnitId);
        CheckForInterstitial();
    }
    #endregion

    #region Ironsource events
    /// <summary>
    /// Clears any leftover reward mark so that this video starts out unrewarded.
    /// </summary>
    void IronsourceVideoAdOpened()
    {
        isVideoAdRewarded = false;
        RALVENIXGameConstants.Log("RewardedVideoAdOpenedEvent");
    }

    /// <summary>
    /// Close handler: it resets interstitial timing and pays deferred double coins only if the
    /// reward event fired. It then resumes a paused game and turns back on the audio that
    /// ShowRewardedVideo muted.
    /// </summary>
    void IronsourceVideoAdClosedEvent()
    {
        interstitialTimer = 0;
        if (FreeDriveAdBreak.instance)
            FreeDriveAdBreak.instance.ResetTimer();

        RALVENIXGameConstants.Log("RewardedVideoAdClosedEvent");
        // This event is thrown every time you close the rewarded video ad. But there is no point to do the calculations again, if the player exit without getting rewarded you need to disregard this event.
        if (isVideoAdRewarded)
        {
            isVideoAdRewarded = false;
            // Double coin rewards are paid here rather than in the reward event, which leaves both
            // flags untouched in its empty branch.
            if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin)
            {
                RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin = false;
                InterimScreen.instance.GiveDoubleCoins();
            }
            else if (RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
            {
                RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = false;
                RewardInterface.instance.GiveDoubleCoins();
            }
        }

        if (Pause.pause != null)
        {
            Pause.pause.Resume();
        }

        // Enable fly by audio back
        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.GetComponent<AudioSource>().enabled = true;
        }
    }

    /// <summary>
    /// Availability is only logged; ShowRewardedVideo asks the agent directly each time.
    /// </summary>
    void IronsourceVideoAvailabilityChanged(bool available)
    {
        RALVENIXGameConstants.Log("VideoAvailabilityChangedEvent");
        bool isVideoAvailable = available;
    }

    void IronsourceVideoStart()
    {
        RALVENIXGameConstants.Log("VideoStartEvent");
    }

    /// <summary>
    /// Video end also restarts the interstitial timer and the free drive ad break timer.
    /// </summary>
    void IronsourceVideoEnd()
    {
        interstitialTimer = 0;
        if (FreeDriveAdBreak.instance)
            FreeDriveAdBreak.instance.ResetTimer();
        
        RALVENIXGameConstants.Log("VideoEndEvent");
    }

    /// <summary>
    /// The reward is routed by the first flag that is set, and each branch clears its own flag; the
    /// double coins are paid when the video closes. The final else revives the player and uses
    /// GameManager.gameManager without a null check.
    /// </summary>
    void IronsourceVideoAdRewardEvent(IronSourcePlacement placement)
    {
        // The zeroed timer makes an interstitial wait a full interval after a rewarded video.
        RALVENIXGameConstants.Log("RewardedVideoAdRewardedEvent");
        interstitialTimer = 0;

        // It allows to reward after the video actua. Used to give coin incase closed in the middle
        isVideoAdRewarded = true;
        if (RALVENIXGameConstants.isRewardFromStore)
        {
            // Random.Range with int arguments excludes its maximum, so the coin award below picks
            // an index from 0 to Length - 1, for example 0 to 3 for four entries.
            RALVENIXGameConstants.isRewardFromStore = false;
            // Give some coins
            ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.RewardVideo_Coins[UnityEngine.Random.Range(0, RALVENIXGameConstants.RewardVideo_Coins.Length)]);
        }
        else if(RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock)
        {
            RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock = false;
            ChapterUnlockPopup.Instance.GAFreeDriveVideoCountEvent();
            EventManager.VideoForFDUnlockEvent.Invoke();
        }
        else if (RALVENIXGameConstants.isWatchVideoForRewardScreen)
        {
            // Counts reward screen videos and reopens the reward screen with the video reward
            // available.
            RALVENIXGameConstants.rewardSystemResetVideoCounter++;
            RALVENIXGameConstants.isWatchVideoForRewardScreen = false;
            // The analytics screen label comes from the active scene; other scenes log no event.
            if (SceneManager.GetActiveScene().name == "ChapterLevelSelect")
                GAHelper.LogEvent("resettimer_video", "home_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            else if (SceneManager.GetActiveScene().name == "InterimScreen")
                GAHelper.LogEvent("resettimer_video", "interim_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            else if (SceneManager.GetActiveScene().name == "GameOver")
                GAHelper.LogEvent("resettimer_video", "end_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            // Reset video instantly
            RewardInterface.instance.isRewardsUnlockablebyVideo = false;
            RewardSystem.instance.isRewardAvailablebyVideo = true;
            RewardInterface.instance.ShowRewardScreen(true);
        }
        else if (RALVENIXGameConstants.isWatchVideoForFreeDriveBreak)
        {
            // Free drive ad break: counts the video, switches to the extended interval, restarts
            // the break timer and then fires the same event as the ad-free reward.
            RALVENIXGameConstants.FreeDriveAdBreakVideoCounter++;
            RALVENIXGameConstants.isWatchVideoForFreeDriveBreak = false;

            RALVENIXGameConstants.FDAdBreakCurrentInterval = RALVENIXGameConstants.FDAdBreakIntervalExtended;
            if (FreeDriveAdBreak.instance)
            {
                FreeDriveAdBreak.instance.ResetTimer();
            }
            watchVideoAdFreeRewardEvent.Invoke();
        }
            // AdFree can watch anytime
        else if (RALVENIXGameConstants.isWatchVideoForAdFree)
        {
            RALVENIXGameConstants.isWatchVideoForAdFree = false;
            // The analytics label follows adFreeVideoSource, the same value that ShowRewardedVideo
            // used for the offline placement.
            if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.endscreen_adfree_video)
                GAHelper.LogEvent("adfree_video", "end_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            else if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.interimscreen_adfree_video)
                GAHelper.LogEvent("adfree_video", "interim_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            else if (RALVENIXGameConstants.adFreeVideoSource == AdFreeVideoSource.free_drive_adfree_video)
                GAHelper.LogEvent("adfree_video", "free_drive", RalvenixCrossGame.CurrentChapterLevelGA, 1);

            watchVideoAdFreeRewardEvent.Invoke();
        }
        else if (RALVENIXGameConstants.isWatchVideoForFreeFuel)
        {
            // Free fuel and free coins are paid by whatever listens on these events.
            RALVENIXGameConstants.isWatchVideoForFreeFuel = false;
            watchVideoFreeFuelEvent.Invoke();
        }
        else if (RALVENIXGameConstants.isWatchVideoForFreeCoins)
        {
            RALVENIXGameConstants.isWatchVideoForFreeCoins = false;
            watchVideoFreeCoinsEvent.Invoke();
        }
        else if (RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin || RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin)
        {
        }
        else
        {
            // Revive: resumes the game, extends time trials, restores damage and swaps the revive
            // panel for the on-screen UI.
            if (Pause.pause != null)
            {
                Pause.pause.Resume();
            }

            // Example: maxTimeInSeconds 120, originalMaxTimeInSec 120 and timeRemaining 0 give
            // 240, a full original allotment added on top; with 10 seconds remaining the result
            // would be 230.
            if (GameManager.gameManager.isTimetrial)
            {
                // reset time to start over, also adjust Max time to remove already run out time
                GameManager.gameManager.maxTimeInSeconds += UIManager.ui.originalMaxTimeInSec;
                GameManager.gameManager.maxTimeInSeconds -= GameManager.gameManager.timeRemaining;
            }

            // Accuracy tests restart at a damage value of 1, while other modes refill to
            // maxDamage.
            if (GameManager.gameManager.isAccuracyTest)
            {
                GameManager.gameManager.currentDamage = 1f;
            }
            else
            {
                // Return their lose life and hearts
                GameManager.gameManager.currentDamage = GameManager.gameManager.maxDamage;
            }

            UIManager.ui.onScreenUIPanel.SetActive(true);
            UIManager.ui.revivePanel.SetActive(false);
            UIManager.ui.UpdateDamage();
            UIManager.updateMedalEvent.Invoke();
            // Both ad counters and the revive analytics event advance only on this revive path.
            RALVENIXGameConstants.NoOFAdsWatched++;
            RALVENIXGameConstants.NoOFAdsWatchedPerLevel++;
            GAHelper.LogEvent("revive_popup_shown", "watch_video", RalvenixCrossGame.CurrentChapterLevelGA, 1);
        }
    }

    /// <summary>
    /// Of the ironSource interstitial handlers from here on, OnEnable subscribes the ready, load
    /// failed, show failed and closed ones; the others only run if other code hooks them up.
    /// </summary>
    void InterstitialInitSuccessEvent()
    {
        RALVENIXGameConstants.Log("InterstitialInitSuccessEvent");
    }

    /// <summary>
    /// Clears both flags. When the description contains the known uninitialized message, init is
    /// called again with the app key and the stored advertising ID.
    /// </summary>
    void InterstitialLoadFailedEvent(IronSourceError error)
    {
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        RALVENIXGameConstants.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        if (error.getDescription().Contains("loadInterstitial can't be called before the Interstitial ad unit initialization completed successfully"))
        {
            RALVENIXGameConstants.Log("initialization completed successfully");
            IronSource.Agent.init(RALVENIXGameConstants.SUPERSONIC_APPLICATION_KEY, RALVENIXGameConstants.advertising_ID);
        }
    }

    void InterstitialShowSuccessEvent()
    {
        RALVENIXGameConstants.Log("InterstitialShowSuccessEvent");
    }

    /// <summary>
    /// A failed show drops the ad and asks CheckForInterstitial for a new one, which takes the
    /// MoPub request path.
    /// </summary>
    void InterstitialShowFailEvent(IronSourceError error)
    {
        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        RALVENIXGameConstants.Log("Supersonic InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    void ISAvailability(bool available)
    {
        RALVENIXGameConstants.Log("Interstitial status " + available);
    }

    void InterstitialAdClickedEvent()
    {
        RALVENIXGameConstants.Log("InterstitialAdClickedEvent");
    }

    /// <summary>
    /// Same bookkeeping as the MoPub dismiss: timer to zero, free drive start panel, flags cleared
    /// and the next request queued.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        interstitialTimer = 0;

        if (FreeDriveAdBreak.instance)
            FreeDriveAdBreak.instance.ShowGameStartPanel();

        RALVENIXGameConstants.isInterstitialLoaded = false;
        RALVENIXGameConstants.isInterstitialRequested = false;
        CheckForInterstitial();
        RALVENIXGameConstants.Log("InterstitialAdClosedEvent");
    }

    void InterstitialInitFailEvent(IronSourceError error)
    {
        RALVENIXGameConstants.Log("InterstitialInitFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    /// <summary>
    /// A load success sets the shared loaded flag, which CheckForInterstitialSuperSonic checks
    /// together with isInterstitialReady.
    /// </summary>
    void InterstitialReadyEvent()
    {
        RALVENIXGameConstants.isInterstitialLoaded = true;
        RALVENIXGameConstants.isInterstitialRequested = false;
        RALVENIXGameConstants.Log("InterstitialReadyEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        RALVENIXGameConstants.Log("InterstitialAdOpenedEvent");
    }

    #endregion

    /// <summary>
    /// Marks pack 2 unlocked and removes both banners at once.
    /// </summary>
    public void RemoveAds()
    {
        RALVENIXGameConstants.Log("Removing Ads");
        G2WIAPHelper.instance.Store_IAPPacks[2]._isUnlocked = true;
        DestroyBanner();
    }

    #region Handle GDPR
    /// <summary>
    /// Public entry point that starts the permission coroutine.
    /// </summary>
    public void CheckPermission()
    {
        StartCoroutine(RequestPermission());
    }

    /// <summary>
    /// After a one second unscaled delay, asks for coarse location once across launches through the
    /// PlayerPrefs key, and once more per session when the system says a rationale should be shown.
    /// </summary>
    IEnumerator RequestPermission()
    {
        yield return new WaitForSecondsRealtime(1.0f);

        string locationPermission = "android.permission.ACCESS_COARSE_LOCATION";

        if (!EtceteraAndroid.checkSelfPermission(locationPermission) && !PlayerPrefs.HasKey("LocationPermissionAsked"))
        {
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION" }, 575757);
            RALVENIXGameConstants.Log("GDPR  - Permission 1");
            PlayerPrefs.SetInt("LocationPermissionAsked",1);
            HasAskedForPermission = true;
        }
        else if (!EtceteraAndroid.checkSelfPermission(locationPermission) && EtceteraAndroid.shouldShowRequestPermissionRationale(locationPermission) && !HasAskedForPermission)
        {
            RALVENIXGameConstants.Log("GDPR  - Permission 2");
            HasAskedForPermission = true;
            EtceteraAndroid.requestPermissions(new string[] { "android.permission.ACCESS_COARSE_LOCATION" }, 575757);
        }
    }

    /// <summary>
    /// Static, so it starts as false on each launch, while the PlayerPrefs key persists.
    /// </summary>
    public static bool HasAskedForPermission = false;
    /// <summary>
    /// Unsubscribes itself first so that only the first consent change is handled, then records
    /// that consent is done.
    /// </summary>
    public static void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        RALVENIXGameConstants.Log("GDPR Consent status changed - " + MoPubAndroid.CurrentConsentStatus);
        RALVENIXGameConstants.MopubGDPRConsentDone = true;       
    }

    #endregion

    /// <summary>
    /// Created once in OnEnable and invoked for both the ad-free reward and the free drive ad break
    /// reward, so a listener runs for either one.
    /// </summary>
    public static UnityEvent watchVideoAdFreeRewardEvent;
    public static UnityEvent watchVideoFreeFuelEvent;
    public static UnityEvent watchVideoFreeCoinsEvent;
}

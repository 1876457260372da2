/*
 * Runs the game's ads through one of two SDKs, picked once in Start by TestMode.IsUseAdMob: Google
 * Mobile Ads (interstitial and rewarded video) or Heyzap (interstitial, video and incentivized
 * ads). The AdMob show methods and the Heyzap incentivized show start a coroutine that covers the
 * screen with a loading panel and waits up to five seconds for an ad. The other Heyzap show
 * methods only check availability and show at once. A shared timestamp, DateTimeCanShowAds, holds
 * the interstitial and video requests back, and it is pushed 30 seconds ahead when ads close or
 * hide. AdsCallBackClass lets one caller at a time hang its own delegates on the rewarded video
 * events.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Heyzap;

/// <summary>
/// Singleton MonoBehaviour reached through SingletonMono&lt;AdsSystem&gt;. RectTransformLoading
/// must be assigned in the inspector, because every loading overlay step writes to it.
/// </summary>
public class AdsSystem : SingletonMono<AdsSystem> {
    [SerializeField]
    private RectTransform RectTransformLoading;

    /// <summary>
    /// Replaced on every LoadInterstitialAd call. It stays null when the Heyzap path is chosen,
    /// because only the AdMob branch of Start loads it.
    /// </summary>
    private InterstitialAd InterstitialAdGoogle = null;
    /// <summary>
    /// Set from the SDK's shared RewardBasedVideoAd.Instance in the AdMob branch of Start only, so
    /// the AdMob rewarded methods depend on IsUseAdMob being true.
    /// </summary>
    private RewardBasedVideoAd RewardBasedVideoAdGoogle = null;

    /// <summary>
    /// The callback object whose seven handlers are subscribed right now, kept so they can be
    /// removed before the next caller's handlers are added.
    /// </summary>
    private AdsCallBackClass AdsCallBackClassOld = null;

    private const string AdMobAppID = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    private const string AdMobAppIDTest = "ca-app-pub-3940256099942544~3347511713";

    private const string InterstitialAdTestId = "ca-app-pub-3940256099942544/1033173712";
    private const string InterstitialAdId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    private const string RewardBasedVideoAdIdTest = "ca-app-pub-3940256099942544/5224354917";
    private const string RewardBasedVideoAdId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    private string AppID = string.Empty;
    /// <summary>
    /// Earliest local time at which a cooldown-gated ad may show. The default DateTime value means
    /// the cooldown was never started, and the Show methods check for it.
    /// </summary>
    private DateTime DateTimeCanShowAds = new DateTime();

    /// <summary>
    /// These strings are compared with the adState that Heyzap passes to the display listeners
    /// built below.
    /// </summary>
    public static string FAILED {
        get { return "failed"; }
    }
    public static string FETCH_FAILED {
        get { return "fetch_failed"; }
    }

    public static string AUDIO_FINISHED {
        get { return "audio_finished"; }
    }

    public static string HIDE {
        get { return "hide"; }
    }

    /// <summary>
    /// True while the overlay covers the screen. ShowLoading and HideLoading set it, and so does
    /// the Heyzap incentivized coroutine directly.
    /// </summary>
    public bool IsLoading { get; private set; }

    /// <summary>
    /// On AdMob it initializes the SDK and mediation adapters, hooks this class's own close handler
    /// to the shared rewarded instance, and preloads one rewarded video and one interstitial, so
    /// the show coroutines usually find an ad ready.
    /// </summary>
    private void Start() {
        if (SingletonMono<TestMode>.Instance.IsUseAdMob) {
            AppID = SingletonMono<TestMode>.Instance.IsTest ? AdMobAppIDTest : AdMobAppID;
            MobileAds.SetiOSAppPauseOnBackground(true);
            MobileAds.Initialize(AppID);
            GoogleMobileAds.Api.Mediation.UnityAds.UnityAds.SetGDPRConsentMetaData(true);
            GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize();
            GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.SetHasUserConsent(true);
            GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.SetIsAgeRestrictedUser(true);

            RewardBasedVideoAdGoogle = RewardBasedVideoAd.Instance;
            // This handler stays for the object's lifetime and reloads after every close. It is
            // separate from the caller handlers added in ShowAdMobRewardBasedVideo.
            RewardBasedVideoAdGoogle.OnAdClosed += HandleRewardBasedVideoClosed;
            LoadRewardBasedVideo();

            LoadInterstitialAd();
        } else {
            // In the editor the Heyzap branch stops here, so no Heyzap start or fetch happens
            // there.
            if (Application.isEditor) {
                return;
            }
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            // All three Heyzap formats are fetched here. The show methods in this class check
            // IsAvailable without fetching.
            HZInterstitialAd.Fetch();
            HZIncentivizedAd.Fetch();
            HZVideoAd.Fetch();
        }

    }

    /// <summary>
    /// Moves the overlay to the anchor origin to cover the screen. HideLoading hides it by moving
    /// it 10000 units to the right rather than disabling it.
    /// </summary>
    public void ShowLoading() {
        IsLoading = true;
        RectTransformLoading.anchoredPosition = Vector2.zero;
    }

    public void HideLoading() {
        IsLoading = false;
        RectTransformLoading.anchoredPosition = Vector2.right * 10000f;
    }

    /// <summary>
    /// Called at 12:00:00, this allows gated ads again from 12:00:30. Until the whole tutorial is
    /// finished it returns early, and the target keeps its old value.
    /// </summary>
    public void SetAdsCDTarget() {
        if (!Singleton<PlayerDataSystem>.Instance.IsFinishTutorialAll) {
            return;
        }
        DateTimeCanShowAds = DateTime.Now.AddSeconds(30);
    }

    /// <summary>
    /// In test mode the request registers AdCommon.DeviceIdForAdmob as a test device. Otherwise a
    /// plain request is built.
    /// </summary>
    private AdRequest CreateAdRequest() {
        if (SingletonMono<TestMode>.Instance.IsTest) {
            return new AdRequest.Builder().AddTestDevice(AdCommon.DeviceIdForAdmob).Build();
        } else {
            return new AdRequest.Builder().Build();
        }
    }

    /// <summary>
    /// Called from Start, after each close and after a show timeout, so an interstitial is normally
    /// loading or loaded in the background.
    /// </summary>
    private void LoadInterstitialAd() {
        string adUnitId = SingletonMono<TestMode>.Instance.IsTest ? InterstitialAdTestId : InterstitialAdId;
        // A new InterstitialAd object is created for every load and replaces the old one, which is
        // destroyed first, so the removal before the add only affects this fresh instance.
        if (InterstitialAdGoogle != null) InterstitialAdGoogle.Destroy();
        InterstitialAdGoogle = new InterstitialAd(adUnitId);

        InterstitialAdGoogle.OnAdClosed -= HandleInterstitialAdClosed;
        InterstitialAdGoogle.OnAdClosed += HandleInterstitialAdClosed;

        InterstitialAdGoogle.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Gates are checked in order. The no-video-ad preference stops the request outright, then the
    /// cooldown is checked, and only then does the wait-and-show coroutine start.
    /// </summary>
    public void ShowAdMobInterstitialAd() {
        if (PlayerPrefsSystem.IsNoVideoAd) {
            return;
        }

        // After the tutorial, the first request finds the target unset and starts the cooldown, so
        // it is skipped and ads may show 30 seconds later. Before the tutorial ends,
        // SetAdsCDTarget leaves the default value, which is always earlier than now, so the
        // request goes through.
        if (DateTimeCanShowAds.Equals(new DateTime())) {
            SetAdsCDTarget();
        }
        // A negative result means now is still before the target, so the cooldown is still
        // running.
        if (DateTime.Compare(DateTime.Now, DateTimeCanShowAds) < 0) {
            return;
        }
        StartCoroutine(RunAdMobInterstitialAd());
    }

    /// <summary>
    /// Loads the next interstitial and restarts the cooldown, so the shared timer counts from the
    /// moment the player closed the ad.
    /// </summary>
    private void HandleInterstitialAdClosed(object sender, EventArgs args) {
        Debug.Log("HandleInterstitialAdClosed event received");
        LoadInterstitialAd();
        SetAdsCDTarget();
    }

    /// <summary>
    /// Waits up to about 5 seconds of frame time for the ad to load, with the loading overlay
    /// shown; on timeout nothing is shown and the caller is not told, and a new load is requested.
    /// </summary>
    private IEnumerator RunAdMobInterstitialAd() {
        float checkTimer = 0f;
        ShowLoading();

        // checkTimer adds Time.deltaTime after each yielded frame, so at 60 fps the limit comes
        // after about 300 frames. deltaTime follows Time.timeScale, so the limit counts game time.
        while (!InterstitialAdGoogle.IsLoaded()) {
            if (checkTimer >= 5f) {
                HideLoading();
                LoadInterstitialAd();
                yield break;
            }
            yield return null;
            checkTimer += Time.deltaTime;
        }
        HideLoading();
        InterstitialAdGoogle.Show();
    }

    /// <summary>
    /// Reloads the shared rewarded instance and restarts the same cooldown, so a rewarded video
    /// also holds back the interstitial and Heyzap video requests.
    /// </summary>
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoClosed event received Do Load");
        LoadRewardBasedVideo();
        SetAdsCDTarget();
    }

    /// <summary>
    /// The rewarded instance takes its unit ID with each load request, not when it is created.
    /// </summary>
    private void LoadRewardBasedVideo() {
        string adUnitId = SingletonMono<TestMode>.Instance.IsTest ? RewardBasedVideoAdIdTest : RewardBasedVideoAdId;
        RewardBasedVideoAdGoogle.LoadAd(CreateAdRequest(), adUnitId);
    }

    /// <summary>
    /// Removes all seven handlers of the last registered object. AdsCallBackClassOld stays set, so
    /// calling this again only tries to remove handlers that are already gone, which event removal
    /// tolerates.
    /// </summary>
    public void CleanAdMobRewardBasedVideoCallBack() {
        if (AdsCallBackClassOld != null) {
            RewardBasedVideoAdGoogle.OnAdLoaded -= AdsCallBackClassOld.HandleRewardBasedVideoLoaded;
            RewardBasedVideoAdGoogle.OnAdFailedToLoad -= AdsCallBackClassOld.HandleRewardBasedVideoFailedToLoad;
            RewardBasedVideoAdGoogle.OnAdOpening -= AdsCallBackClassOld.HandleRewardBasedVideoOpened;
            RewardBasedVideoAdGoogle.OnAdStarted -= AdsCallBackClassOld.HandleRewardBasedVideoStarted;
            RewardBasedVideoAdGoogle.OnAdRewarded -= AdsCallBackClassOld.HandleRewardBasedVideoRewarded;
            RewardBasedVideoAdGoogle.OnAdClosed -= AdsCallBackClassOld.HandleRewardBasedVideoClosed;
            RewardBasedVideoAdGoogle.OnAdLeavingApplication -= AdsCallBackClassOld.HandleRewardBasedVideoLeftApplication;
        }
    }

    /// <summary>
    /// Unlike the interstitial and video paths, there is no preference or cooldown gate here.
    /// Passing null clears the previous caller's handlers without adding new ones, so only this
    /// class's own close handler remains.
    /// </summary>
    public void ShowAdMobRewardBasedVideo(AdsCallBackClass adsCallBackClass = null) {

        CleanAdMobRewardBasedVideoCallBack();

        if (adsCallBackClass != null) {
            RewardBasedVideoAdGoogle.OnAdLoaded += adsCallBackClass.HandleRewardBasedVideoLoaded;
            RewardBasedVideoAdGoogle.OnAdFailedToLoad += adsCallBackClass.HandleRewardBasedVideoFailedToLoad;
            RewardBasedVideoAdGoogle.OnAdOpening += adsCallBackClass.HandleRewardBasedVideoOpened;
            RewardBasedVideoAdGoogle.OnAdStarted += adsCallBackClass.HandleRewardBasedVideoStarted;
            RewardBasedVideoAdGoogle.OnAdRewarded += adsCallBackClass.HandleRewardBasedVideoRewarded;
            RewardBasedVideoAdGoogle.OnAdClosed += adsCallBackClass.HandleRewardBasedVideoClosed;
            RewardBasedVideoAdGoogle.OnAdLeavingApplication += adsCallBackClass.HandleRewardBasedVideoLeftApplication;

            // Remembered so the next call can unsubscribe these handlers before adding its own.
            AdsCallBackClassOld = adsCallBackClass;
        }

        StartCoroutine(RunAdMobRewardBasedVideo());
    }

    /// <summary>
    /// Same 5-second wait and new load on timeout as the interstitial path; the caller's
    /// OnAdFailedToLoad is called only if that new load fails, so the UI must cope with nothing
    /// happening.
    /// </summary>
    private IEnumerator RunAdMobRewardBasedVideo() {
        float checkTimer = 0f;
        ShowLoading();
        Debug.Log("Start Loading:" + Time.time);

        while (!RewardBasedVideoAdGoogle.IsLoaded()) {
            if (checkTimer >= 5f) {
                Debug.Log("Loading Fail:" + Time.time);
                HideLoading();
                LoadRewardBasedVideo();
                yield break;
            }
            yield return null;
            checkTimer += Time.deltaTime;
        }
        Debug.Log("Loading Finish:" + Time.time);
        HideLoading();
        RewardBasedVideoAdGoogle.Show();
    }
    /// <summary>
    /// Checks only the Heyzap incentivized format, not the AdMob rewarded video.
    /// </summary>
    public bool IsAvailable() {
        return HZIncentivizedAd.IsAvailable();
    }

    public bool IsHZVideoAdAvailable() {
        return HZVideoAd.IsAvailable();
    }

    public bool IsHZInterstitialAdAvailable() {
        return HZInterstitialAd.IsAvailable();
    }

    /// <summary>
    /// The caller's listener replaces any earlier incentivized listener and receives the states of
    /// this show. There is no preference or cooldown gate here.
    /// </summary>
    public void ShowAds(HZIncentivizedAd.AdDisplayListener adDisplayListener) {
        HZIncentivizedAd.SetDisplayListener(adDisplayListener);
        StartCoroutine(CheckHZIncentivizedAdAvailable());
    }

    /// <summary>
    /// Same five-second wait as the AdMob coroutines, but it writes IsLoading and the overlay
    /// position directly. On timeout it hides the overlay and stops without telling the listener.
    /// </summary>
    private IEnumerator CheckHZIncentivizedAdAvailable() {
        float checkTimer = 0f;
        IsLoading = true;
        RectTransformLoading.anchoredPosition = Vector2.zero;
        while (!HZIncentivizedAd.IsAvailable()) {
            if (checkTimer >= 5f) {
                RectTransformLoading.anchoredPosition = Vector2.right * 10000f;
                IsLoading = false;
                yield break;
            }
            yield return null;
            checkTimer += Time.deltaTime;
        }
        IsLoading = false;
        RectTransformLoading.anchoredPosition = Vector2.right * 10000f;
        HZIncentivizedAd.Show();
    }

    /// <summary>
    /// Same preference and cooldown gates as ShowAdMobInterstitialAd. If no video is available, the
    /// request is only logged and dropped, with no wait.
    /// </summary>
    public void ShowVideoAds() {
        if (PlayerPrefsSystem.IsNoVideoAd) {
            return;
        }

        if (DateTimeCanShowAds.Equals(new DateTime())) {
            SetAdsCDTarget();
        }
        if (DateTime.Compare(DateTime.Now, DateTimeCanShowAds) < 0) {
            return;
        }

        if (HZVideoAd.IsAvailable()) {
            // A new listener is attached for each show, so its HIDE state restarts the cooldown.
            HZVideoAd.SetDisplayListener(HZVideoAdCallBack());
            HZVideoAd.Show();
        } else {
            Debug.Log("HZVideoAd Not Available");
        }
    }

    /// <summary>
    /// Does the same as ShowVideoAds, for the Heyzap interstitial format.
    /// </summary>
    public void ShowInterstitialAd() {
        if (PlayerPrefsSystem.IsNoVideoAd) {
            return;
        }

        if (DateTimeCanShowAds.Equals(new DateTime())) {
            SetAdsCDTarget();
        }
        if (DateTime.Compare(DateTime.Now, DateTimeCanShowAds) < 0) {
            return;
        }

        if (HZInterstitialAd.IsAvailable()) {
            HZInterstitialAd.SetDisplayListener(HZInterstitialAdCallBack());
            HZInterstitialAd.Show();
        } else {
            Debug.Log("HZInterstitialAd Not Available");
        }
    }

    /// <summary>
    /// Returns a closure that logs every state it receives and restarts the shared cooldown on
    /// HIDE. SetAdsCDTarget still applies its tutorial check.
    /// </summary>
    private HZVideoAd.AdDisplayListener HZVideoAdCallBack() {
        return delegate (string adState, string adTag) {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);

            if (adState.Equals(AdsSystem.FAILED)) {

            } else if (adState.Equals(AdsSystem.FETCH_FAILED)) {

            } else if (adState.Equals(AdsSystem.HIDE)) {
                SetAdsCDTarget();
            }
        };

    }

    /// <summary>
    /// Same closure as HZVideoAdCallBack, typed for the interstitial listener.
    /// </summary>
    private HZInterstitialAd.AdDisplayListener HZInterstitialAdCallBack() {
        return delegate (string adState, string adTag) {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);

            if (adState.Equals(AdsSystem.FAILED)) {

            } else if (adState.Equals(AdsSystem.FETCH_FAILED)) {

            } else if (adState.Equals(AdsSystem.HIDE)) {
                SetAdsCDTarget();
            }
        };

    }

}

/// <summary>
/// Connects the AdMob rewarded video events to parameterless callbacks. A caller fills the delegate
/// fields it needs and passes the object to ShowAdMobRewardBasedVideo, which subscribes all seven
/// handlers. Each handler logs the event, then calls its delegate only if it is set.
/// </summary>
public class AdsCallBackClass {

    public delegate void OnAdLoad();
    public delegate void OnAdFailedToLoad();
    public delegate void OnAdOpening();
    public delegate void OnAdStarted();
    public delegate void OnAdRewarded();
    public delegate void OnAdClosed();
    public delegate void OnAdLeavingApplication();

    public OnAdLoad OnAdLoadCallBack = null;
    public OnAdFailedToLoad OnAdFailedToLoadCallBack = null;
    public OnAdOpening OnAdOpeningCallBack = null;
    public OnAdStarted OnAdStartedCallBack = null;
    public OnAdRewarded OnAdRewardedCallBack = null;
    public OnAdClosed OnAdClosedCallBack = null;
    public OnAdLeavingApplication OnAdLeavingApplicationCallBack = null;

    #region EventHandlers
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoLoaded event received");

        if (OnAdLoadCallBack != null) {
            OnAdLoadCallBack();
        }

    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

        if (OnAdFailedToLoadCallBack != null) {
            OnAdFailedToLoadCallBack();
        }

    }
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoOpened event received");

        if (OnAdOpeningCallBack != null) {
            OnAdOpeningCallBack();
        }

    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoStarted event received");

        if (OnAdStartedCallBack != null) {
            OnAdStartedCallBack();
        }

    }
    /// <summary>
    /// The reward type and amount from the SDK are only logged. OnAdRewardedCallBack takes no
    /// arguments, so callers cannot read them through it.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

        if (OnAdRewardedCallBack != null) {
            OnAdRewardedCallBack();
        }

    }
    /// <summary>
    /// Runs in addition to AdsSystem's own close handler, which reloads the video and restarts the
    /// cooldown.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoClosed event received");

        if (OnAdClosedCallBack != null) {
            OnAdClosedCallBack();
        }

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");

        if (OnAdLeavingApplicationCallBack != null) {
            OnAdLeavingApplicationCallBack();
        }

    }
    #endregion
}

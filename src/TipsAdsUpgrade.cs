/*
 * Runs the ad-for-upgrade prompt. Show loads the current and next creature under two anchors and
 * starts a looping swap animation between them while the player picks the ad button or the close
 * button. The ad path plays an ad, or skips it in the editor, then goes through DelayDoUpgrade,
 * DoUpgrade and RunUpgrade, which reports the upgrade through the stored callback, plays the merge
 * effect and hides the panel. The close button reports a declined upgrade through the same
 * callback. Show sets ID and DoBuy and every later step reads them, so Show must run before any
 * button or EscapeDo is used.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TipsAdsUpgrade : GUIBase
{
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private RectTransform RectTransformBlock;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private RectTransform RectTransformDogeAnchorOld;
    [SerializeField]
    private RectTransform RectTransformDogeAnchorNew;
    /// <summary>
    /// Spawned creature instances parented to the two anchors; Show destroys the previous pair
    /// before loading a new one, while Hide leaves them in place.
    /// </summary>
    private GameObject CloneOldDoge = null;
    private GameObject CloneNewDoge = null;
    [SerializeField]
    private AnimationCurve AnimationCurveScale;
    [SerializeField]
    private AnimationCurve AnimationCurveMove;
    [SerializeField]
    private AnimationCurve AnimationCurveUpgradeScale;
    /// <summary>
    /// The swap toward the new creature waits 0.5 s and the swap back waits 0.75 s, each then
    /// tweening for 0.5 s, so one full back-and-forth cycle takes 0.5+0.5+0.75+0.5 = 2.25 s.
    /// </summary>
    private const float DelayOldDoge = 0.5f;
    private const float DelayNewDoge = DelayOldDoge + 0.25f;
    private const float TweenOnceTime = 0.5f;
    [SerializeField]
    private RectTransform RectTransformButtonAds;
    [SerializeField]
    private RectTransform RectTransformButtonX;
    [SerializeField]
    private ParticleSystem ParticleSystemAdsUpgrade;
    [SerializeField]
    private GameObject GameObjectButtonAds;
    [SerializeField]
    private GameObject GameObjectButtonX;

    /// <summary>
    /// Called with the stored ID and true after an ad-driven upgrade, or with false when the player
    /// closes the panel.
    /// </summary>
    public delegate void Callback(string id, bool isUpgrade);
    private Callback DoBuy = null;

    //System
    private string ID = string.Empty;
    public bool IsOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonAds).onClick += ClickAds;
        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickX;
    }
    
    public void Show(string id, Callback callback)
    {
        // Panels are shown and hidden by moving them between the origin and x 10000 rather than by
        // deactivating them.
        RectTransformThis.anchoredPosition = Vector2.zero;
        RectTransformBlock.anchoredPosition = Vector2.zero;
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);
        RectTransformButtonAds.anchoredPosition = Vector2.up * -430;
        RectTransformButtonX.anchoredPosition = Vector2.up * -700;

        ID = id;
        DoBuy = callback;
        if (CloneOldDoge != null)
        {
            Destroy(CloneOldDoge);
        }
        if (CloneNewDoge != null)
        {
            Destroy(CloneNewDoge);
        }

        // The old anchor holds the creature for ID, and the new anchor holds the one DogeTable
        // names as its successor.
        CloneOldDoge = ResourceStation.Load(eSourceDirectory.Share, TableStation.Load<DogeTable>().Name(ID), RectTransformDogeAnchorOld);
        CloneNewDoge = ResourceStation.Load(eSourceDirectory.Share, TableStation.Load<DogeTable>().NextName(ID), RectTransformDogeAnchorNew);

        RectTransformDogeAnchorOld.anchoredPosition = Vector2.zero;
        RectTransformDogeAnchorNew.anchoredPosition = Vector2.zero;
        RectTransformDogeAnchorOld.localScale = Vector3.one;
        RectTransformDogeAnchorNew.localScale = Vector3.zero;
        // Turning the ad button off and on again re-runs its components' OnEnable logic each time
        // the panel opens.
        GameObjectButtonAds.SetActive(false);
        GameObjectButtonAds.SetActive(true);


        PlaySwitchToNew();

        IsOpen = true;
    }
    /// <summary>
    /// Grows the new creature on top and shrinks the old one while sliding them apart. When the old
    /// anchor's scale tween completes it starts PlaySwitchToOld, and that method's completion calls
    /// back here, so the pair loops until DOKill is called on the anchors.
    /// </summary>
    private void PlaySwitchToNew()
    {
        RectTransformDogeAnchorOld.SetAsFirstSibling();
        RectTransformDogeAnchorNew.SetAsLastSibling();


        RectTransformDogeAnchorOld.DOScale(Vector3.zero, TweenOnceTime).SetDelay(DelayOldDoge).SetEase(AnimationCurveScale).
            OnComplete(PlaySwitchToOld);

        RectTransformDogeAnchorNew.DOScale(Vector3.one, TweenOnceTime).SetDelay(DelayOldDoge).SetEase(AnimationCurveScale);

        RectTransformDogeAnchorOld.DOAnchorPos(Vector2.right * -150, TweenOnceTime).SetDelay(DelayOldDoge).SetEase(AnimationCurveMove);
        RectTransformDogeAnchorNew.DOAnchorPos(Vector2.right * 150, TweenOnceTime).SetDelay(DelayOldDoge).SetEase(AnimationCurveMove);
    }
    private void PlaySwitchToOld()
    {
        RectTransformDogeAnchorOld.SetAsLastSibling();
        RectTransformDogeAnchorNew.SetAsFirstSibling();
        RectTransformDogeAnchorOld.DOScale(Vector3.one, TweenOnceTime).SetDelay(DelayNewDoge).SetEase(AnimationCurveScale).
            OnComplete(PlaySwitchToNew);

        RectTransformDogeAnchorNew.DOScale(Vector3.zero, TweenOnceTime).SetDelay(DelayNewDoge).SetEase(AnimationCurveScale);

        RectTransformDogeAnchorOld.DOAnchorPos(Vector2.right * 150, TweenOnceTime).SetDelay(DelayNewDoge).SetEase(AnimationCurveMove);
        RectTransformDogeAnchorNew.DOAnchorPos(Vector2.right * -150, TweenOnceTime).SetDelay(DelayNewDoge).SetEase(AnimationCurveMove);
    }
    

    /// <summary>
    /// Returns silently when PlaceSystem reports it is full. In the editor the upgrade runs at
    /// once, with no ad and no analytics. On devices TestMode chooses between an AdMob rewarded
    /// video, which upgrades when it closes, and the listener below.
    /// </summary>
    private void ClickAds(GameObject gameObjectClick)
    {
        if (SingletonMono<PlaceSystem>.Instance.IsFull())
        {
            return;
        }
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        if (Application.isEditor)
        {
            DelayDoUpgrade();
        }
        else
        {
            if (SingletonMono<TestMode>.Instance.IsUseAdMob)
            {
                AdsCallBackClass adsCallBackClass = new AdsCallBackClass();
                adsCallBackClass.OnAdClosedCallBack = DelayDoUpgrade;
                SingletonMono<AdsSystem>.Instance.ShowAdMobRewardBasedVideo(adsCallBackClass);
            }
            else
            {
                SingletonMono<AdsSystem>.Instance.ShowAds(DogeUpgradeAdDisplayListener());
            }
            AnalyticsSystem.UseAdsUpgrade(ID);
        }
    }
    /// <summary>
    /// Only the AUDIO_FINISHED state triggers the upgrade and starts the ad cooldown; any other
    /// state is just logged.
    /// </summary>
    private Heyzap.HZIncentivizedAd.AdDisplayListener DogeUpgradeAdDisplayListener()
    {
        return delegate (string adState, string adTag)
        {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);
            if (adState.Equals(AdsSystem.AUDIO_FINISHED))
            {
                //播放完成
                DelayDoUpgrade();
                SingletonMono<AdsSystem>.Instance.SetAdsCDTarget();
            }
        };
    }
    private void DelayDoUpgrade()
    {
        StartCoroutine(RunDelayDoUpgrade());
    }
    private IEnumerator RunDelayDoUpgrade()
    {
        //避免廣告還沒關閉就放
        yield return new WaitForSeconds(0.1f);
		AnalyticsSystem.FinishUseAdsUpgrade(ID);
        DoUpgrade();
    }
    private void DoUpgrade()
    {
        // Killing the tweens without completing them fires no OnComplete, which ends the swap
        // loop. The pose is then reset and both buttons are pushed off screen so the choice cannot
        // be made twice.
        RectTransformDogeAnchorOld.DOKill();
        RectTransformDogeAnchorNew.DOKill();

        RectTransformDogeAnchorOld.SetAsFirstSibling();
        RectTransformDogeAnchorNew.SetAsLastSibling();
        RectTransformDogeAnchorOld.anchoredPosition = Vector2.zero;
        RectTransformDogeAnchorNew.anchoredPosition = Vector2.zero;
        RectTransformDogeAnchorOld.localScale = Vector3.one;
        RectTransformDogeAnchorNew.localScale = Vector3.zero;
        RectTransformButtonAds.anchoredPosition = Vector2.right * 10000;
        RectTransformButtonX.anchoredPosition = Vector2.right * 10000;

        StartCoroutine(RunUpgrade());
        StartCoroutine(SingletonMono<GameSystem>.Instance.DelayPlayAdsSound());
    }

    /// <summary>
    /// After a 0.5 s wait the callback reports the upgrade. One frame later the old creature shakes
    /// for 0.25 s, then the particles play while it shrinks and the new one grows. After a further
    /// 1.5 s any open shop closes and the panel hides.
    /// </summary>
    private IEnumerator RunUpgrade()
    {
        yield return new WaitForSeconds(0.5f);
        DoBuy(ID, true);
        yield return null;
        RectTransformDogeAnchorOld.DOShakePosition(0.25f, Vector3.one * 25, 100, 90, false, true);
        yield return new WaitForSeconds(0.25f);
        ParticleSystemAdsUpgrade.Play();
		RectTransformDogeAnchorOld.DOScale(Vector3.zero, 0.5f);
        RectTransformDogeAnchorNew.DOScale(Vector3.one, 0.5f).SetEase(AnimationCurveUpgradeScale);
        yield return new WaitForSeconds(1.5f);
        if (UIStation.Canvas<PopupShop>().IsOpen)
        {
            UIStation.Canvas<PopupShop>().EscapeDo();
        }
        Hide();
    }

    public void EscapeDo()
    {
        ClickX(null);
    }
    /// <summary>
    /// Reports the declined upgrade before hiding; EscapeDo passes null for the clicked object,
    /// which is not used.
    /// </summary>
    private void ClickX(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);
        DoBuy(ID, false);
        Hide();
    }
    public void Hide()
    {
        RectTransformThis.anchoredPosition = Vector2.right * 10000;
        RectTransformBlock.anchoredPosition = Vector2.right * 10000;
        RectTransformDogeAnchorOld.DOKill();
        RectTransformDogeAnchorNew.DOKill();
        IsOpen = false;
	}
}

/*
 * Drives the main HUD: button wiring, the price and enabling of the buy button, tutorial gating,
 * the removal drop zone and escape handling. Start builds the stage's first doge ID, registers
 * CheckCanBuy with ValueSystem's money-change event and hooks each button's click handler.
 * NowDoge1Cost holds the current price, and its setter refreshes the price text. A buy charges
 * money, records the purchase, recomputes the price and then spawns through ClickCloneDoge1MoveIn,
 * which TutorialingSet points at the normal or the tutorial clone path. Escape and open-screen
 * checks go to UIStation unless AdsSystem reports an ad loading.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UISystem
/// </summary>
public class UISystem : SingletonMono<UISystem>
{
    public static readonly float ImageBlockAlpha = 0.75f;

    #region Define

    /// <summary>
    /// Callback with no arguments that spawns a bought doge at the buy button.
    /// </summary>
    private delegate void ClickBuyDoge();

    #endregion

    #region Variable
    [SerializeField] private GameObject GameObjectButtonBuy;
    [SerializeField] private GameObject GameObjectButtonAlbum;
    [SerializeField] private GameObject GameObjectButtonShop;
    [SerializeField] private GameObject GameObjectButtonSpeedUp;
    [SerializeField] private GameObject GameObjectVedioIcon;
    [SerializeField] private GameObject GameObjectButtonOption;
    [SerializeField] private GameObject GameObjectButtonIAP;
    [SerializeField] private GameObject GameObjectButtonSwitchStage;
    [SerializeField] private RectTransform RectTransformRemoveDoge;
    [SerializeField] private Collider2D Collider2DRemoveDoge;
    [SerializeField] private Image ImageRemoveDoge;
    [SerializeField] private Sprite[] SpritesRemoveDoge = new Sprite[2];
    [SerializeField] private Text TextNowDoge1Cost;
    [SerializeField] private Button ButtonBuy;
    public RectTransform RectTransformGetMoneyUIGroup;
    public RectTransform RectTransformCanvasMain;
    [SerializeField] private GameObject GameObjectImageShopTips;
    [SerializeField] private GameObject GameObjectImageOfflineFullTips;

    
    /// <summary>
    /// Clone path used for a buy; Start sets NormalClone and TutorialingSet swaps it.
    /// </summary>
    private ClickBuyDoge ClickCloneDoge1MoveIn;
    private GameObject GameObjectSpeedUpGroup;
    private long nowdoge1cost = 0;
    /// <summary>
    /// Assign through this property rather than the field so the price text stays in step with the
    /// value.
    /// </summary>
    private long NowDoge1Cost
    {
        get
        {
            return nowdoge1cost;
        }
        set
        {
            nowdoge1cost = value;
            TextNowDoge1Cost.text = UsefullMethod.MoneyString4Digit(nowdoge1cost);
        }
    }
    /// <summary>
    /// Empty until Start formats it, so cost lookups and purchase records need Start to have run.
    /// </summary>
    private string StageDoge1ID = string.Empty;
    private readonly Vector3 MOVE_INOUT_DIST = new Vector3(1000, 1000);
    #endregion

    #region Function

    #region MONO

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // ActiveButtonSpeedUp toggles this parent, so everything under it shows or hides together.
        GameObjectSpeedUpGroup = GameObjectButtonSpeedUp.transform.parent.gameObject;
        // For stage 2 this yields Doge2_1.
        StageDoge1ID = string.Format("Doge{0}_1", SingletonMono<GameSystem>.Instance.NowStage.ToString());

        //register event handler
        SingletonMono<ValueSystem>.Instance.AddEventMoneyOnChange(CheckCanBuy);
        // Needs StageDoge1ID, set above, to price the right doge.
        MathNowCost();

        //默認removedoge隱藏
        RectTransformRemoveDoge.anchoredPosition = Vector2.up * -2000;

        EventTriggerListener.Get(GameObjectButtonBuy).onClick += ClickBuyButton;
        EventTriggerListener.Get(GameObjectButtonAlbum).onClick += ClickAlbumButton;
        EventTriggerListener.Get(GameObjectButtonShop).onClick += ClickShopButton;
        EventTriggerListener.Get(GameObjectButtonSpeedUp).onClick += ClickSpeedUpButton;
        EventTriggerListener.Get(GameObjectButtonOption).onClick += ClickOptionButton;
        EventTriggerListener.Get(GameObjectButtonIAP).onClick += ClickButtonIAP;
        EventTriggerListener.Get(GameObjectButtonSwitchStage).onClick += ClickButtonSwitchStage;

        // Normal spawning by default; TutorialingSet may replace it later.
        ClickCloneDoge1MoveIn = NormalClone;

        HideShopTips();
        CheckButtonShop();
    }

    /// <summary>
    /// 檢查shop按鈕是否要顯示
    /// 只有stage 2需要判定
    /// </summary>
    public void CheckButtonShop()
    {
        // Only stage 2 changes the button here: it shows once the doge from GetMaxDogeID has
        // DogeTable level 6 or more, and hides below that. Other stages leave the button as it is.
        if (SingletonMono<GameSystem>.Instance.NowStage == 2)
        {
            string maxdogeid = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
            bool active = TableStation.Load<DogeTable>().Level(maxdogeid) >= 6;
            GameObjectButtonShop.SetActive(active);
        }
    }

    public void ShowSpeedVideoIcon(bool active)
    {
        GameObjectVedioIcon.SetActive(active);
    }

    public void ShowShopTips()
    {
        // A missing tips object makes this a no-op, and the active check skips a redundant
        // SetActive call.
        if (GameObjectImageShopTips == null)
        {
            return;
        }

        if (GameObjectImageShopTips.activeSelf)
        {
            return;
        }
        GameObjectImageShopTips.SetActive(true);
    }

    public void HideShopTips()
    {
        if (GameObjectImageShopTips == null)
        {
            return;
        }

        if (!GameObjectImageShopTips.activeSelf)
        {
            return;
        }
        GameObjectImageShopTips.SetActive(false);
    }

    public void ShowOfflineFullTips()
    {
        if (GameObjectImageOfflineFullTips == null)
        {
            return;
        }

        if (GameObjectImageOfflineFullTips.activeSelf)
        {
            return;
        }
        GameObjectImageOfflineFullTips.SetActive(true);
    }

    public void HideOfflineFullTips()
    {
        if (GameObjectImageOfflineFullTips == null)
        {
            return;
        }

        if (!GameObjectImageOfflineFullTips.activeSelf)
        {
            return;
        }
        GameObjectImageOfflineFullTips.SetActive(false);
    }

    //誘導手
    public Vector3 FingerOnButtonBuyPos
    {
        get
        {
            // World-space point offset from the buy button for the tutorial guide finger; the
            // other finger properties follow the same pattern with their own offsets.
            return GameObjectButtonBuy.transform.position + new Vector3(2, -0.45f);
        }
    }

    public Vector3 FingerOnButtonSpeedPos
    {
        get
        {
            return GameObjectButtonSpeedUp.transform.position + new Vector3(1.5f, -0.25f);
        }
    }

    public Vector3 FingerOnButtonShopPos
    {
        get
        {
            return GameObjectButtonShop.transform.position + new Vector3(1.5f, -0.25f);
        }
    }

    public Vector3 FingerOnButtonSwitchPos
    {
        get
        {
            return GameObjectButtonSwitchStage.transform.position + new Vector3(2.4f, -0.25f);
        }
    }

    /// <summary>
    /// tutorial用的按鈕開關
    /// </summary>
    public void TutorialingSet(bool isTutorialing)
    {
        // Entering the tutorial hides the option, album, speed-up and stage-switch buttons, routes
        // buys to TutorialClone and queues the first two buy steps at the buy button. Leaving
        // shows only option and album again, so speed-up and stage switch stay hidden until
        // ActiveButtonSpeedUp or ActiveButtonSwitchStage is called.
        if (isTutorialing)
        {
            GameObjectButtonOption.SetActive(false);
            GameObjectButtonAlbum.SetActive(false);
            ActiveButtonSpeedUp(false);
            ActiveButtonSwitchStage(false);

            ClickCloneDoge1MoveIn = TutorialClone;
            GameSystem.Tutorial.ShowTutorial(eToturialStep.s1_Buy_1stDog, FingerOnButtonBuyPos, true);
            GameSystem.Tutorial.ShowTutorial(eToturialStep.s2_Buy_2ndDog, FingerOnButtonBuyPos, true);
        }
        else
        {
            GameObjectButtonOption.SetActive(true);
            GameObjectButtonAlbum.SetActive(true);
            ClickCloneDoge1MoveIn = NormalClone;
        }

        // Runs in both branches: the buy button takes clicks only while player data allows buying.
        SetTutorialBuy(!Singleton<PlayerDataSystem>.Instance.CantBuyDoge);
    }

    //誘導用的
    public void ActiveButtonSpeedUp(bool active)
    {
        GameObjectSpeedUpGroup.SetActive(active);
    }

    public void ActiveButtonSwitchStage(bool active)
    {
        GameObjectButtonSwitchStage.SetActive(active);
    }

    public void CheckButtonStatus()
    {
        eToturialStep step = Singleton<PlayerDataSystem>.Instance.CurrStep;
        // Compares steps by enum order: every step up to s11 hides the shop, and every step up to
        // s12 hides IAP. Later steps leave both buttons untouched, so ShowButtonShop and
        // ShowButtonIAP reveal them.
        if (step <= eToturialStep.s11_1stGetMoney)
        {
            //shop
            GameObjectButtonShop.SetActive(false);
        }
        if (step <= eToturialStep.s12_OpenShop)
        {
            //iap
            GameObjectButtonIAP.SetActive(false);
        }
    }

    public void SetTutorialBuy(bool canBuy)
    {
        // Turning off raycastTarget keeps clicks from reaching the button's listener without
        // changing its interactable look.
        GameObjectButtonBuy.GetComponent<Image>().raycastTarget = canBuy;
    }

    public void ShowButtonShop()
    {
        GameObjectButtonShop.SetActive(true);
    }

    public void ShowButtonIAP()
    {
        GameObjectButtonIAP.SetActive(true);
    }

    /// <summary>
    /// 缺乏金錢
    /// </summary>
    private bool IsLackMoney
    {
        get
        {
            // Strict comparison, so money exactly equal to the cost is enough to buy.
            return SingletonMono<ValueSystem>.Instance.Money < NowDoge1Cost;
        }
    }

    private void ClickBuyButton(GameObject gameObjectClick)
    {
        // Each check returns before any money is taken: too little money does nothing, a full
        // field shows PopupNoSpace, and a blocked buy state exits silently.
        if (IsLackMoney)
        {
            return;
        }

        SingletonMono<GameSystem>.Instance.HideAndResetIdleCD();
        if (SingletonMono<PlaceSystem>.Instance.IsFull())
        {
            UIStation.Canvas<PopupNoSpace>().Show();
            return;
        }
        if (Singleton<PlayerDataSystem>.Instance.CantBuyDoge)
        {
            //can't buy doge yet don't move this, to UI
            return;
        }

        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ShopMoneyBuy);
        //consume
        SingletonMono<ValueSystem>.Instance.Money -= NowDoge1Cost;

        //update playerdata doge1
        Singleton<PlayerDataSystem>.Instance.AddDogeBuyStatesTime(StageDoge1ID);
        // The Money setter already fired CheckCanBuy against the old price, so the shop cost,
        // local price and button state are refreshed here after the purchase is recorded.
        UIStation.Canvas<PopupShop>().Doge1CostUpdate();
        MathNowCost();
        CheckCanBuy();

        // Spawns last, through whichever clone path is currently selected.
        ClickCloneDoge1MoveIn();
    }

    private void NormalClone()
    {
        SingletonMono<CloneSystem>.Instance.CloneDoge1MoveIn(ButtonBuy.transform.position);
    }

    private void TutorialClone()
    {
        // Locks the buy button after one tutorial buy; it stays locked until SetTutorialBuy(true)
        // runs, as TutorialingSet does when player data allows buying.
        SetTutorialBuy(false);
        SingletonMono<CloneSystem>.Instance.TutorialDoge1MoveIn(ButtonBuy.transform.position, (int)Singleton<PlayerDataSystem>.Instance.CurrStep);
    }

    /// <summary>
    /// Public refresh of the price and buy button for outside changes that affect the cost.
    /// </summary>
    public void CheckBuyDoge1()
    {
        //update nowdoge1cost
        MathNowCost();
        CheckCanBuy();
    }

    private void ClickAlbumButton(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupAlbum>().Show();
    }

    private void ClickShopButton(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupShop>().Show();
        // Opening the shop completes tutorial step s12 and clears the shop hint.
        GameSystem.Tutorial.FinishStep(eToturialStep.s12_OpenShop);
        HideShopTips();
    }

    private void ClickSpeedUpButton(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        // In the editor the speed-up is granted at once with no ad. On a device it goes through an
        // AdMob rewarded video when TestMode enables AdMob, and otherwise through the
        // listener-based ad. The use is logged to analytics as soon as the ad is requested, before
        // any reward.
        if (Application.isEditor)
        {
            SingletonMono<GameSystem>.Instance.AddSpeedUpEndTime();
        }
        else
        {
            if (SingletonMono<TestMode>.Instance.IsUseAdMob)
            {
                AdsCallBackClass adsCallBack = new AdsCallBackClass();
                adsCallBack.OnAdRewardedCallBack = SingletonMono<GameSystem>.Instance.AddSpeedUpEndTime;
                SingletonMono<AdsSystem>.Instance.ShowAdMobRewardBasedVideo(adsCallBack);
            }
            else
            {
                SingletonMono<AdsSystem>.Instance.ShowAds(SpeedUpAdDisplayListener());
            }
            //prefs data
            AnalyticsSystem.UseSpeedUp();
        }
    }

    private Heyzap.HZIncentivizedAd.AdDisplayListener SpeedUpAdDisplayListener()
    {
        return delegate (string adState, string adTag) {
            Debug.Log("AdDisplayListener " + adState + " " + adTag);

            // Only the finished-audio state grants the speed-up and starts the ad cooldown; every
            // other state is only logged.
            if (adState.Equals(AdsSystem.AUDIO_FINISHED))
            {
                SingletonMono<GameSystem>.Instance.AddSpeedUpEndTime();
                SingletonMono<AdsSystem>.Instance.SetAdsCDTarget();
            }
        };
    }

    private void ClickOptionButton(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupOption>().Show();
    }

    private void ClickButtonIAP(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupIAP>().Show(false);
    }

    private void ClickButtonSwitchStage(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        // Pauses and saves, marks tutorial step s14 and drops pending AdMob rewarded callbacks
        // before the transition starts.
        SingletonMono<GameSystem>.Instance.ClosePauseSave();
        GameSystem.Tutorial.FinishStep(eToturialStep.s14_OpenStage2);
        //clean rewardbase ad
        SingletonMono<AdsSystem>.Instance.CleanAdMobRewardBasedVideoCallBack();
        SingletonMono<SwitchStageObject>.Instance.ShowObject(delegate ()
        {
            // Runs once the transition object calls back. Stage 1 loads build scene 2, and stage 2
            // or any other value loads scene 1, with GoToStage set first.
            switch (SingletonMono<GameSystem>.Instance.NowStage)
            {
                case 1:
                    //關卡數從1開始
                    PlayerPrefsSystem.GoToStage = 2;
                    UnityEngine.SceneManagement.SceneManager.LoadScene(2);
                    break;
                case 2:
                    //關卡數從1開始
                    PlayerPrefsSystem.GoToStage = 1;
                    UnityEngine.SceneManagement.SceneManager.LoadScene(1);
                    break;
                default:
                    //關卡數從1開始
                    PlayerPrefsSystem.GoToStage = 1;
                    UnityEngine.SceneManagement.SceneManager.LoadScene(1);
                    break;
            }
        });
    }

    private void MathNowCost()
    {
        //update local value
        // The float cost is truncated to whole money.
        NowDoge1Cost = (long)Singleton<PlayerDataSystem>.Instance.GetNewCost(StageDoge1ID);
    }

    /// <summary>
    /// 檢查是否可以購買dog1
    /// </summary>
    private void CheckCanBuy()
    {
        // Also runs through the money-change event, so the button follows every Money assignment.
        ButtonBuy.interactable = !IsLackMoney;
    }

    /// <summary>
    /// 點擊column後顯示RemoveDoge
    /// </summary>
    public void ShowRemoveDoge()
    {
        // DOKill stops any running slide so show and hide cannot fight; -800 is the shown Y and
        // -2000 the hidden one, each reached in 0.5 seconds.
        RectTransformRemoveDoge.DOKill();
        RectTransformRemoveDoge.DOAnchorPosY(-800, .5f);
    }

    /// <summary>
    /// 結束拖拽時隱藏RemoveDoge
    /// </summary>
    public void HideRemoveDoge()
    {
        RectTransformRemoveDoge.DOKill();
        RectTransformRemoveDoge.DOAnchorPosY(-2000, .5f);
    }

    /// <summary>
    /// 顯示RemoveDoge的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 RemoveDogePos()
    {
        // World position of the drop zone, not its anchored position.
        return RectTransformRemoveDoge.position;
    }

    #endregion

    #region logic

    public bool IsMouseOnRemoveDoge()
    {
        // Needs a camera tagged MainCamera, and the 2D overlap test ignores the depth that
        // ScreenToWorldPoint leaves.
        Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Besides answering, swaps the zone's sprite: index 1 while the pointer is over it and
        // index 0 otherwise, so calling it during a drag keeps the highlight current.
        if (Collider2DRemoveDoge.OverlapPoint(mousepos))
        {
            ImageRemoveDoge.sprite = SpritesRemoveDoge[1];
            return true;
        }
        else
        {
            ImageRemoveDoge.sprite = SpritesRemoveDoge[0];
            return false;
        }
    }

    /// <summary>
    /// check have popup or tips show
    /// </summary>
    public bool HavePopupOrTipsShow()
    {
        // A loading ad counts as an open screen.
        if (SingletonMono<UIStation>.Instance.IsOpen())
        {
            return true;
        }
        else if (SingletonMono<AdsSystem>.Instance.IsLoading)
        {
            return true;
        }
        return false;
    }

    public void DoPopupOrTipsEscapeDo()
    {
        // Escape is ignored while an ad loads, so it cannot close screens or open the quit popup
        // then.
        if (SingletonMono<AdsSystem>.Instance.IsLoading)
        {
            return;
        }

        SingletonMono<UIStation>.Instance.DoPopupOrTipsEscapeDo();
    }

    #endregion

    #endregion

}

/*
 * Runs the profit-multiplier purchase popup for the current stage. Start caches
 * GameSystem.NowStage and wires the close button and the three buy buttons. Show fades in the
 * block image, picks the canvas sorting layer and refreshes the three price rows. It also chooses
 * one of three illustrations and the current-multiplier text from the receipts IAPSystem holds,
 * then starts a coroutine that reveals one MaxAway group after the back animation stops. Stage 1
 * uses the product IDs double1 to double3, and stage 2 uses the same IDs with a b suffix. A buy
 * click asks IAPSystem to buy and passes an AfterBuy callback, which sets the matching
 * PlayerPrefsSystem flag, refreshes the popup and recomputes money per second.
 */
using System.Collections;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class PopupIAP : GUIBase
{
    #region 介面物件
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentPopupBack;
    /// <summary>
    /// Show switches this canvas's sorting layer between Popup and Tips depending on
    /// isUseOfflineOpen.
    /// </summary>
    [SerializeField]
    private Canvas CanvasIAP;       // PopupIAP 介面的渲染层级

    /// <summary>
    /// In each case ShowNowDoubleCanBuy handles, one of these three pictures sits at the origin and
    /// the other two are parked 10000 units to the right.
    /// </summary>
    [SerializeField]
    private RectTransform RectTransformImage2XPicture;     // 可购买 2X 时的插图
    [SerializeField]
    private RectTransform RectTransformImage4XPicture;     // 可购买 4X 时的插图
    [SerializeField]
    private RectTransform RectTransformImage8XPicture;     // 可购买 8X 或已全部购买时的插图

    /// <summary>
    /// Only the group for the next tier to buy is brought on-screen by PlayMaxAway. Show and the
    /// AfterBuy callbacks park the groups off-screen again.
    /// </summary>
    [SerializeField]
    private RectTransform RectTransformMaxAwayGroup2X;     // 「MaxAway」动画轨 2X
    [SerializeField]
    private RectTransform RectTransformMaxAwayGroup4X;     // 「MaxAway」动画轨 4X
    [SerializeField]
    private RectTransform RectTransformMaxAwayGroup8X;     // 「MaxAway」动画轨 8X
    /// <summary>
    /// Eases the 0.25 s shrink from 1.5x to 1x scale in ShowMaxAway.
    /// </summary>
    [SerializeField]
    private AnimationCurve AnimationCurveMaxAway;        // 「MaxAway」缩放时所用的曲线

    [SerializeField]
    private Text Text2XPrice;       // 「2X Profit」价格
    [SerializeField]
    private Image Image2XCheck;     // 「2X Profit」购物完成，打勾
    [SerializeField]
    private Image ImageButtonBuy2X;      // 按钮「2X」的图，已购买时变透明且不可点
    [SerializeField]
    private Text Text4XPrice;       // 「4X Profit」价格
    [SerializeField]
    private Image Image4XCheck;     // 「4X Profit」购物完成，打勾
    [SerializeField]
    private Image ImageButtonBuy4X;      // 按钮「4X」的图，已购买时变透明且不可点
    [SerializeField]
    private Text Text8XPrice;       // 「8X Profit」价格
    [SerializeField]
    private Image Image8XCheck;     // 「8X Profit」购物完成，打勾
    [SerializeField]
    private Image ImageButtonBuy8X;     // 按钮「8X」的图，已购买时变透明且不可点
    [SerializeField]
    private Text TextCurrency;      // 目前倍率文字
    [SerializeField]
    private GameObject ButtonBuy2X;     // 「PopupIAP」—— 买「2X Profit」按钮
    [SerializeField]
    private GameObject ButtonBuy4X;     // 「PopupIAP」—— 买「4X Profit」按钮
    [SerializeField]
    private GameObject ButtonBuy8X;     // 「PopupIAP」—— 买「8X Profit」按钮
    [SerializeField]
    private GameObject ButtonX;         // 「PopupIAP」—— 关闭按钮
    #endregion

    /// <summary>
    /// 是否开启「IAP 细节」页面
    /// </summary>
    public bool IsOpen { get; private set; }

    /// <summary>
    /// 目前为第几关
    /// </summary>
    private int NowStage;

    #region 初始化
    private void Start()
    {
        EventTriggerListener.Get(ButtonX).onClick += ClickX;        // 关闭页面

        EventTriggerListener.Get(ButtonBuy2X).onClick += ClickBuy2X;        // 执行购买「2X」
        EventTriggerListener.Get(ButtonBuy4X).onClick += ClickBuy4X;        // 执行购买「4X」
        EventTriggerListener.Get(ButtonBuy8X).onClick += ClickBuy8X;        // 执行购买「8X」

        // NowStage is read only here. If Show runs before Start, or the stage is neither 1 nor 2,
        // every stage branch below does nothing. The Show*Price methods then pass string.Empty to
        // ProductHasReceipt.
        NowStage = SingletonMono<GameSystem>.Instance.NowStage;
    }
    #endregion

    #region 开启与关闭面版
    /// <summary>
    /// 开启「IAP 细节」页面
    /// </summary>
    public void Show(bool isUseOfflineOpen = false)
    {
        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;      // 显示面版

        #region 开啟特效
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);     // 半透明遮罩渐变效果

        // 阴影特效
        UnityArmatureComponentPopupBack.animation.Play("show", 1);
        // Double speed on the same frame as Play. PlayMaxAway polls isPlaying on this same
        // animation, so the reveal waits for the shortened clip.
        UnityArmatureComponentPopupBack.animation.timeScale = 2.0f;

        // 先把「MaxAway」移出画面，等开启动画播完再显示
        RectTransformMaxAwayGroup2X.anchoredPosition = Vector2.right * 10000.0f;
        RectTransformMaxAwayGroup4X.anchoredPosition = Vector2.right * 10000.0f;
        RectTransformMaxAwayGroup8X.anchoredPosition = Vector2.right * 10000.0f;
        #endregion

        // 若从离线收益页面打开此页面，则将 PopupIAP Sorting Layer 更换到 Tips 上，保证页面不被遮住
        if (isUseOfflineOpen)
            CanvasIAP.sortingLayerName = "Tips";
        else
            CanvasIAP.sortingLayerName = "Popup";       // 平常都是 Popup

        // The rows are recomputed from receipts on every open rather than cached from earlier
        // opens.
        Show2XPrice();      // 显示「2X」价格
        Show4XPrice();      // 显示「4X」价格
        Show8XPrice();      // 显示「8X」价格

        ShowNowDoubleCanBuy();      // 从 1/2/3 倍图片中，看目前能显示哪张图，等于视觉温馨提示玩家可购买的倍率
        // A new coroutine starts on every open. The highlight appears only after the show clip
        // stops plus 0.4 s.
        StartCoroutine(PlayMaxAway());

        IsOpen = true;
    }

    /// <summary>
    /// 从 1/2/3 倍图片中，看目前能显示哪张图，等于视觉温馨提示玩家可购买的倍率
    /// </summary>
    private void ShowNowDoubleCanBuy()
    {
        // The receipts are read as a ladder: the first missing tier in the order 2X, 4X, 8X picks
        // the picture. For example, in stage 1 with only double1 owned, the 4X picture is shown
        // and the text names IAP_2X as the current multiplier. If double1 and double3 are owned
        // but double2 is not, the result is the same, because the first missing tier decides.
        if (NowStage == 1)
        {
            //在「未购买」的前提下，显示「可以进行购买 倍率 2」
            if (!SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.zero;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage8XPicture.anchoredPosition = Vector2.right * 10000.0f;

                // With the first tier not owned, the current-multiplier text is blank.
                TextCurrency.text = string.Empty;
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.zero;
                RectTransformImage8XPicture.anchoredPosition = Vector2.right * 10000.0f;

                // LocalizationText("IAP_Current") is used as the format string, with the localized
                // label of the highest owned tier as its single argument.
                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_2X"));
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage8XPicture.anchoredPosition = Vector2.zero;

                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_4X"));
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                // Same picture as the case where only 8X is missing. Only the text changes, to
                // IAP_8X.
                RectTransformImage8XPicture.anchoredPosition = Vector2.zero;

                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_8X"));
            }
        }

        else if (NowStage == 2)
        {
            // Same ladder as stage 1, using the b-suffixed product IDs.
            if (!SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.zero;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage8XPicture.anchoredPosition = Vector2.right * 10000.0f;

                TextCurrency.text = string.Empty;
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.zero;
                RectTransformImage8XPicture.anchoredPosition = Vector2.right * 10000.0f;

                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_2X"));
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3b"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage8XPicture.anchoredPosition = Vector2.zero;

                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_4X"));
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3b"))
            {
                RectTransformImage2XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage4XPicture.anchoredPosition = Vector2.right * 10000.0f;
                RectTransformImage8XPicture.anchoredPosition = Vector2.zero;

                TextCurrency.text = string.Format(TableStation.Load<LocalizationTable>().LocalizationText("IAP_Current"), TableStation.Load<LocalizationTable>().LocalizationText("IAP_8X"));
            }
        }
    }

    /// <summary>
    /// 播放 MaxAway 动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayMaxAway()
    {
        // 等开启动画播完
        while (UnityArmatureComponentPopupBack.animation.isPlaying)
            yield return null;

        // After the frame-by-frame wait for isPlaying to turn false, there is a further 0.4 s
        // pause before the highlight appears.
        yield return new WaitForSeconds(0.4f);

        // Only the next tier to buy is highlighted. When all three are owned no branch matches,
        // and every group stays off-screen where Show or the callbacks left it.
        if (NowStage == 1)
        {
            if (!SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup2X);
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup4X);
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup8X);
            }
        }

        else if (NowStage == 2)
        {
            if (!SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup2X);
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup4X);
            }

            else if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b") && SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b") && !SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3b"))
            {
                ShowMaxAway(RectTransformMaxAwayGroup8X);
            }
        }
    }

    /// <summary>
    /// 显示「MaxAway」效果
    /// </summary>
    private void ShowMaxAway(RectTransform rectTransformTarget)
    {
        // Snaps the group on-screen at 1.5x, then tweens its scale to 1 over 0.25 s along
        // AnimationCurveMaxAway.
        rectTransformTarget.anchoredPosition = Vector2.zero;
        rectTransformTarget.localScale = Vector3.one * 1.5f;

        rectTransformTarget.DOScale(Vector2.one, 0.25f).SetEase(AnimationCurveMaxAway);
    }
    #endregion

    #region 点击按钮进行购物
    /// <summary>
    /// 买加成到 2X（与 AfterBuy2X(); 合作，前者字符串确定买的产品，后者代表消费购买完毕执行的方法）
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickBuy2X(GameObject gameObjectClick)
    {
        // Returns silently, before any sound, when the stage's 2X receipt already exists. The
        // tiers are not gated on one another, so 4X and 8X can be clicked even when 2X is not
        // owned.
        if (NowStage == 1)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1"))
                return;
        }
        else if (NowStage == 2)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double1b"))
                return;
        }

        // The confirm sound plays only once the purchase is actually requested.
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // 向 IAPSystem 发起购买，购买完成后执行回调
        if (NowStage == 1)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double1", AfterBuy2X);        // 買 2X
        else if (NowStage == 2)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double1b", AfterBuy2X);        // 買 2X
    }

    /// <summary>
    /// 2X 购物完成后执行
    /// </summary>
    private void AfterBuy2X()
    {
        // IAPSystem calls this after the purchase completes. The stage flag is written before
        // RefreshMoneyPerSec is called at the end.
        if(NowStage == 1)
            PlayerPrefsSystem.Is2TimesProfit = true;        // 加成购买完成
        else if(NowStage == 2)
            PlayerPrefsSystem.Is2TimesProfit_S2 = true;        // 加成购买完成

        Show2XPrice();    // 更新价格与打勾显示方式

        // 隐藏已购买倍率的「MaxAway」
        RectTransformMaxAwayGroup2X.anchoredPosition = Vector2.right * 10000.0f;
        // The illustration and text are recomputed from receipts, so they move to the next missing
        // tier.
        ShowNowDoubleCanBuy();      // 刷新目前显示插图
        // Each call starts another coroutine. Earlier ones started by Show or by other callbacks
        // are not stopped.
        StartCoroutine(PlayMaxAway());

        // 刷新每秒收益
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    /// <summary>
    /// 更新按钮价格与打勾显示方式
    /// </summary>
    private void Show2XPrice()
    {
        // The receipt ID depends on the stage. For a stage other than 1 or 2 the ID stays empty
        // and is still passed to ProductHasReceipt.
        string str = string.Empty;
        if(NowStage == 1)
            str = "double1";
        else if(NowStage == 2)
            str = "double1b";


        // 是否已经购买「2X Profit」
        bool isDoubleProfit = SingletonMono<IAPSystem>.Instance.ProductHasReceipt(str);

        // 价格只要处于【未】购买状态就会显示，若【已】显示为空字符串
        Text2XPrice.text = isDoubleProfit ? string.Empty : SingletonMono<IAPSystem>.Instance.ProductPrice("double1");

        // 勾图示只有【已】购买状态会显示
        Image2XCheck.color = isDoubleProfit ? Color.white : Color.clear;

        // 【未】购买可按，【已】购买不可按
        ImageButtonBuy2X.raycastTarget = isDoubleProfit ? false : true;
        // When the tier is owned, the cleared raycastTarget and clear colour make the button
        // neither clickable nor visible while the check image shows instead.
        ImageButtonBuy2X.color = isDoubleProfit ? Color.clear : Color.white;      // 已购买时隐藏按钮图
    }

    /// <summary>
    /// 买加成到 4X（与 AfterBuy4X(); 合作，前者字符串确定买的产品，后者代表消费购买完毕执行的方法）
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickBuy4X(GameObject gameObjectClick)
    {
        if (NowStage == 1)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2"))
                return;
        }
        else if (NowStage == 2)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double2b"))
                return;
        }

        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // 向 IAPSystem 发起购买，购买完成后执行回调
        if (NowStage == 1)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double2", AfterBuy4X);      // 買 4X
        else if(NowStage == 2)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double2b", AfterBuy4X);      // 買 4X
    }

    /// <summary>
    /// 4X 购物完成后执行
    /// </summary>
    private void AfterBuy4X()
    {
        // Same flow as AfterBuy2X, using the 4X flag, row and MaxAway group.
        if(NowStage == 1)
            PlayerPrefsSystem.Is4TimesProfit = true;        // 加成购买完成
        else if(NowStage == 2)
            PlayerPrefsSystem.Is4TimesProfit_S2 = true;        // 加成购买完成

        Show4XPrice();    // 更新价格与打勾显示方式

        // 隐藏已购买倍率的「MaxAway」
        RectTransformMaxAwayGroup4X.anchoredPosition = Vector2.right * 10000.0f;
        ShowNowDoubleCanBuy();      // 刷新目前显示插图
        StartCoroutine(PlayMaxAway());

        // 刷新每秒收益
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    /// <summary>
    /// 更新按钮价格与打勾显示方式
    /// </summary>
    private void Show4XPrice()
    {
        // Same pattern as the 2X row, using the double2 family of IDs for the receipt check.
        string targetStr = string.Empty;
        if (NowStage == 1)
            targetStr = "double2";
        else if(NowStage == 2)
            targetStr = "double2b";
        // 是否已经购买「4X Profit」
        bool isDoubleProfit = SingletonMono<IAPSystem>.Instance.ProductHasReceipt(targetStr);

        // 价格只要处于【未】购买状态就会显示，若【已】显示为空字符串
        Text4XPrice.text = isDoubleProfit ? string.Empty : SingletonMono<IAPSystem>.Instance.ProductPrice("double2");

        // 勾图示只有【已】购买状态会显示
        Image4XCheck.color = isDoubleProfit ? Color.white : Color.clear;

        // 【未】购买可按，【已】购买不可按
        ImageButtonBuy4X.raycastTarget = isDoubleProfit ? false : true;
        ImageButtonBuy4X.color = isDoubleProfit ? Color.clear : Color.white;      // 已购买时隐藏按钮图
    }

    /// <summary>
    /// 买加成到 8X（与 AfterBuy8X(); 合作，前者字符串确定买的产品，后者代表消费购买完毕执行的方法）
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickBuy8X(GameObject gameObjectClick)
    {
        if (NowStage == 1)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3"))
                return;
        }
        else if(NowStage == 2)
        {
            if (SingletonMono<IAPSystem>.Instance.ProductHasReceipt("double3b"))
                return;
        }

        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // 向 IAPSystem 发起购买，购买完成后执行回调
        if (NowStage == 1)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double3", AfterBuy8X);      // 買 8X
        else if (NowStage == 2)
            SingletonMono<IAPSystem>.Instance.BuyProductID("double3b", AfterBuy8X);      // 買 8X
    }

    /// <summary>
    /// 8X 购物完成后执行
    /// </summary>
    private void AfterBuy8X()
    {
        // Unlike the 2X and 4X callbacks, this one starts no PlayMaxAway coroutine. The 8X group
        // is parked and no group is revealed again until the next Show.
        if (NowStage == 1)
            PlayerPrefsSystem.Is8TimesProfit = true;        // 加成购买完成
        else if(NowStage == 2)
            PlayerPrefsSystem.Is8TimesProfit_S2 = true;        // 加成购买完成
        
        Show8XPrice();    // 更新价格与打勾显示方式

        // 隐藏已购买倍率的「MaxAway」
        RectTransformMaxAwayGroup8X.anchoredPosition = Vector2.right * 10000.0f;
        ShowNowDoubleCanBuy();      // 刷新目前显示插图

        // 刷新每秒收益
        SingletonMono<GameSystem>.Instance.RefreshMoneyPerSec();
    }

    /// <summary>
    /// 更新按钮价格与打勾显示方式
    /// </summary>
    private void Show8XPrice()
    {
        // Same pattern as the 2X row, using the double3 family of IDs for the receipt check.
        string targetStr = string.Empty;
        if (NowStage == 1)
            targetStr = "double3";
        else if (NowStage == 2)
            targetStr = "double3b";

        // 是否已经购买「8X Profit」
        bool isDoubleProfit = SingletonMono<IAPSystem>.Instance.ProductHasReceipt(targetStr);

        // 价格只要处于【未】购买状态就会显示，若【已】显示为空字符串
        Text8XPrice.text = isDoubleProfit ? string.Empty : SingletonMono<IAPSystem>.Instance.ProductPrice("double3");

        // 勾图示只有【已】购买状态会显示
        Image8XCheck.color = isDoubleProfit ? Color.white : Color.clear;

        // 【未】购买可按，【已】购买不可按
        ImageButtonBuy8X.raycastTarget = isDoubleProfit ? false : true;
        ImageButtonBuy8X.color = isDoubleProfit ? Color.clear : Color.white;      // 已购买时隐藏按钮图
    }
    #endregion

    #region 关闭页面
    /// <summary>
    /// 按「手机返回键」会执行的方法
    /// </summary>
    public void EscapeDo()
    {
        // Goes through ClickX, so the back key plays the same ButtonNo sound as the close button.
        ClickX(null);
    }

    /// <summary>
    ///  点击「x」关闭 PopupIAP 介面
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickX(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);
        Hide();
    }

    /// <summary>
    /// 关闭 PopupIAP 介面
    /// </summary>
    private void Hide()
    {
        // 离线收益页面仍开启时，不执行 base.Hide()
        if (!UIStation.Canvas<TipsOffline>().IsOpen)
            base.Hide();
        // The panel always moves off-screen and IsOpen is always cleared, even when base.Hide is
        // skipped because TipsOffline is still open.
        RectTransformThis.anchoredPosition = Vector2.right * 10000.0f;
        IsOpen = false;
    }
    #endregion
}

/*
 * Shows a shop popup whose list is built once in Start from the current stage's doges. Doges whose
 * ShopUnlock value is "Nope" are skipped. Show resets the scroll to the top and calls Show on
 * every element, and Hide calls RemoveListener on each and finishes the open-shop tutorial step. A
 * money-change event keeps the money text current.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System.Collections.Generic;
using DragonBones;

public class PopupShop : GUIBase
{
    [SerializeField] RectTransform RectTransformThis;
    [SerializeField] Image ImageBlock;

    [SerializeField] UnityArmatureComponent UnityArmatureComponentPopupBack;

    [SerializeField] Text TextMoney;

    [SerializeField] ScrollRect ScrollRectShop;
    [SerializeField] GameObject PrefabShopElement;

    [SerializeField] GameObject GameObjectButtonX;

    bool IsRunCD;
    bool IsCanShowAds;

    public bool IsOpen { get; private set; }

    List<ShopElement> ShopElements = new List<ShopElement>();

    void Start()
    {
        SetupPage();

        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;

        // The handler formats the current money with MoneyString4Digit whenever the value changes.
        SingletonMono<ValueSystem>.Instance.AddEventMoneyOnChange(() =>
        {
            TextMoney.text = UsefullMethod.MoneyString4Digit(SingletonMono<ValueSystem>.Instance.Money);
        });
    }

    void SetupPage()
    {
        var IDs = TableStation.Load<DogeTable>().ListStageDogeID(SingletonMono<GameSystem>.Instance.NowStage);
        // The stage used is the one current when Start runs; the list is not rebuilt later.
        for (int cnt = 0; cnt < IDs.Count; cnt++)
        {
            // Don't display DogeTable.shop_unlock is "nope" doge in ShopSystem
            if (TableStation.Load<DogeTable>().ShopUnlock(IDs[cnt]) == "Nope")
            {
                continue;
            }

            ShopElements.Add(Instantiate(PrefabShopElement, ScrollRectShop.content).GetComponent<ShopElement>());
            ShopElements[ShopElements.Count - 1].SetData(IDs[cnt]);
        }

        // The template prefab is destroyed after cloning, so SetupPage cannot build elements
        // again.
        Destroy(PrefabShopElement);
    }

    public override void Show()
    {
        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;

        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        UnityArmatureComponentPopupBack.animation.Play("show", 1);
        UnityArmatureComponentPopupBack.animation.timeScale = 2f;

        // 1 is the top of a vertical ScrollRect, so each opening starts at the first item.
        ScrollRectShop.verticalNormalizedPosition = 1f;

        for (int cnt=0; cnt<ShopElements.Count; cnt++)
        {
            ShopElements[cnt].Show();
        }

        CheckAds();

        IsOpen = true;
    }

    private void CheckAds()
    {
        if (!Application.isEditor && Singleton<PlayerDataSystem>.Instance.IsFinishTutorialAll)
        {
        }
    }

    public void EscapeDo()
    {
        ClickClose(null);
    }

    void ClickClose(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);

        Hide();
    }

    void Hide()
    {
        base.Hide();

        RectTransformThis.anchoredPosition = Vector2.right * 10000f;
        IsOpen = false;

        GameSystem.Tutorial.FinishStep(eToturialStep.s12_OpenShop);

        for (int cnt = 0; cnt < ShopElements.Count; cnt++)
        {
            ShopElements[cnt].RemoveListener();
        }
    }

    /// <summary>
    /// Index 0 is the first doge that was not skipped. With no elements, this throws an
    /// out-of-range exception.
    /// </summary>
    public void Doge1CostUpdate()
    {
        ShopElements[0].CostUpdate();
    }
}

/*
 * Runs a rate-the-app popup that opens only while the player has not yet rated, animating a
 * backdrop fade, a DragonBones panel and five stars. Show starts two coroutines: one keeps the
 * doge anchor's scale matched to the rate panel while the armature animation plays, and one pops
 * the stars in one after another. Either button sends an analytics event chosen by the player's
 * highest doge level, then hides the popup and finishes the rate-popup tutorial step. Choosing Yes
 * opens the store page and sets IsRate, so later Show calls return at once.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using DragonBones;

public class PopupRate : GUIBase
{
    [SerializeField] RectTransform RectTransformThis;
    [SerializeField] Image ImageBlock;

    [SerializeField] UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField] RectTransform RectTransformRateBack;
    [SerializeField] RectTransform RectTransformDogeAnchor;

    [SerializeField] GameObject GameObjectButtonYes;
    [SerializeField] GameObject GameObjectButtonX;

    [SerializeField] RectTransform[] RectTransformsStar = new RectTransform[5];

    public bool IsOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;
        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickX;
    }

    public override void Show()
    {
        if (PlayerPrefsSystem.IsRate) { return; }

        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;

        ImageBlock.color = Color.clear;
        // The block image starts fully transparent and fades to the shared UI alpha over 0.25
        // seconds.
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        UnityArmatureComponentPopupBack.animation.Play("show", 1);
        UnityArmatureComponentPopupBack.animation.timeScale = 2f;

        // Stars start at zero scale so that PlayStar can grow them in from nothing.
        RectTransformsStar[0].localScale = Vector3.zero;
        RectTransformsStar[1].localScale = Vector3.zero;
        RectTransformsStar[2].localScale = Vector3.zero;
        RectTransformsStar[3].localScale = Vector3.zero;
        RectTransformsStar[4].localScale = Vector3.zero;

        StartCoroutine(DogeUIRunScale());
        StartCoroutine(PlayStar());

        IsOpen = true;
    }

    IEnumerator DogeUIRunScale()
    {
        // Each frame the anchor copies the panel's scale so the doge grows with it; once the
        // animation stops, the scale is set to exactly one.
        while (UnityArmatureComponentPopupBack.animation.isPlaying)
        {
            RectTransformDogeAnchor.localScale = RectTransformRateBack.localScale;
            yield return null;
        }
        RectTransformDogeAnchor.localScale = Vector3.one;
    }

    /// <summary>
    /// After a 0.3 second delay, each star tweens up in 0.1 seconds, 0.15 seconds after the
    /// previous one. The sizes 0.6, 0.8, 1, 0.8, 0.6 make the middle star largest.
    /// </summary>
    IEnumerator PlayStar()
    {
        WaitForSeconds wfs = new WaitForSeconds(.150f);

        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.Rate);

        yield return new WaitForSeconds(0.3f);

        RectTransformsStar[0].DOScale(Vector3.one * 0.6f, 0.1f);
        yield return wfs;

        RectTransformsStar[1].DOScale(Vector3.one * 0.8f, 0.1f);
        yield return wfs;

        RectTransformsStar[2].DOScale(Vector3.one * 1f, 0.1f);
        yield return wfs;

        RectTransformsStar[3].DOScale(Vector3.one * 0.8f, 0.1f);
        yield return wfs;

        RectTransformsStar[4].DOScale(Vector3.one * 0.6f, 0.1f);
        yield return wfs;
    }

    void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // The market: scheme with the app's own identifier opens this app's store page.
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefsSystem.IsRate = true;

        SendAnalytics(true);

        // Hiding is delayed by 0.1 seconds rather than done at once.
        StartCoroutine(WaitToHide());
    }

    IEnumerator WaitToHide()
    {
        yield return new WaitForSeconds(0.1f);
        Hide();
    }

    public void EscapeDo()
    {
        ClickX(null);
    }

    void ClickX(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);

        SendAnalytics(false);

        Hide();
    }

    void Hide()
    {
        base.Hide();

        // The popup is hidden by moving it 10000 units to the right, not by deactivating it.
        RectTransformThis.anchoredPosition = Vector2.right * 10000f;
        IsOpen = false;

        GameSystem.Tutorial.FinishStep(eToturialStep.s13_RatePopup);
    }

    void SendAnalytics(bool isRate)
    {
        var maxID = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
        var maxLevel = TableStation.Load<DogeTable>().Level(maxID);

        // Levels below 9 report to Rate1, exactly 9 to Rate2 and exactly 12 to Rate3; levels 10,
        // 11 and above 12 send no event.
        if (maxLevel < 9)
        {
            AnalyticsSystem.Rate1(isRate);
        }
        else if (maxLevel == 9)
        {
            AnalyticsSystem.Rate2(isRate);
        }
        else if (maxLevel == 12)
        {
            AnalyticsSystem.Rate3(isRate);
        }
    }
}

/*
 * Shows the level-up panel and picks one of three reveal sequences by level. Levels 2 to 10 pop
 * two icons in one after the other, levels 11 and 12 pop them together, and every other level
 * shows a money reward instead. ShowWhenNewDogeOpen lets callers queue the panel behind an open
 * TipsNewDoge. The Yes button or EscapeDo closes it.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TipsLevelUp : GUIBase
{
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private RectTransform RectTransformBlock;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private RectTransform RectTransformImageAddFootPrint;
    [SerializeField]
    private RectTransform RectTransformImageAddPlace;
    [SerializeField]
    private RectTransform RectTransformTextMoney;
    [SerializeField]
    private Text TextMoney;
    [SerializeField]
    private Animator AnimatorImageLevelUp;
    [SerializeField]
    private GameObject GameObjectButtonYes;
    [SerializeField]
    private RectTransform RectTransformButtonYes;

    //System
    public bool IsOpen { get; private set; }
    /// <summary>
    /// True only while ShowWhenNewDogeOpen waits for TipsNewDoge to close; it is cleared right
    /// after Show sets IsOpen.
    /// </summary>
    public bool IsWaitOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;
    }

    public IEnumerator ShowWhenNewDogeOpen(int level, long addMoney = 0)
    {
        IsWaitOpen = true;
        while(UIStation.Canvas<TipsNewDoge>().IsOpen)
        {
            yield return null;
        }
        Show(level, addMoney);
        IsWaitOpen = false;
    }
    public void Show(int level, long addMoney = 0)
    {
        base.Show();
        RectTransformThis.anchoredPosition = Vector2.zero;
        RectTransformBlock.anchoredPosition = Vector2.zero;
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);
        RectTransformImageAddFootPrint.localScale = Vector3.zero;
        RectTransformImageAddPlace.localScale = Vector3.zero;
        // The Yes button stays off screen until the chosen sequence places it at y -430, so the
        // panel cannot be closed during the reveal.
        RectTransformButtonYes.anchoredPosition = Vector2.right * 10000;
        AnimatorImageLevelUp.Play("Wait");

        // Level 1, and any level of 13 or above, falls through to Level_13.
        if (level >= 2 && level <= 10)
        {
            Level_2_10();
        }
        else if (level >= 11 && level <= 12)
        {
            Level_11_12();
        }
        else
        {
            Level_13(addMoney);
        }

        IsOpen = true;
    }
    private void Level_2_10()
    {
        RectTransformImageAddFootPrint.anchoredPosition = Vector2.right * 250;
        RectTransformImageAddPlace.anchoredPosition = Vector2.right * -250;
        RectTransformTextMoney.anchoredPosition = Vector2.right * 10000;

        StartCoroutine(RunLevel_2_10());
    }
    /// <summary>
    /// The place icon scales in at 0.3 s, the footprint icon at 0.65 s, and the Yes button appears
    /// at 1.0 s.
    /// </summary>
    private IEnumerator RunLevel_2_10()
    {
        AnimatorImageLevelUp.Play("Show");
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUp);
        yield return new WaitForSeconds(0.3f);
        RectTransformImageAddPlace.DOScale(Vector3.one, 0.35f);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUpTipsIcon);
        yield return new WaitForSeconds(0.35f);
        RectTransformImageAddFootPrint.DOScale(Vector3.one, 0.35f);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUpTipsIcon);
        yield return new WaitForSeconds(0.35f);
        RectTransformButtonYes.anchoredPosition = Vector2.up * -430;
    }
    private void Level_11_12()
    {
        // Both icons sit at the centre here instead of at x ±250.
        RectTransformImageAddFootPrint.anchoredPosition = Vector2.zero;
        RectTransformImageAddPlace.anchoredPosition = Vector2.zero;
        RectTransformTextMoney.anchoredPosition = Vector2.right * 10000;

        StartCoroutine(RunLevel_11_12());
    }
    /// <summary>
    /// Both icons scale in together at 0.3 s, and the button appears at 0.65 s.
    /// </summary>
    private IEnumerator RunLevel_11_12()
    {
        AnimatorImageLevelUp.Play("Show");
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUp);
        yield return new WaitForSeconds(0.3f);
        RectTransformImageAddFootPrint.DOScale(Vector3.one, 0.35f);
        RectTransformImageAddPlace.DOScale(Vector3.one, 0.35f);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUpTipsIcon);
        yield return new WaitForSeconds(0.35f);
        RectTransformButtonYes.anchoredPosition = Vector2.up * -430;
    }
    /// <summary>
    /// The money is added to ValueSystem as soon as the panel shows, not when Yes is pressed; with
    /// the default addMoney of 0 the balance stays unchanged.
    /// </summary>
    private void Level_13(long addMoney)
    {
        RectTransformImageAddFootPrint.anchoredPosition = Vector2.right * 10000;
        RectTransformImageAddPlace.anchoredPosition = Vector2.right * 10000;
        RectTransformTextMoney.anchoredPosition = Vector2.right * 50;
        RectTransformButtonYes.anchoredPosition = Vector2.up * -430;

        AnimatorImageLevelUp.Play("Show");
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUp);
        SingletonMono<ValueSystem>.Instance.Money += addMoney;
        TextMoney.text = UsefullMethod.MoneyString4Digit(addMoney);
    }

    public void EscapeDo()
    {
        ClickYes(null);
    }
    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        // When the highest creature's level is at least 7 and the player's level is at least 8,
        // only an editor log is written; the panel hides in every case.
        if(TableStation.Load<DogeTable>().Level(Singleton<PlayerDataSystem>.Instance.GetMaxDogeID()) >= 7)
        {
            if (Singleton<PlayerDataSystem>.Instance.GetLevel() >= 8)
            {
                if (Application.isEditor)
                {
                    Debug.Log("Show Level Up Ads");
                }
            }
        }
        
        Hide();
    }
    public void Hide()
    {
        base.Hide();
        RectTransformThis.anchoredPosition = Vector2.right * 10000;
        RectTransformBlock.anchoredPosition = Vector2.right * 10000;
        IsOpen = false;
    }
}

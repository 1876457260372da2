/*
 * Shows the new-stage panel. Show puts it on screen with the icon collapsed and the Yes button
 * hidden; RunNewStage then plays the banner, scales the icon in at 0.3 s and brings the button on
 * screen at 0.65 s. Yes or EscapeDo plays a sound and moves the panel off screen.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TipsNewStage : GUIBase
{
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private RectTransform RectTransformBlock;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private RectTransform RectTransformImageStageIcon;
    [SerializeField]
    private Animator AnimatorImageNewStage;
    [SerializeField]
    private GameObject GameObjectButtonYes;
    [SerializeField]
    private RectTransform RectTransformButtonYes;

    //System
    public bool IsOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;
    }

    public override void Show()
    {
        base.Show();
        RectTransformThis.anchoredPosition = Vector2.zero;
        RectTransformBlock.anchoredPosition = Vector2.zero;
        RectTransformImageStageIcon.localScale = Vector3.zero;
        AnimatorImageNewStage.Play("Wait");
        RectTransformButtonYes.anchoredPosition = Vector2.right * 10000;

        StartCoroutine(RunNewStage());

        IsOpen = true;
    }

    private IEnumerator RunNewStage()
    {
        AnimatorImageNewStage.Play("Show");
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUp);
        yield return new WaitForSeconds(0.3f);
        RectTransformImageStageIcon.DOScale(Vector3.one, 0.35f);
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.LevelUpTipsIcon);
        yield return new WaitForSeconds(0.35f);
        // This panel places its button at y -530, lower than the -430 used by the other tip
        // panels.
        RectTransformButtonYes.anchoredPosition = Vector2.up * -530;
    }

    public void EscapeDo()
    {
        ClickYes(null);
    }
    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        Hide();
    }
    private void Hide()
    {
        base.Hide();
        RectTransformThis.anchoredPosition = Vector2.right * 10000;
        RectTransformBlock.anchoredPosition = Vector2.right * 10000;
        IsOpen = false;
    }
}

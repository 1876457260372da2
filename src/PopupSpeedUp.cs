/*
 * Plays a short speed-up banner that hides itself. Show squashes the back panel and parks the bone
 * image and the "2X" label 3000 units to the right. PlaySpeedUp opens the panel, slides both
 * pieces to the center, holds them, then slides them 3000 units further left while the panel
 * closes, and finally calls Hide.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System.Collections;

public class PopupSpeedUp : GUIBase
{
    [SerializeField] RectTransform RectTransformThis;

    [SerializeField] RectTransform RectTransformBack;

    [SerializeField] RectTransform RectTransform2X;
    [SerializeField] RectTransform RectTransformImageBone;

    [SerializeField] AnimationCurve AnimationCurveMoveOut;

    public bool IsOpen { get; private set; }

    void Start()
    {
    }

    public override void Show()
    {
        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;

        RectTransformBack.localScale = new Vector3(1, 0, 1);

        RectTransformImageBone.anchoredPosition = Vector2.right * 3000f + Vector2.up * 90;
        // The label keeps a 250 unit x offset from the bone image through every move: 3250/3000,
        // then 250/0, then -2750/-3000.
        RectTransform2X.anchoredPosition = Vector2.right * 3250f + Vector2.up * -145f;

        StartCoroutine(PlaySpeedUp());

        IsOpen = true;
    }

    IEnumerator PlaySpeedUp()
    {
        RectTransformBack.DOScaleY(1, 0.25f);
        yield return new WaitForSeconds(0.25f);

        RectTransformImageBone.DOAnchorPos(Vector2.right * 0f + Vector2.up * 90, 0.25f);
        RectTransform2X.DOAnchorPos(Vector2.right * 250f + Vector2.up * -145f, 0.25f);
        // This one-second wait includes the 0.25 second slide, so the pieces rest at the center
        // for about 0.75 seconds.
        yield return new WaitForSeconds(1f);

        RectTransformImageBone.DOAnchorPos(Vector2.right * -3000f + Vector2.up * 90, 0.25f).SetEase(AnimationCurveMoveOut);
        RectTransform2X.DOAnchorPos(Vector2.right * -2750f + Vector2.up * -145f, 0.25f).SetEase(AnimationCurveMoveOut);

        RectTransformBack.DOScaleY(0, 0.25f);
        yield return new WaitForSeconds(0.25f);

        Hide();
    }

    void Hide()
    {
        base.Hide();

        RectTransformThis.anchoredPosition = Vector2.right * 10000f;
        IsOpen = false;
    }
}

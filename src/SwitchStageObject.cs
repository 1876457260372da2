/*
 * Runs a full-screen stage-switch cover, used as a singleton, that slides in from below and out
 * upward over one second. ShowObject sets IsChangeStage; Start checks it and, if set, slides the
 * cover away, otherwise it starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class SwitchStageObject : SingletonMono<SwitchStageObject>
{
    [SerializeField] GameObject GameObjectThis;
    [SerializeField] RectTransform RectTransformThis;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (PlayerPrefsSystem.IsChangeStage)
        {
            HideObject();
        }
        else
        {
            GameObjectThis.SetActive(false);
        }
    }

    public void ShowObject(AfterSwitchStageObjectShow afterSwitchStageObjectShow=null)
    {
        RectTransformThis.anchoredPosition = Vector2.up * -7000f;
        GameObjectThis.SetActive(true);
        // Setting the flag here is what makes a later Start play the slide-out.
        PlayerPrefsSystem.IsChangeStage = true;

        RectTransformThis.DOAnchorPos(Vector2.zero, 1f)
            .OnComplete(() =>
            {
                // The callback runs only after the cover fully covers the screen.
                if (afterSwitchStageObjectShow != null) { afterSwitchStageObjectShow(); }
            });
    }

    void HideObject()
    {
        RectTransformThis.anchoredPosition = Vector2.zero;
        PlayerPrefsSystem.IsChangeStage = false;

        RectTransformThis.DOAnchorPos(Vector2.up * 7000f, 1f)
            .OnComplete(() =>
            {
                GameObjectThis.SetActive(false);
            });
    }
}

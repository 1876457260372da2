using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Offline earnings tip: shows what the runners earned while away; Yes takes it into the money.
/// </summary>
public class TipsOffline : GUIBase
{
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private RectTransform RectTransformBlock;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private Text TextMoney;
    [SerializeField]
    private Text TextTime;
    [SerializeField]
    private GameObject GameObjectButtonYes;
    [SerializeField]
    private GameObject GameObjectButtonIAP;

    //System
    private long Reward;
    public bool IsOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;
        EventTriggerListener.Get(GameObjectButtonIAP).onClick += ClickIAP;
    }

    /// <summary>
    /// May run before Start: GameSystem pays the absence as the stage opens.
    /// </summary>
    public void Show(long reward, int minutes)
    {
        base.Show();
        RectTransformThis.anchoredPosition = Vector2.zero;
        RectTransformBlock.anchoredPosition = Vector2.zero;
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        Reward = reward;
        TextMoney.text = UsefullMethod.MoneyString4Digit(reward);
        // TimeString reads its input as seconds, so minutes come out as hours:minutes.
        TextTime.text = UsefullMethod.TimeString(minutes);

        IsOpen = true;
    }

    /// <summary>
    /// The profit boosts also raise the offline cap; PopupIAP opens above this tip and leaves the
    /// base Hide to it.
    /// </summary>
    private void ClickIAP(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupIAP>().Show(isUseOfflineOpen: true);
    }

    public void EscapeDo()
    {
        ClickYes(null);
    }
    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.AddMoney);
        SingletonMono<ValueSystem>.Instance.Money += Reward;
        Reward = 0;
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

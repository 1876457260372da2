/*
 * Plays the merge reveal for a new creature. Show sets the successor's localized name and font,
 * then starts PlayFuse, in which two copies of the current creature's sprite split apart, shake
 * and rejoin before the bone animation is revealed and the successor is spawned under the anchor.
 * IsPlayFuse is true and the Yes button is inactive for that one-second sequence. Closing the
 * panel in stage 1 starts CheckToPopupRate, which waits out any level-up panel, may show the rate
 * popup, and then runs the shop-tip, tutorial and shop-button checks in that order.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DragonBones;

public class TipsNewDoge : GUIBase
{
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private RectTransform RectTransformBlock;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private RectTransform RectTransformDogeAnchor;
    private GameObject CloneDoge = null;
    /// <summary>
    /// Handle of the running PlayFuse, kept so that a repeated Show can stop it.
    /// </summary>
    private Coroutine CoroutinePlayFuse = null;

    [SerializeField]
    private Transform TransformBone;
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentBone;

    [SerializeField]
    private Text TextName;
    [SerializeField]
    private Font FontZH_CH;
    [SerializeField]
    private Font FontOther;

    [SerializeField]
    private GameObject GameObjectButtonYes;

    [SerializeField]
    private Image ImageStay;
    [SerializeField]
    private Image ImageFuseLeft;
    [SerializeField]
    private Image ImageFuseRight;
    [SerializeField]
    private ParticleSystem ParticleSystemFuseUI;

    [SerializeField]
    private Animator AnimatorImageNew;

    /// <summary>
    /// The rate popup appears at max creature levels 9, 12, 15 and so on, and the shop tip from
    /// level 6 on.
    /// </summary>
    private const int StartRateLevel = 9;
    private const int Spacing = 3;
    private const int ShowShopTipLevel = 6;

    /// <summary>
    /// One cached 0.25 s wait, reused for every step of PlayFuse.
    /// </summary>
    private WaitForSeconds WaitForSecondsTween = new WaitForSeconds(0.25f);
    //System
    public bool IsOpen { get; private set; }
    public bool IsPlayFuse { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;
    }

    public void Show(string id)
    {
        base.Show();
        RectTransformThis.anchoredPosition = Vector2.zero;
        RectTransformBlock.anchoredPosition = Vector2.zero;
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        if (CloneDoge != null)
        {
            Destroy(CloneDoge);
        }
        // The name is that of id's successor, which is the creature PlayFuse spawns.
        TextName.text = TableStation.Load<DogeTable>().NextLocalName(id);
        if (PlayerPrefsSystem.NowLanguage == Language.ZH_CH)
        {
            TextName.font = FontZH_CH;
        }
        else
        {
            TextName.font = FontOther;
        }
        TransformBone.localScale = Vector3.zero;

        // A merge animation cut short by Escape stops here, so it spawns no creature of its own.
        if (CoroutinePlayFuse != null) StopCoroutine(CoroutinePlayFuse);
        CoroutinePlayFuse = StartCoroutine(PlayFuse(id));
        IsOpen = true;
    }
    private IEnumerator PlayFuse(string id)
    {
        IsPlayFuse = true;
        GameObjectButtonYes.SetActive(false);
        AnimatorImageNew.Play("Wait");
        Sprite spriteDoge = ResourceStation.LoadAsset<Sprite>(eSourceDirectory.DogeSprite, TableStation.Load<DogeTable>().Name(id));
        ImageStay.sprite = spriteDoge;
        ImageFuseLeft.sprite = spriteDoge;
        ImageFuseRight.sprite = spriteDoge;
        // Each step takes 0.25 s: the copies are shown and spread to x ±250, they shake, they are
        // pulled back to x 0, and the reveal comes at 1.0 s.
        yield return WaitForSecondsTween;
        ImageStay.color = new Color(1, 1, 1, 0.5f);
        ImageFuseLeft.color = Color.white;
        ImageFuseRight.color = Color.white;
        ImageFuseLeft.rectTransform.DOLocalMoveX(-250, 0.25f);
        ImageFuseRight.rectTransform.DOLocalMoveX(250, 0.25f);

        yield return WaitForSecondsTween;
        ImageFuseLeft.rectTransform.DOShakePosition(0.25f, Vector3.one * 25, 100, 90, false, true);
        ImageFuseRight.rectTransform.DOShakePosition(0.25f, Vector3.one * 25, 100, 90, false, true);
        yield return WaitForSecondsTween;
        ImageFuseLeft.rectTransform.DOLocalMoveX(0, 0.25f);
        ImageFuseRight.rectTransform.DOLocalMoveX(0, 0.25f);
        yield return WaitForSecondsTween;
        // The bone object appears at scale 100 and plays its show animation once at double speed,
        // while the three sprite images are cleared.
        TransformBone.localScale = Vector3.one * 100;
        UnityArmatureComponentBone.animation.Play("show", 1);
        UnityArmatureComponentBone.animation.timeScale = 2;
        RecoverImageState();
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.NewDpge);
        CloneDoge = ResourceStation.Load(eSourceDirectory.Share, TableStation.Load<DogeTable>().NextName(id), RectTransformDogeAnchor);
        ParticleSystemFuseUI.Play();
        AnimatorImageNew.Play("Show");
        IsPlayFuse = false;
        GameObjectButtonYes.SetActive(true);
    }
    private void RecoverImageState()
    {
        ImageStay.color = Color.clear;
        ImageFuseLeft.color = Color.clear;
        ImageFuseRight.color = Color.clear;
    }

    public void EscapeDo()
    {
        ClickYes(null);
    }
    private void ClickYes(GameObject gameObject)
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
        // The follow-up popups run only in stage 1.
        if (SingletonMono<GameSystem>.Instance.NowStage == 1)
        {
            StartCoroutine(CheckToPopupRate());
        }
    }
    private IEnumerator CheckToPopupRate()
    {
        // Yields once before checking, so the level-up check is not made in the same frame as
        // Hide.
        yield return new WaitForFixedUpdate();
        while (UIStation.Canvas<TipsLevelUp>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }
        string dogeID = Singleton<PlayerDataSystem>.Instance.GetMaxDogeID();
        int level = TableStation.Load<DogeTable>().Level(dogeID);
        // Max level 12 gives 12 % 3 == 0 and shows the rate popup; level 10 skips the popup but
        // still gets the shop tip.
        if (level >= StartRateLevel && level % Spacing == 0)
        {
            UIStation.Canvas<PopupRate>().Show();
        }
        while(UIStation.Canvas<PopupRate>().IsOpen)
        {
            yield return new WaitForFixedUpdate();
        }
        if (level >= ShowShopTipLevel)
        {
            SingletonMono<UISystem>.Instance.ShowShopTips();
        }
        GameSystem.Tutorial.CheckNewDogeTutorial();
        SingletonMono<UISystem>.Instance.CheckButtonShop();
    }
}

/*
 * Shows a share popup for one doge and shares a screenshot through NativeShare. Show(id) fills the
 * popup from DogeTable: it loads a share prefab under the doge anchor, sets the localized name and
 * font, and picks a background photo. Pressing the share button pushes its graphics down, and
 * releasing it restores them and starts a capture. During the capture, the close button and three
 * canvases are hidden and a logo is shown, so the saved image shows the popup with the logo. The
 * popup then polls for the file, shares it if it appears, and restores the UI.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using DragonBones;
using System.IO;

public class PopupShare : GUIBase
{
    [SerializeField] RectTransform RectTransformThis;
    [SerializeField] Image ImageBlock;

    [SerializeField] UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField] RectTransform RectTransformShareBack;
    [SerializeField] RectTransform RectTransformDogeAnchor;

    /// <summary>
    /// The doge prefab instance currently shown; Show destroys it before loading the next one, so
    /// only one exists at a time.
    /// </summary>
    GameObject GameObjectCloneDoge;

    [SerializeField] Text TextName;

    [SerializeField] Font FontZH_CH;
    [SerializeField] Font FontOther;

    [SerializeField] GameObject GameObjectButtonShare;

    [SerializeField] RectTransform RectTransformTextShare;
    [SerializeField] RectTransform RectTransformImageIconShare;

    [SerializeField] Image ImageIconShare;
    [SerializeField] Image ImageButtonShare;

    [SerializeField] GameObject GameObjectButtonX;

    [SerializeField] Image ImagePhoto;
    [SerializeField] Sprite[] SpritesPhoto;

    [SerializeField] Canvas CanvasMain;
    [SerializeField] Canvas CanvasGetMoneyGroup;
    [SerializeField] Canvas CanvasAlbum;

    [SerializeField] GameObject GameObjectImageLogo;

    [SerializeField] Sprite[] SpritesIconShare = new Sprite[2];
    [SerializeField] Sprite[] SpritesButtonShare = new Sprite[2];

    const string AUTHORITY = "nativeshare.mergedogs";
    const string SHARE_PHOTO_NAME = "ScreenShot.png";
    /// <summary>
    /// This full path is what the capture polling and deletion use. CaptureScreenshot receives only
    /// the bare file name.
    /// </summary>
    string PHOTO_PATH_NAME { get { return Application.persistentDataPath + "/" + SHARE_PHOTO_NAME; } }

    const int waiting_time = 5;

    public bool IsOpen { get; private set; }

    void Start()
    {
        EventTriggerListener.Get(GameObjectButtonShare).onDown += OnDownShare;
        EventTriggerListener.Get(GameObjectButtonShare).onUp += OnUpShare;

        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;
    }

    public void Show(string id)
    {
        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;

        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        UnityArmatureComponentPopupBack.animation.Play("show", 1);
        UnityArmatureComponentPopupBack.animation.timeScale = 2f;

        RectTransformDogeAnchor.localScale = Vector3.one;

        // Replaces any doge left over from an earlier Show.
        if (GameObjectCloneDoge != null)
        {
            Destroy(GameObjectCloneDoge);
            GameObjectCloneDoge = null;
        }
        GameObjectCloneDoge = ResourceStation.Load(
            eSourceDirectory.Share, 
            TableStation.Load<DogeTable>().Name(id), 
            RectTransformDogeAnchor);
        // Passing false keeps the prefab's local layout rather than its world position. Local
        // position is then zeroed so the doge sits on the anchor.
        GameObjectCloneDoge.transform.SetParent(RectTransformDogeAnchor, false);
        GameObjectCloneDoge.transform.localPosition = Vector3.zero;

        TextName.text = TableStation.Load<DogeTable>().LocalName(id);

        // Only Simplified Chinese gets its own font; every other language uses FontOther.
        if (PlayerPrefsSystem.NowLanguage == Language.ZH_CH)
        {
            TextName.font = FontZH_CH;
        }
        else
        {
            TextName.font = FontOther;
        }

        // The table's background value is used as an index into SpritesPhoto, so it must fall
        // inside the array.
        ImagePhoto.sprite = SpritesPhoto[TableStation.Load<DogeTable>().ShareBackground(id)];

        StartCoroutine(PlayScale());

        IsOpen = true;
    }

    /// <summary>
    /// The doge follows the panel's scale while the show animation plays, then settles at scale
    /// one.
    /// </summary>
    IEnumerator PlayScale()
    {
        while (UnityArmatureComponentPopupBack.animation.isPlaying)
        {
            RectTransformDogeAnchor.localScale = RectTransformShareBack.localScale;
            yield return null;
        }
        RectTransformDogeAnchor.localScale = Vector3.one;
    }

    void OnDownShare(GameObject gameObjectClick)
    {
        ShareButtonDo(true);
    }

    void OnUpShare(GameObject gameObjectClick)
    {
        ShareButtonDo(false);
        // The capture starts on release, after the button graphics are restored.
        DoCapture();
    }

    void ShareButtonDo(bool onDown)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // Pressed state moves the text down 5 and the icon from 5 to 0, and uses sprite index 1.
        // Releasing restores offset 0 and 5 and sprite index 0.
        RectTransformTextShare.anchoredPosition = Vector2.right * -65f + Vector2.up * (onDown ? -5 : 0);
        RectTransformImageIconShare.anchoredPosition = Vector2.right * 95f + Vector2.up * (onDown ? 0 : 5);
        ImageIconShare.sprite = SpritesIconShare[onDown ? 1 : 0];
        ImageButtonShare.sprite = SpritesButtonShare[onDown ? 1 : 0];
    }

    void DoCapture()
    {
        // The poll below treats the file's existence as the capture being finished. A file left
        // from an earlier capture would make it pass at once, so it is removed first.
        if (File.Exists(PHOTO_PATH_NAME))
        {
            File.Delete(PHOTO_PATH_NAME);
        }

        ScreenCapture.CaptureScreenshot(SHARE_PHOTO_NAME);

        StartCoroutine(WaitingCapture());
    }

    IEnumerator WaitingCapture()
    {
        float Timer = 0;
        // The wait length is taken from the frame time at the moment the coroutine starts. Timer
        // then adds one frame's deltaTime per loop pass.
        WaitForSeconds wfs = new WaitForSeconds(Time.deltaTime);
        // This runs in the same frame as the CaptureScreenshot call, which Unity renders at the
        // end of the frame. That is why the logo and hidden canvases are already in effect in the
        // image.
        ChangeShareState(true);
        // Waits for the screenshot file to appear, giving up after about waiting_time seconds
        // (5). If it never shows up, nothing is shared.
        while (!File.Exists(PHOTO_PATH_NAME))
        {
            yield return wfs;
            Timer += Time.deltaTime;
            if (Timer >= waiting_time)
            {
                break;
            }
            yield return null;
        }

        if (File.Exists(PHOTO_PATH_NAME))
        {
            NativeShare.Share(PHOTO_PATH_NAME, string.Empty, string.Empty, true, AUTHORITY);
        }

        // Waiting one frame after the share call before restoring the UI.
        yield return null;
        ChangeShareState(false);
    }

    void ChangeShareState(bool isShare)
    {
        // true hides the close button, blocks share-button clicks, disables the three canvases and
        // shows the logo; false reverses each of these.
        GameObjectButtonX.SetActive(!isShare);
        ImageButtonShare.raycastTarget = !isShare;
        CanvasMain.enabled = !isShare;
        CanvasGetMoneyGroup.enabled = !isShare;
        CanvasAlbum.enabled = !isShare;
        GameObjectImageLogo.SetActive(isShare);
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
    }
}

/*
 * Runs the options popup. Start sets the music and sound icons from the mute flags in
 * PlayerPrefsSystem, then wires press handlers for the two toggles and click handlers for rate and
 * close. Each toggle flips its stored flag, swaps the sprite and pushes the new state to
 * MusicSystem. Rate opens the store page for Application.identifier, and closing plays ButtonNo
 * and moves the panel off-screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

/// <summary>
/// 视窗「选项」
/// </summary>
public class PopupOption : GUIBase
{
    #region 介面物件
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private Image ImageBlock;       // 背景遮罩
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField]   
    private GameObject GameObjectImageMusic;
    [SerializeField]    
    private GameObject GameObjectImageSound;   
    [SerializeField]
    private GameObject GameObjectButtonRate;
    [SerializeField]
    private GameObject GameObjectButtonX;       // 关闭按钮
    /// <summary>
    /// Both sprite arrays need at least two entries. Index 0 is shown when not muted and index 1
    /// when muted.
    /// </summary>
    [SerializeField]    
    private Sprite[] SpritesMusic = new Sprite[2];     // 音乐开关图「0：开 / 1：关」
    [SerializeField]
    private Sprite[] SpritesSound = new Sprite[2];      // 音效开关图「0：开 / 1：关」
    [SerializeField]   
    private Image ImageMusic;       // 音乐图
    [SerializeField]   
    private Image ImageSound;       // 音效图
    #endregion

    /// <summary>
    /// 是否开启「选项」介面
    /// </summary>
    public bool IsOpen { get; private set; }

    #region 初始化
    private void Start()
    {
        // 音乐音效开关对应 Sprites
        ImageMusic.sprite = PlayerPrefsSystem.IsMuteBGM ? SpritesMusic[1] : SpritesMusic[0];
        ImageSound.sprite = PlayerPrefsSystem.IsMuteSound ? SpritesSound[1] : SpritesSound[0];

        // The toggles respond to onDown rather than onClick, so the switch happens as soon as the
        // press starts.
        EventTriggerListener.Get(GameObjectImageMusic).onDown += DownMusic;      // 切换音乐
        EventTriggerListener.Get(GameObjectImageSound).onDown += DownSound;      // 切换音效

        EventTriggerListener.Get(GameObjectButtonRate).onClick += ClickRate;      // 评价
        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;      // 关闭介面
    }
    #endregion

    #region 开启与关闭面版
    /// <summary>
    /// 开启「选项」介面
    /// </summary>
    public override void Show()
    {
        base.Show();

        // 显示面版
        RectTransformThis.anchoredPosition = Vector2.zero;

        #region 开啟特效
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);     // 半透明遮罩渐变效果

        UnityArmatureComponentPopupBack.animation.Play("show", 1);
        UnityArmatureComponentPopupBack.animation.timeScale = 2.0f;
        #endregion

        IsOpen = true;
    }

    #region 按「Music」跟「Sound」按钮，音乐音效能关能开
    /// <summary>
    /// 开启与关闭背景音乐
    /// </summary>
    private void DownMusic(GameObject gameObjectDown)
    {
        // The flag is written first, then the sprite and MusicSystem both read it back, so all
        // three stay in step. For example, false becomes true, SpritesMusic[1] is shown and BGM is
        // muted.
        PlayerPrefsSystem.IsMuteBGM = !PlayerPrefsSystem.IsMuteBGM;
        ImageMusic.sprite = PlayerPrefsSystem.IsMuteBGM ? SpritesMusic[1] : SpritesMusic[0];
        SingletonMono<MusicSystem>.Instance.SetBGMMute(PlayerPrefsSystem.IsMuteBGM);
    }

    /// <summary>
    /// 开启与关闭音效
    /// </summary>
    private void DownSound(GameObject gameObjectDown)
    {
        // Same flip-then-read order as the music toggle, applied to sound effects.
        PlayerPrefsSystem.IsMuteSound = !PlayerPrefsSystem.IsMuteSound;
        ImageSound.sprite = PlayerPrefsSystem.IsMuteSound ? SpritesSound[1] : SpritesSound[0];
        SingletonMono<MusicSystem>.Instance.SetSoundMute(PlayerPrefsSystem.IsMuteSound);
    }
    #endregion
    #endregion

    #region 按「rate」会传送玩家前往使用 Store 页面
    private void ClickRate(GameObject gameObjectClick)
    {
        // The sound plays before the store page opens, and the popup itself stays open.
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);

        // 跳转到商店中本应用的页面（加上 identifier 确保不会跳错）
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    #endregion

    /// <summary>
    /// 按「手机返回键」会执行的方法
    /// </summary>
    public void EscapeDo()
    {
        ClickClose(null);
    }

    /// <summary>
    /// 按「x」关闭 PopupOption 介面
    /// </summary>
    private void ClickClose(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);
        Hide();
    }

    /// <summary>
    /// 关闭「选项」介面
    /// </summary>
    private void Hide()
    {
        // The panel is moved 10000 units to the right and IsOpen is cleared, leaving the object in
        // place for the next Show.
        base.Hide();

        // 画面移出去
        RectTransformThis.anchoredPosition = Vector2.right * 10000.0f;

        IsOpen = false;
    }
}

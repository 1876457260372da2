/*
 * Shows a plain notice popup whose only control is a close button. Show fades the block image from
 * clear to UISystem.ImageBlockAlpha over 0.25 s, plays the back armature's show clip once at
 * double speed and sets IsOpen. Closing by the button or the back key moves the panel 10000 units
 * to the right and clears IsOpen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

/// <summary>
/// 组队无空位介面
/// </summary>
public class PopupNoSpace : GUIBase
{
    #region 介面物件
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private Image ImageBlock;       // 背景遮罩
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField]
    private GameObject GameObjectButtonX;
    #endregion

    /// <summary>
    /// 是否开启「组队无空位」
    /// </summary>
    public bool IsOpen { get; private set; }

    #region 初始化
    private void Start()
    {
        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;      // 关闭「组队无空位」
    }
    #endregion

    #region 开启与关闭面版
    /// <summary>
    /// 开启「组队无空位」介面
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

    /// <summary>
    /// 按「手机返回键」会执行的方法
    /// </summary>
    public void EscapeDo()
    {
        ClickClose(null);
    }

    /// <summary> 
    /// 关闭「组队无空位」介面
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickClose(GameObject gameObjectClick)
    {
        // This close path plays ButtonYes, whereas the close paths of the other popups here play
        // ButtonNo.
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        Hide();
    }

    /// <summary>
    /// 关闭「组队无空位」介面动作
    /// </summary>
    private void Hide()
    {
        // The panel is moved off-screen rather than deactivated, so its click listener stays wired
        // for the next Show.
        base.Hide();

        // 画面移出去
        RectTransformThis.anchoredPosition = Vector2.right * 10000.0f;

        IsOpen = false;
    }
    #endregion
}

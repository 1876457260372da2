/*
 * Asks the player to confirm leaving the game. Show fades in the block image and plays the back
 * clip. Yes plays ButtonYes and then calls Application.Quit, while X or the back key plays
 * ButtonNo and moves the panel off-screen, clearing IsOpen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

/// <summary>
/// 离开视窗
/// </summary>
public class PopupQuit : GUIBase
{
    #region 介面物件
    [SerializeField]
    private RectTransform RectTransformThis;    
    [SerializeField]
    private Image ImageBlock;       // 背景遮罩
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField]
    private GameObject GameObjectButtonYes;
    [SerializeField]
    private GameObject GameObjectButtonX;
    #endregion

    /// <summary>
    ///  是否开启「离开游戏」，打开后确认是否要离开游戏
    /// </summary>
    public bool IsOpen { get; private set; }

    #region 初始化
    private void Start()
    {
        EventTriggerListener.Get(GameObjectButtonYes).onClick += ClickYes;      // 离开游戏
        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;      // 关闭介面
    }
    #endregion

    #region 开启与关闭面版
    /// <summary>
    ///  开启「离开游戏」介面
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

    private void ClickYes(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        // Application.Quit is ignored in the Unity editor, so there the popup stays open after
        // Yes.
        Application.Quit();
    }

    #endregion

    /// <summary>
    /// 按「手机返回键」会执行的方法
    /// </summary>
    public void EscapeDo()
    {
        // Pressing the back key while this popup is open closes it rather than quitting.
        ClickClose(null);
    }

    /// <summary>
    /// 按「x」关闭 PopupQuit 介面
    /// </summary>
    private void ClickClose(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);
        Hide();
    }

    /// <summary>
    /// 关闭「离开游戏」介面
    /// </summary>
    private void Hide()
    {
        // Moving the panel 10000 units to the right takes it out of view while the object and its
        // listeners stay in place.
        base.Hide();

        // 画面移出去
        RectTransformThis.anchoredPosition = Vector2.right * 10000.0f;

        IsOpen = false;
    }
}

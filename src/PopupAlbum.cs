/*
 * Builds and runs the album popup for the active scene. Start asks DogeTable for the ID list of
 * the active scene's build index and creates one AlbumGroupElement for every eight IDs under the
 * scroll content, then destroys the template. Each scroll event recolours the page dots so the
 * page reported by MyScrollSnap gets the current-page colour for GameSystem.NowStage. Show returns
 * to the first page, fades in the block image, refreshes every group with RunShowHave and plays
 * the back animation. The close button and the back key both move the panel far off-screen and
 * clear IsOpen.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 选关「图鉴」页面
/// </summary>
public class PopupAlbum : GUIBase
{
    #region 介面物件
    [SerializeField]
    private RectTransform RectTransformThis;
    [SerializeField]
    private Image ImageBlock;
    [SerializeField]
    private UnityArmatureComponent UnityArmatureComponentPopupBack;
    [SerializeField]
    private ScrollRect ScrollRectAlbum;
    [SerializeField]
    private MyScrollSnap MyScrollSnap;      // 卷轴、卷轴换页
    [SerializeField]
    private GameObject PrefabAlbumGroupElement;     // 图鉴里「图鉴组件」Prefab
    [SerializeField]
    private GameObject GameObjectButtonX;
    [SerializeField]
    private List<Image> ImagesPageDot = new List<Image>();      // 分页锚点图
    #endregion
    /// <summary>
    /// 卷轴上的图鉴组
    /// </summary>
    private List<AlbumGroupElement> AlbumGroupElements = new List<AlbumGroupElement>();

    #region 图鉴锚点颜色
    /// <summary>
    /// Dot colours for stages 1 and 2. Any other stage falls back to black for other pages and red
    /// for the current page in the two selectors below.
    /// </summary>
    private Color ColorStage1CurrentPage = new Color32(255, 77, 77, 255);
    private Color ColorStage1OtherPage = new Color32(150, 150, 150, 255);
    private Color ColorStage2CurrentPage = new Color32(174, 54, 54, 255);
    private Color ColorStage2OtherPage = new Color32(109, 109, 109, 255);
    #endregion

    /// <summary>
    /// 是否开启「图鉴」页面
    /// </summary>
    public bool IsOpen { get; private set; }

    #region 初始化
    private void Start()
    {
        // Runs once per component. A second call would find the template already destroyed.
        SetupPage();        // 一次性生成卷轴上的 PrefabAlbumGroupElement

        ScrollRectAlbum.onValueChanged.AddListener(ScrollRectAlbumOnDrag);      // 段落锚点监听

        EventTriggerListener.Get(GameObjectButtonX).onClick += ClickClose;      // 关闭页面
    }

    /// <summary>
    /// 一次性生成卷轴上的 PrefabAlbumGroupElement
    /// </summary>
    private void SetupPage()
    {
        // 本关场景中所有的 Doge ID
        List<string> ListDogeIDInScene = TableStation.Load<DogeTable>().ListStageDogeID(SceneManager.GetActiveScene().buildIndex);

        // 预计生成图鉴组数（每组 8 个）
        int Page = ListDogeIDInScene.Count / 8;
        // Rounds the group count up. For example, 17 IDs give 17 / 8 = 2 with a remainder of 1, so
        // 3 groups. 0 IDs give no groups and no dots are ever highlighted.
        if (ListDogeIDInScene.Count % 8 > 0) Page++;

        // 在卷轴上生成图鉴组
        for (int i = 0; i < Page; ++i)
        {
            AlbumGroupElements.Add(Instantiate(PrefabAlbumGroupElement, ScrollRectAlbum.content).GetComponent<AlbumGroupElement>());
            // Each group gets its zero-based index i, which matches its position in
            // AlbumGroupElements.
            AlbumGroupElements[i].SetData(i);
        }

        // After this PrefabAlbumGroupElement refers to a destroyed object, so no further groups
        // can be instantiated from it.
        Destroy(PrefabAlbumGroupElement);       // 生成完丢垃圾桶
    }
    #endregion

    /// <summary>
    /// 卷轴偏移，段落锚点改变
    /// </summary>
    /// <param name="pos"></param>
    private void ScrollRectAlbumOnDrag(Vector2 pos)
    {
        int NowPage = MyScrollSnap.NowPage;     // 目前所在页

        // A NowPage that is negative or past the last dot leaves every dot colour unchanged. A
        // snap page with no matching dot is therefore ignored.
        if (NowPage < 0 || NowPage > ImagesPageDot.Count - 1)
            return;

        // Every dot is first reset to the other-page colour, so only the dot at NowPage ends up
        // highlighted.
        for (int i = 0; i < ImagesPageDot.Count; ++i)
            ImagesPageDot[i].color = CurrentStageOtherPage(SingletonMono<GameSystem>.Instance.NowStage);

        ImagesPageDot[NowPage].color = CurrentStageCurrentPage(SingletonMono<GameSystem>.Instance.NowStage);
    }

    /// <summary>
    /// 目前关卡的「非当前页分页锚点」颜色
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    private Color CurrentStageOtherPage(int stage)
    {
        switch (stage)
        {
            case 1:
                return ColorStage1OtherPage;
            case 2:
                return ColorStage2OtherPage;
            default:
                return Color.black;
        }
    }

    /// <summary>
    /// 目前关卡的「当前页分页锚点」颜色
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    private Color CurrentStageCurrentPage(int stage)
    {
        switch (stage)
        {
            case 1:
                return ColorStage1CurrentPage;
            case 2:
                return ColorStage2CurrentPage;
            default:
                return Color.red;
        }
    }

    #region 开启与关闭面版
    /// <summary>
    /// 开启「图鉴」页面
    /// </summary>
    public override void Show()
    {
        base.Show();

        RectTransformThis.anchoredPosition = Vector2.zero;      // 显示面版

        #region 开启动画
        // Starting from fully clear makes each open fade from zero alpha up to
        // UISystem.ImageBlockAlpha over 0.25 s, whatever alpha a previous fade left behind.
        ImageBlock.color = Color.clear;
        ImageBlock.DOFade(UISystem.ImageBlockAlpha, 0.25f);

        MyScrollSnap.ReturnToFirstPage();       // 重置回第一页

        // 刷新图鉴图片与文字
        for (int i = 0; i < AlbumGroupElements.Count; ++i)
            AlbumGroupElements[i].RunShowHave();

        // Plays the show clip once, then doubles its speed on the same frame.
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
    /// 关闭「图鉴」页面
    /// </summary>
    /// <param name="gameObjectClick"></param>
    private void ClickClose(GameObject gameObjectClick)
    {
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonNo);
        Hide();
    }

    /// <summary>
    /// 关闭「图鉴」页面动作
    /// </summary>
    private void Hide()
    {
        // The panel is moved 10000 units to the right instead of being deactivated, so its groups
        // and listeners stay in place for the next Show.
        base.Hide();

        // 画面移出去
        RectTransformThis.anchoredPosition = Vector2.right * 10000.0f;

        IsOpen = false;
    }
    #endregion
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Pages a horizontal ScrollRect on the same object: the pages (content's children) are laid one
/// view width apart, the ScrollRect moves content while dragged, and a drag that ends settles on
/// the nearest page.
/// </summary>
public class MyScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect ScrollRectThis;
    private const float SettleTime = 0.25f;

    private float PageWidth { get { return ((RectTransform)ScrollRectThis.transform).sizeDelta.x; } }
    private int PageCount { get { return ScrollRectThis.content.childCount; } }

    /// <summary>
    /// The page nearest the view; may be out of range while a drag pulls past either end.
    /// </summary>
    public int NowPage { get { return Mathf.RoundToInt(-ScrollRectThis.content.anchoredPosition.x / PageWidth); } }

    private void Awake()
    {
        ScrollRectThis = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Lays the pages out again (they are built after Awake) and shows the first one; the listeners
    /// of onValueChanged are told at once so the page dots follow.
    /// </summary>
    public void ReturnToFirstPage()
    {
        RectTransform content = ScrollRectThis.content;
        content.DOKill();
        for (int i = 0; i < PageCount; ++i)
        {
            Transform page = content.GetChild(i);
            page.localPosition = new Vector3(i * PageWidth, page.localPosition.y, page.localPosition.z);
        }
        content.sizeDelta = new Vector2(PageCount * PageWidth, content.sizeDelta.y);
        content.anchoredPosition = new Vector2(0, content.anchoredPosition.y);
        ScrollRectThis.onValueChanged.Invoke(new Vector2(ScrollRectThis.horizontalNormalizedPosition, ScrollRectThis.verticalNormalizedPosition));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A new drag takes over from a settle still running.
        ScrollRectThis.content.DOKill();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int page = Mathf.Clamp(NowPage, 0, PageCount - 1);
        // The ScrollRect reports each step of the move through onValueChanged.
        ScrollRectThis.content.DOAnchorPos(new Vector2(-page * PageWidth, ScrollRectThis.content.anchoredPosition.y), SettleTime);
    }
}

// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a drag moves content; the normalized positions assume content anchored at the view's top-left,
// sized by sizeDelta; any move of content calls onValueChanged in LateUpdate. No inertia, no elastic bounds.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;

        public bool vertical = true;

        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

        private Vector2 contentStart, pointerStart, lastPosition;

        private Vector2 Range => content.sizeDelta - ((RectTransform)transform).sizeDelta;     // how far content can move

        public float horizontalNormalizedPosition
        {
            get { return Range.x > 0 ? -content.anchoredPosition.x / Range.x : 0f; }
        }

        public float verticalNormalizedPosition
        {
            get { return Range.y > 0 ? 1f - content.anchoredPosition.y / Range.y : 1f; }
            set { var p = content.anchoredPosition; p.y = (1f - value) * Mathf.Max(Range.y, 0f); content.anchoredPosition = p; }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            contentStart = content.anchoredPosition;
            pointerStart = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 move = eventData.position - pointerStart;
            content.anchoredPosition = contentStart + new Vector2(move.x, vertical ? move.y : 0f);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }

        private void LateUpdate()
        {
            if (content == null || content.anchoredPosition == lastPosition) return;
            lastPosition = content.anchoredPosition;
            onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition));
        }
    }
}

// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity engine): a drag started on the object.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}

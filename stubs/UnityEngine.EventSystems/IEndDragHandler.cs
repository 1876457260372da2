// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity engine): a drag ended.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

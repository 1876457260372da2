// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity engine): the pointer moved during a drag.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

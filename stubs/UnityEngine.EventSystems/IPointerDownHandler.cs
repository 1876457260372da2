// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine): the pointer was pressed on the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

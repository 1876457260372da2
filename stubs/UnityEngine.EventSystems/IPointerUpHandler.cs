// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine): the pointer pressed on the object was released.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

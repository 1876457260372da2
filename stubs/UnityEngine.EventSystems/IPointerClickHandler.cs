// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine): the pointer was pressed and released on the object.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

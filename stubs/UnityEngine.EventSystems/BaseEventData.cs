// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): event data tied to an EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
}

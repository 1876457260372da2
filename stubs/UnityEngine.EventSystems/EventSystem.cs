// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the host dispatches pointer events itself; this only names the owner of event data.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}

// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity engine): marks a component that takes pointer events.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}

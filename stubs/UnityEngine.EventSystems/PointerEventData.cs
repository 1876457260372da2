// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): the pointer state the host fills for each event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public int pointerId { get; }

        public Vector2 position { get; set; }      // screen point

        public Vector2 pressPosition { get; set; }

        public Vector2 delta { get; set; }         // move since the last event

        public bool dragging { get; set; }
    }
}

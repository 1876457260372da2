// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): the pointer state the host fills for each event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }

        public Vector2 position { get; set; }      // screen point

        public Vector2 pressPosition { get; set; }

        public Vector2 delta { get; set; }         // move since the last event

        public bool dragging { get; set; }
    }
}

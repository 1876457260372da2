// Stand-in for UnityEngine.Renderer (Unity engine): holds what it would draw; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }
}

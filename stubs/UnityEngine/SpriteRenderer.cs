// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds its sprite and colour; draws nothing.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }
}

// Stand-in for UnityEngine.UI.Image (Unity UI): holds its sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

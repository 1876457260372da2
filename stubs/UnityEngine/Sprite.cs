// Stand-in for UnityEngine.Sprite (Unity engine): a named asset with no content.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}

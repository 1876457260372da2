// Stand-in for UnityEngine.Font (Unity engine): a named asset with no content.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}

// Stand-in for UnityEngine.AudioClip (Unity engine): a named asset with no content.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}

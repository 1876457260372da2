// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine): a coroutine resumes at the end of the frame, after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}

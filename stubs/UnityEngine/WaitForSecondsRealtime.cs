// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine): a coroutine waits this much clock time.
namespace UnityEngine
{
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}

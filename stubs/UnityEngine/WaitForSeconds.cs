// Stand-in for UnityEngine.WaitForSeconds (Unity engine): a coroutine waits this much game time; reusable.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

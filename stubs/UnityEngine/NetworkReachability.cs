// Stand-in for UnityEngine.NetworkReachability (Unity engine).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }
}

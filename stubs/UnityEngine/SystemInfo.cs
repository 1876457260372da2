// Stand-in for UnityEngine.SystemInfo (Unity engine): a fixed device id.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "00000000000000000000000000000001";
    }
}

// Stand-in for Facebook.Unity.FB (Facebook SDK): Init makes IsInitialized true.
namespace Facebook.Unity
{
    public class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}

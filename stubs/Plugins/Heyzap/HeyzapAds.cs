// Stand-in for Heyzap.HeyzapAds (Heyzap ads SDK): the start call, which needs nothing here.
namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
        }
    }
}

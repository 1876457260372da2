// Stand-in for GoogleMobileAds.Api.MobileAds (Google Mobile Ads): set-up calls, which need nothing here.
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }
}

// Stand-in for GoogleMobileAds.Api.Mediation.AppLovin.AppLovin (Google Mobile Ads mediation): set-up calls, which need nothing here.
namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public class AppLovin
    {
        public static void Initialize()
        {
        }

        public static void SetHasUserConsent(bool hasUserConsent)
        {
        }

        public static void SetIsAgeRestrictedUser(bool isAgeRestrictedUser)
        {
        }
    }
}

// Stand-in for GoogleMobileAds.Api.Mediation.UnityAds.UnityAds (Google Mobile Ads mediation): consent call, which needs nothing here.
namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public class UnityAds
    {
        public static void SetGDPRConsentMetaData(bool consent)
        {
        }
    }
}

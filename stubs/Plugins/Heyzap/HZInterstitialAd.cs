// Stand-in for Heyzap.HZInterstitialAd (Heyzap ads SDK): see HZAd.
namespace Heyzap
{
    public class HZInterstitialAd : HZAd<HZInterstitialAd>
    {
    }
}

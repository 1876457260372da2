// Stand-in for Heyzap.HZIncentivizedAd (Heyzap ads SDK): see HZAd.
namespace Heyzap
{
    public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
    {
    }
}

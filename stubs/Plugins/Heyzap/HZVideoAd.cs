// Stand-in for Heyzap.HZVideoAd (Heyzap ads SDK): see HZAd.
namespace Heyzap
{
    public class HZVideoAd : HZAd<HZVideoAd>
    {
    }
}

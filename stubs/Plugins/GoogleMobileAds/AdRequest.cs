// Stand-in for GoogleMobileAds.Api.AdRequest (Google Mobile Ads): a request, made by its Builder.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}

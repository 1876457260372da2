// Stand-in for GoogleMobileAds.Api.Reward (Google Mobile Ads): what a rewarded video grants.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}

// Stand-in for GoogleMobileAds.Api.InterstitialAd (Google Mobile Ads): loaded once LoadAd is called with a network; Show
// closes at once.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool Loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Loaded = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
        }

        public bool IsLoaded()
        {
            return Loaded;
        }

        public void Show()
        {
            Loaded = false;
            UnityEngine.Debug.Log("Google Mobile Ads: show InterstitialAd");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Loaded = false;
        }
    }
}

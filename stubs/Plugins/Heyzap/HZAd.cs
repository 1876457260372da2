// Stand-in for what Heyzap's ad kinds (HZIncentivizedAd, HZInterstitialAd, HZVideoAd) share: available once
// fetched and stays so (the SDK fetches again after a view); Show reports a whole view to the listener.
namespace Heyzap
{
    public class HZAd<T>
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static bool Fetched;
        private static AdDisplayListener Listener;

        public static void Fetch()
        {
            Fetched = true;
        }

        public static bool IsAvailable()
        {
            return Fetched;
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            Listener = listener;
        }

        public static void Show()
        {
            if (!Fetched)
            {
                return;
            }
            UnityEngine.Debug.Log("Heyzap: show " + typeof(T).Name);
            foreach (string state in new[] { "show", "audio_finished", "hide" })
            {
                Listener?.Invoke(state, "default");
            }
        }
    }
}

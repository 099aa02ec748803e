// Stand-in for the Heyzap ad SDK: ads are available once HeyzapAds.Start ran; Show reports
// through the display listener ("failed" before start). Each call is logged.
using UnityEngine;

namespace Heyzap {
    public delegate void AdDisplayListener(string state, string tag);

    public static class HeyzapAds {
        public static bool started;

        public static void Start(string id, int flags) {
            Debug.Log("Heyzap: start " + id + " flags " + flags);
            started = true;
        }
        internal static bool Available(string ad) {
            Debug.Log("Heyzap: " + ad + " available " + started);
            return started;
        }
        internal static void Show(string ad, AdDisplayListener listener, params string[] states) {
            Debug.Log("Heyzap: show " + ad);
            // All states reach the listener at once inside Show, while the SDK reports them later,
            // as the ad runs.
            foreach (string state in started ? states : new[] { "failed" }) {
                listener?.Invoke(state, "");
            }
        }
    }

    public static class HZBannerAd {
        /// <summary>
        /// The listener is dropped, unlike the Heyzap SDK, which keeps it for banner display
        /// callbacks.
        /// </summary>
        public static void SetDisplayListener(AdDisplayListener value) {
            Debug.Log("Heyzap: set banner listener");
        }
        public static void Hide() {
            Debug.Log("Heyzap: hide banner");
        }
    }

    public static class HZInterstitialAd {
        public static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener value) {
            Debug.Log("Heyzap: set interstitial listener");
            listener = value;
        }
        public static bool IsAvailable() { return HeyzapAds.Available("interstitial"); }
        public static void Show() { HeyzapAds.Show("interstitial", listener, "show", "audio_starting", "audio_finished", "hide"); }
    }

    public static class HZIncentivizedAd {
        public static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener value) {
            Debug.Log("Heyzap: set incentivized listener");
            listener = value;
        }
        public static bool IsAvailable() { return HeyzapAds.Available("incentivized"); }
        public static void Show() { HeyzapAds.Show("incentivized", listener, "show", "incentivized_result_complete", "hide"); }
    }

    public static class HZVideoAd {
        public static bool IsAvailable() { return HeyzapAds.Available("video"); }
        public static void Show() { HeyzapAds.Show("video", null); }
    }
}

/*
 * Keeps the game's choice of ad vendor and publisher, two vendor strings, the ad settings and the
 * main Controller on one scene object, and lets any code read them through static getters. The
 * Unity truth test in each getter means a missing or destroyed object gives a fallback: null for
 * the controller and strings, the first enum member for vendor and publisher, and the fields of
 * default(Ad.Settings) for the ad getters. Values can only be read through the getters after Awake
 * has run on some Settings.
 */
using Telretor.Platform;
using UnityEngine;

namespace Telretor {
    /// <summary>
    /// The scene's settings object. Awake makes it the instance the static getters read; without
    /// one they answer defaults.
    /// </summary>
    public class Settings : MonoBehaviour {
        public enum Vendor {HEYZAP, IRON}
        public enum Publisher {KETCHAPP}

        /// <summary>
        /// Whichever Settings ran Awake last owns this field. Nothing resets it when that object is
        /// destroyed, but the Unity truth test used below then treats the instance as missing.
        /// </summary>
        public static Settings instance;

        /// <summary>
        /// Scene.Build sets this to the Controller it builds.
        /// </summary>
        public Node controller;
        public Vendor vendor;
        public Publisher publisher;
        public string heyzap;
        public string iron;
        public Ad.Settings ads;

        void Awake() {
            instance = this;
        }

        /// <summary>
        /// Every ad getter below goes through this, so with no live instance each of them returns
        /// the matching field of default(Ad.Settings).
        /// </summary>
        static Ad.Settings Ads() {
            return instance ? instance.ads : default(Ad.Settings);
        }
        public static Node GetController() {
            return instance ? instance.controller : null;
        }
        /// <summary>
        /// With no instance this gives HEYZAP, the first and so zero-valued member; GetPublisher
        /// likewise falls back to KETCHAPP.
        /// </summary>
        public static Vendor GetVendor() {
            return instance ? instance.vendor : default(Vendor);
        }
        public static Publisher GetPublisher() {
            return instance ? instance.publisher : default(Publisher);
        }
        public static string GetHeyzapID() {
            return instance ? instance.heyzap : null;
        }
        public static string GetIronID() {
            return instance ? instance.iron : null;
        }
        public static Ad.DisplaySettings GetPromotionDisplay() {
            return Ads().promotion.display;
        }
        public static Ad.BannerDisplaySettings GetBannerDisplay() {
            return Ads().banner.display;
        }
        public static Ad.DisplaySettings GetSquareDisplay() {
            return Ads().square.display;
        }
        public static int GetSquareFrequency() {
            return Ads().square.frequency;
        }
        public static Ad.InterstitialDisplaySettings GetInterstitialDisplay() {
            return Ads().interstitial.display;
        }
        public static int GetInterstitialFrequency() {
            return Ads().interstitial.frequency;
        }
        public static Ad.FetchSettings GetInterstitialFetch() {
            return Ads().interstitial.fetch;
        }
        public static Ad.DisplaySettings GetIncentivizedDisplay() {
            return Ads().incentivized.display;
        }
        public static Ad.FetchSettings GetIncentivizedFetch() {
            return Ads().incentivized.fetch;
        }
        public static Ad.DisplaySettings GetVideoDisplay() {
            return Ads().video.display;
        }
        public static Ad.FetchSettings GetVideoFetch() {
            return Ads().video.fetch;
        }
    }
}

/*
 * Static ad controller. At the menu, game and finish points of a round it decides which ads to
 * fetch, show or hide, and sends each request to the configured SDK (IronSource or Heyzap) or to
 * the publisher class. Callers pass a result callback (action) and an optional proccess callback
 * to Show or OnFinish. These are kept in the static actions and proccess structs until a success
 * or error handler fires them once and clears them. Connect starts the SDK and attaches those
 * handlers to its events, so no results come back before it runs. Shared counters pace
 * interstitial, square and banner display, and the persisted state flag gates every ad type except
 * incentivized and mediations.
 */
using System;
using DG.Tweening;
using Telretor;
using Telretor.Audio;
using UnityEngine;
using Heyzap;
using Telretor.Platform;

namespace Telretor.Platform {
    /// <summary>
    /// Every member is static, so all callers share one set of counters, stored callbacks and the
    /// enable flag.
    /// </summary>
    public class Ad {
        /// <summary>
        /// Ad kinds accepted by Show, Hide, Fetch, Available and Display. NONE matches no case in
        /// any of them, so it is ignored, and Available and Display return false for it.
        /// </summary>
        public enum Type {NONE, MEDIATIONS, PROMOTION, SQUARE, BANNER, INTERSTITIAL, INCENTIVIZED, VIDEO}
        /// <summary>
        /// FETCH_STATIC shows a vendor ad at once and expects it to be loaded already.
        /// FETCH_DYNAMIC signals proccess(true) and then polls for the ad with a timed tween. NONE
        /// skips both.
        /// </summary>
        public enum FetchSettings {NONE, FETCH_STATIC, FETCH_DYNAMIC}
        public enum DisplaySettings {NONE, DISPLAY, CUSTOM}
        /// <summary>
        /// Chooses where the banner is first requested: STATIC in OnMenu, STATIC_GAME in OnGame,
        /// STATIC_FINISH in OnFinish. No branch here shows a banner for DYNAMIC or STATIC_TUTORIAL.
        /// </summary>
        public enum BannerDisplaySettings {NONE, STATIC, STATIC_GAME, STATIC_FINISH, STATIC_TUTORIAL, DYNAMIC}
        /// <summary>
        /// OnFinish takes the same path for STATIC and DYNAMIC. They differ only in
        /// OnIncentivizedSuccess, where DYNAMIC resets the interstitial counter after a rewarded
        /// ad.
        /// </summary>
        public enum InterstitialDisplaySettings {NONE, STATIC, DYNAMIC}
        /// <summary>
        /// ENABLE is 0 and DISABLE is 1. These are the ints written under "states.ad" by Save and
        /// cast back when state is first initialised.
        /// </summary>
        public enum State {ENABLE, DISABLE}

        /// <summary>
        /// Serializable, so Unity can store it on a serialized object and edit it in the inspector.
        /// This class reads its settings only through the Telretor.Settings getters.
        /// </summary>
        [System.Serializable] public struct Settings {
            public InterstitialSettings interstitial;
            public IncentivizedSettings incentivized;
            public VideoSettings video;
            public BannerSettings banner;
            public PromotionSettings promotion;
            public SquareSettings square;
        }
        [System.Serializable] public struct InterstitialSettings {
            public InterstitialDisplaySettings display;
            public FetchSettings fetch;
            /// <summary>
            /// Range limits only the inspector field to 1 through 10. Values assigned from code are
            /// not clamped by the attribute.
            /// </summary>
            [Range (1, 10)] public int frequency;
        }
        [System.Serializable] public struct IncentivizedSettings {
            public DisplaySettings display;
            public FetchSettings fetch;
        }
        [System.Serializable] public struct VideoSettings {
            public DisplaySettings display;
            public FetchSettings fetch;
        }
        [System.Serializable] public struct BannerSettings {
            public BannerDisplaySettings display;
        }
        [System.Serializable] public struct PromotionSettings {
            public DisplaySettings display;
        }
        [System.Serializable] public struct SquareSettings {
            public DisplaySettings display;
            [Range (1, 10)] public int frequency;
        }
        /// <summary>
        /// Per-session tallies that start at zero and are never persisted. interstitial and square
        /// count finished rounds, and banner counts ShowBanner calls.
        /// </summary>
        public struct Counters {
            public int interstitial;
            public int banner;
            public int square;
        }
        /// <summary>
        /// Second callback per ad kind. ShowInterstitial and ShowIncentivized call it with true
        /// when a FETCH_DYNAMIC wait begins. The matching success or error handler calls it with
        /// false and sets it to null.
        /// </summary>
        public struct Proccess {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }
        /// <summary>
        /// Result callback per ad kind. It is stored by the show path and called with true or false
        /// by the matching success or error handler, then set to null, so a later event does not
        /// call it again. A new show of the same kind overwrites a callback that is still waiting.
        /// </summary>
        public struct Actions {
            public Action<bool> banner;
            public Action<bool> interstitial;
            public Action<bool> incentivized;
            public Action<bool> promotion;
        }

        /// <summary>
        /// Initialised from storage when the class is first used. The stored int is cast straight
        /// to State, so 0 gives ENABLE and 1 gives DISABLE. Enable and Disable change it and
        /// persist it through Save.
        /// </summary>
        public static State state = (State) Storage.GetInt("states.ad");
        /// <summary>
        /// Static, so counts carry across rounds in the same process. Connect resets interstitial
        /// and banner, but not square.
        /// </summary>
        public static Counters counters;
        public static Proccess proccess;
        public static Actions actions;

        /// <summary>
        /// On the menu screen the promotion is fetched and shown when promotion display is DISPLAY,
        /// and the banner is shown for STATIC placement. Both Show calls still go through the
        /// internet and state checks in Show.
        /// </summary>
        public static void OnMenu(Action<bool> action = null, Action<bool> proccess = null) {
            switch (Telretor.Settings.GetPromotionDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    // Fetch and Show are issued back to back. Show does not check Available first.
                    Fetch(Type.PROMOTION);
                    Ad.Show(Type.PROMOTION);
                    break;
                default:
                    break;
            }
            switch (Telretor.Settings.GetBannerDisplay()) {
                case BannerDisplaySettings.NONE:
                    break;
                case BannerDisplaySettings.STATIC:
                    // counters.banner rises only inside ShowBanner and returns to 0 only in
                    // Connect, so later menu visits skip this. If Show dropped the request (no
                    // internet or ads disabled), ShowBanner never ran and the count stays 0. The
                    // next visit then tries again.
                    if (counters.banner == 0) {
                        Show(Type.BANNER);
                    }
                    break;
                case BannerDisplaySettings.DYNAMIC:
                    break;
                case BannerDisplaySettings.STATIC_GAME:
                    break;
                case BannerDisplaySettings.STATIC_FINISH:
                    break;
                case BannerDisplaySettings.STATIC_TUTORIAL:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// When play starts, the promotion shown by OnMenu is removed when promotion display is
        /// DISPLAY. For STATIC_GAME placement the banner is shown under the same zero-count check
        /// as OnMenu.
        /// </summary>
        public static void OnGame(Action<bool> action = null, Action<bool> proccess = null) {
            switch (Telretor.Settings.GetPromotionDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    // Hide has no state or internet check, so the promotion is hidden even if ads
                    // were disabled after it appeared.
                    Hide(Type.PROMOTION);
                    break;
                default:
                    break;
            }
            switch (Telretor.Settings.GetBannerDisplay()) {
                case BannerDisplaySettings.NONE:
                    break;
                case BannerDisplaySettings.STATIC:
                    break;
                case BannerDisplaySettings.DYNAMIC:
                    break;
                case BannerDisplaySettings.STATIC_GAME:
                    if (counters.banner == 0) {
                        Show(Type.BANNER);
                    }
                    break;
                case BannerDisplaySettings.STATIC_FINISH:
                    break;
                case BannerDisplaySettings.STATIC_TUTORIAL:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// End-of-round hook. It counts the round for interstitial and square pacing, then handles
        /// square, banner and interstitial in that order. Only the interstitial part reports to
        /// action, and only that part passes proccess on.
        /// </summary>
        public static void OnFinish(Action<bool> action = null, Action<bool> proccess = null) {
            // Both counters rise on every finish before any check, even with ads disabled or
            // display set to NONE. They keep growing until a show resets them.
            counters.interstitial++;
            counters.square++;

            switch (Telretor.Settings.GetPromotionDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    break;
                default:
                    break;
            }

            switch (Telretor.Settings.GetSquareDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    // The square is fetched one round ahead. Example with frequency 3 and a count
                    // of 0: finish 1 gives 1. Finish 2 gives 2, which equals 3 − 1, so the fetch
                    // is requested. Finish 3 gives 3 and shows if Available. The fetch is
                    // requested only when the count equals exactly frequency − 1.
                    if (counters.square == Telretor.Settings.GetSquareFrequency() - 1) {
                        Fetch(Type.SQUARE);
                    }
                    // While the square is unavailable the count stays at or above the frequency,
                    // so each later finish checks Available again. The square is placed at 3, 8.4
                    // through the coordinate overload of Show, which does no internet check.
                    if (counters.square >= Telretor.Settings.GetSquareFrequency() && Available(Type.SQUARE)) {
                        counters.square = 0;
                        Show(Type.SQUARE, 3, 8.4);
                    }
                    break;
                default:
                    break;
            }
            switch (Telretor.Settings.GetBannerDisplay()) {
                case BannerDisplaySettings.NONE:
                    break;
                case BannerDisplaySettings.STATIC:
                    break;
                case BannerDisplaySettings.DYNAMIC:
                    break;
                case BannerDisplaySettings.STATIC_GAME:
                    break;
                case BannerDisplaySettings.STATIC_FINISH:
                    // Same zero-count check as OnMenu, used for STATIC_FINISH placement.
                    if (counters.banner == 0) {
                        Show(Type.BANNER);
                    }
                    break;
                case BannerDisplaySettings.STATIC_TUTORIAL:
                    break;
                default:
                    break;
            }

            // With ads disabled the caller gets false at once. The counters above have already
            // been incremented for this finish.
            if (state == Ad.State.ENABLE) {
                switch (Telretor.Settings.GetInterstitialDisplay()) {
                    case InterstitialDisplaySettings.NONE:
                        if (action != null) {
                            action(false);
                        }
                        break;
                    case InterstitialDisplaySettings.STATIC:
                    case InterstitialDisplaySettings.DYNAMIC:
                        // An interstitial is considered once the counter reaches the configured
                        // frequency. With frequency 2, finishes 1 and 3 after a reset report
                        // false, and finish 2 tries to show.
                        if (counters.interstitial >= Telretor.Settings.GetInterstitialFrequency()) {
                            switch (Telretor.Settings.GetInterstitialFetch()) {
                                // With fetch NONE nothing is shown and action is not called. The
                                // count stays at or above the frequency.
                                case FetchSettings.NONE:
                                    break;
                                // With static fetching the ad must already be loaded. If it is
                                // not, a load is requested for later and the caller gets false
                                // now. The counter is left as is, so the next finish tries again.
                                case FetchSettings.FETCH_STATIC:
                                    if (Available(Type.INTERSTITIAL)) {
                                        counters.interstitial = 0;
                                        Show(Type.INTERSTITIAL, action, proccess);
                                    } else {
                                        Ad.Fetch(Type.INTERSTITIAL);
                                        if (action != null) {
                                            action(false);
                                        }
                                    }
                                    break;
                                // The counter is reset before the wait starts, so a wait that
                                // times out still begins a fresh count. The result reaches action
                                // later through OnInterstitialSuccess or OnInterstitialError, not
                                // from this method.
                                case FetchSettings.FETCH_DYNAMIC:
                                    counters.interstitial = 0;
                                    Show(Type.INTERSTITIAL, action, proccess);
                                    break;
                                default:
                                    break;
                            }
                        } else if (action != null) {
                            action(false);
                        }
                        break;
                    default:
                        break;
                }
            } else if (action != null) {
                action(false);
            }

        }

        /// <summary>
        /// Entry point for reporting a promotion outcome. The callback stored by ShowPromotion is
        /// called with true and cleared, so a second report, or a report with nothing waiting, does
        /// nothing.
        /// </summary>
        public static void OnPromotionSuccess() {
            if (Ad.actions.promotion != null) {
                Ad.actions.promotion(true);
                Ad.actions.promotion = null;
            }
        }
        /// <summary>
        /// Same as the success path, but the promotion callback receives false.
        /// </summary>
        public static void OnPromotionError() {
            if (Ad.actions.promotion != null) {
                Ad.actions.promotion(false);
                Ad.actions.promotion = null;
            }
        }
        /// <summary>
        /// Runs on the vendor banner-loaded event and once from Connect. The callback stored by
        /// ShowBanner receives true and is cleared.
        /// </summary>
        static void OnBannerSuccess() {
            if (Ad.actions.banner != null) {
                Ad.actions.banner(true);
                Ad.actions.banner = null;
            }
        }
        /// <summary>
        /// Runs on the vendor banner load-failure event. The stored banner callback receives false
        /// and is cleared.
        /// </summary>
        static void OnBannerError() {
            if (Ad.actions.banner != null) {
                Ad.actions.banner(false);
                Ad.actions.banner = null;
            }
        }
        /// <summary>
        /// Runs when a rewarded ad reports completion, and once from Connect. It may reset
        /// interstitial pacing and request the next rewarded ad for FETCH_STATIC. It then reports
        /// true to action and false to proccess, clearing both. proccess receives false here as in
        /// the error path, ending the true it got when a dynamic wait began.
        /// </summary>
        static void OnIncentivizedSuccess() {
            switch (Telretor.Settings.GetInterstitialDisplay()) {
                case InterstitialDisplaySettings.NONE:
                    break;
                case InterstitialDisplaySettings.DYNAMIC:
                    // With DYNAMIC interstitial display, a completed rewarded ad restarts the
                    // interstitial count. Example with frequency 3 and a count of 2: after the
                    // reward the count is 0. The next two finishes reach 1 and 2 and report false,
                    // and the third reaches 3 and tries to show.
                    counters.interstitial = 0;
                    break;
                case InterstitialDisplaySettings.STATIC:
                    break;
                default:
                    break;
            }
            switch (Telretor.Settings.GetIncentivizedDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    switch (Telretor.Settings.GetIncentivizedFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            Fetch(Type.INCENTIVIZED);
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // action is called before proccess. Each is set to null after its call, so a second
            // completion event finds nothing to call.
            if (Ad.actions.incentivized != null) {
                Ad.actions.incentivized(true);
                Ad.actions.incentivized = null;
            }
            if (Ad.proccess.incentivized != null) {
                Ad.proccess.incentivized(false);
                Ad.proccess.incentivized = null;
            }
        }
        /// <summary>
        /// Runs on rewarded show failure, on close (IronSource), on an incomplete result (Heyzap)
        /// and on a dynamic-wait timeout. If a success already ran, both callbacks are null and
        /// nothing is reported.
        /// </summary>
        static void OnIncentivizedError() {
            if (Ad.actions.incentivized != null) {
                Ad.actions.incentivized(false);
                Ad.actions.incentivized = null;
            }
            if (Ad.proccess.incentivized != null) {
                Ad.proccess.incentivized(false);
                Ad.proccess.incentivized = null;
            }
        }
        /// <summary>
        /// Runs on several vendor events (shown and closed, or show and hide) and once from
        /// Connect. Under FETCH_STATIC each call requests the next interstitial, so one show
        /// followed by a close requests a load twice. The first call in a show fires and clears the
        /// callbacks, and later calls only fetch.
        /// </summary>
        static void OnInterstitialSuccess() {
            switch (Telretor.Settings.GetInterstitialDisplay()) {
                case InterstitialDisplaySettings.NONE:
                    break;
                case InterstitialDisplaySettings.STATIC:
                case InterstitialDisplaySettings.DYNAMIC:
                    switch (Telretor.Settings.GetInterstitialFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            Fetch(Type.INTERSTITIAL);
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            if (Ad.actions.interstitial != null) {
                Ad.actions.interstitial(true);
                Ad.actions.interstitial = null;
            }
            if (Ad.proccess.interstitial != null) {
                Ad.proccess.interstitial(false);
                Ad.proccess.interstitial = null;
            }
        }
        /// <summary>
        /// Shared by load failure, show failure and the dynamic-wait timeout. After it runs, the
        /// callbacks are null, so a later success event for the same attempt only does the
        /// FETCH_STATIC fetch.
        /// </summary>
        static void OnInterstitialError() {
            if (Ad.actions.interstitial != null) {
                Ad.actions.interstitial(false);
                Ad.actions.interstitial = null;
            }
            if (Ad.proccess.interstitial != null) {
                Ad.proccess.interstitial(false);
                Ad.proccess.interstitial = null;
            }
        }

        /// <summary>
        /// Stops scaled time by setting Time.timeScale to 0. With audio, every AudioSource returned
        /// by Resources.FindObjectsOfTypeAll is paused. That search also returns inactive objects,
        /// not only active sources in the scene.
        /// </summary>
        static void OnPause(bool audio = false) {
            Time.timeScale = 0f;
            if (audio) {
                AudioSource[] sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
                foreach (AudioSource source in sources) {
                    source.Pause();
                }
            }
        }
        /// <summary>
        /// Sets timeScale to 1, not to whatever value it had before OnPause. Sources are unpaused
        /// only when Music.state is PLAY. Otherwise every source paused by an audio pause stays
        /// paused, sound effects included.
        /// </summary>
        static void OnResume(bool audio = false) {
            Time.timeScale = 1f;

            if (audio) {
                switch (Music.state) {
                    case Music.State.PLAY:
                        AudioSource[] sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
                        foreach (AudioSource source in sources) {
                            source.UnPause();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Starts the configured vendor SDK and subscribes the handlers that turn SDK events into
        /// the success and error calls above. The interstitial and banner counters restart at 0.
        /// Handlers are attached with +=, so each further call adds another copy of every handler.
        /// </summary>
        public static void Connect() {
            counters.interstitial = 0;
            counters.banner = 0;

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.IRON:
                    Debug.Log("IronSource Start Initialize");
                    IronSource.Agent.reportAppStarted();
                    IronSourceConfig.Instance.setClientSideCallbacks(true);
                    // The advertiser id is read before init and passed to setUserId, so the SDK
                    // user id is that same id.
                    string id = IronSource.Agent.getAdvertiserId();
                    Debug.Log("IronSource.Agent.getAdvertiserId : " + id);
                    Debug.Log("IronSource.Agent.validateIntegration");
                    IronSource.Agent.validateIntegration();
                    Debug.Log("unity version" + IronSource.unityVersion());
                    Debug.Log("IronSource.Agent.init");
                    IronSource.Agent.setUserId(id);
                    // init enables only the rewarded-video and interstitial units. The banner
                    // events below are still subscribed.
                    IronSource.Agent.init(Telretor.Settings.GetIronID(), IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
                    IronSourceEvents.onBannerAdLoadedEvent += delegate () {
                        OnBannerSuccess();
                    };
                    IronSourceEvents.onBannerAdLoadFailedEvent += delegate (IronSourceError error) {
                        OnBannerError();
                    };
                    IronSourceEvents.onInterstitialAdReadyEvent += delegate () {
                    };
                    // A failed load sends false through the interstitial callbacks. During a
                    // FETCH_DYNAMIC wait this can come from a poll's Fetch while the polling
                    // sequence keeps running.
                    IronSourceEvents.onInterstitialAdLoadFailedEvent += delegate (IronSourceError error) {
                        OnInterstitialError();
                        Debug.Log("onInterstitialAdLoadFailedEvent" + error);
                    };
                    // Success is reported as soon as the interstitial is shown, so action receives
                    // true before the player closes it. Time is stopped here without pausing
                    // audio, and audio is paused separately by the opened event.
                    IronSourceEvents.onInterstitialAdShowSucceededEvent += delegate () {
                        OnInterstitialSuccess();
                        OnPause();
                    };
                    IronSourceEvents.onInterstitialAdShowFailedEvent += delegate (IronSourceError error) {
                        OnInterstitialError();
                        OnResume();
                        Debug.Log("onInterstitialAdShowFailedEvent" + error);
                    };
                    IronSourceEvents.onInterstitialAdClickedEvent += delegate () {

                    };
                    IronSourceEvents.onInterstitialAdOpenedEvent += delegate () {
                        OnPause(true);
                    };
                    // Closing runs the success path again. The callbacks were cleared on show, so
                    // this mainly requests the next load under FETCH_STATIC before time and audio
                    // are restored.
                    IronSourceEvents.onInterstitialAdClosedEvent += delegate () {
                        OnInterstitialSuccess();
                        OnResume(true);
                    };
                    IronSourceEvents.onRewardedVideoAdOpenedEvent += delegate () {
                        Debug.Log("onRewardedVideoAdOpenedEvent");
                        OnPause(true);
                    };
                    // Close always runs the error path after resuming. If the rewarded event
                    // already ran, the callbacks are null and nothing more is reported. Otherwise
                    // the caller receives false.
                    IronSourceEvents.onRewardedVideoAdClosedEvent += delegate () {
                        Debug.Log("onRewardedVideoAdClosedEvent");
                        OnResume(true);
                        OnIncentivizedError();
                    };
                    IronSourceEvents.onRewardedVideoAdStartedEvent += delegate () {
                        Debug.Log("onRewardedVideoAdStartedEvent");
                    };
                    IronSourceEvents.onRewardedVideoAdEndedEvent += delegate () {
                        Debug.Log("onRewardedVideoAdEndedEvent");
                    };
                    IronSourceEvents.onRewardedVideoAdRewardedEvent += delegate (IronSourcePlacement e) {
                        OnIncentivizedSuccess();
                        Debug.Log("onRewardedVideoAdRewardedEvent");
                    };
                    IronSourceEvents.onRewardedVideoAdShowFailedEvent += delegate (IronSourceError error) {
                        OnIncentivizedError();
                        Debug.Log("onRewardedVideoAdShowFailedEvent");
                    };
                    break;
                case Telretor.Settings.Vendor.HEYZAP:
                    HeyzapAds.Start(Telretor.Settings.GetHeyzapID(), 1);
                    // Heyzap reports through string states, and only "loaded" and "error" are
                    // acted on for banners.
                    HZBannerAd.SetDisplayListener(delegate (string state, string tag) {
                        if (state.Equals("loaded")) {
                            OnBannerSuccess();
                        }
                        if (state.Equals("error")) {
                            OnBannerError();
                        }
                    });
                    // "show" and "hide" both run the success path, matching the shown and closed
                    // events of the IronSource branch. "failed" reports false, and the two audio
                    // states pause and resume sound together with time.
                    HZInterstitialAd.SetDisplayListener(delegate (string state, string tag) {
                        if (state.Equals("show")) {
                            OnInterstitialSuccess();
                            OnPause();
                        }
                        if (state.Equals("hide")) {
                            OnInterstitialSuccess();
                            OnResume();
                        }
                        if (state.Equals("failed")) {
                            OnInterstitialError();
                        }
                        if (state.Equals("audio_starting")) {
                            OnPause(true);
                        }
                        if (state.Equals("audio_finished")) {
                            OnResume(true);
                        }
                    });
                    // For rewarded ads, show and hide only pause and resume. The result comes from
                    // the two incentivized_result states.
                    HZIncentivizedAd.SetDisplayListener(delegate (string state, string tag) {
                        if (state.Equals("show")) {
                            OnPause(true);
                        }
                        if (state.Equals("hide")) {
                            OnResume(true);
                        }
                        if (state.Equals("incentivized_result_complete")) {
                            OnIncentivizedSuccess();
                        }
                        if (state.Equals("incentivized_result_incomplete")) {
                            OnIncentivizedError();
                        }
                    });
                    break;
                default:
                    break;
            }

            // These direct calls run each handler once at startup. Under FETCH_STATIC they request
            // the first interstitial and rewarded ad, and DYNAMIC interstitial display resets its
            // counter. Any callbacks stored before Connect are fired with true and cleared.
            OnInterstitialSuccess();
            OnIncentivizedSuccess();
            OnBannerSuccess();

            // Video is preloaded only for DISPLAY with FETCH_STATIC. Fetch checks state for VIDEO,
            // so nothing is requested while ads are disabled.
            switch (Telretor.Settings.GetVideoDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    switch (Telretor.Settings.GetVideoFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            Fetch(Type.VIDEO);
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the flag changes and is persisted. counters.banner is left as it was, so after a
        /// Disable the menu, game and finish hooks do not show the banner again until Connect
        /// resets it. A direct Show(Type.BANNER) still does.
        /// </summary>
        public static void Enable() {
            state = State.ENABLE;
            Save();
        }

        /// <summary>
        /// The banner is hidden before the flag changes. Afterwards every ad type except
        /// incentivized and mediations stops at its state check in Show and Fetch.
        /// </summary>
        public static void Disable() {
            Hide(Type.BANNER);
            state = State.DISABLE;
            Save();
        }

        /// <summary>
        /// The state is written and storage is flushed right away, so the choice survives a restart
        /// and is read back by the state initialiser.
        /// </summary>
        protected static void Save() {
            Storage.SetInt("states.ad", (int) state);
            Storage.Save();
        }

        /// <summary>
        /// Without internet the caller gets false immediately. With internet, most types need state
        /// ENABLE, and when that check fails the request is dropped without calling action.
        /// INCENTIVIZED and MEDIATIONS skip the state check, so rewarded ads still run while ads
        /// are disabled.
        /// </summary>
        public static void Show(Type type, Action<bool> action = null, Action<bool> proccess = null) {
            if (Internet.Status() != Internet.Type.NONE) {
                switch (type) {
                    case Type.MEDIATIONS:
                        ShowMediations();
                        break;
                    case Type.PROMOTION:
                        if (state == State.ENABLE) {
                            ShowPromotion(action);
                        }
                        break;
                    case Type.SQUARE:
                        if (state == State.ENABLE) {
                            ShowSquare();
                        }
                        break;
                    case Type.BANNER:
                        if (state == State.ENABLE) {
                            ShowBanner(action);
                        }
                        break;
                    case Type.INTERSTITIAL:
                        if (state == State.ENABLE) {
                            ShowInterstitial(action, proccess);
                        }
                        break;
                    case Type.INCENTIVIZED:
                        ShowIncentivized(action, proccess);
                        break;
                    case Type.VIDEO:
                        if (state == State.ENABLE) {
                            ShowVideo(action, proccess);
                        }
                        break;
                    default:
                        break;
                }
            } else {
                if (action != null) {
                    action(false);
                }
            }
        }
        /// <summary>
        /// Only SQUARE uses coordinates, and they are passed to the publisher unchanged. Unlike the
        /// other overload, there is no internet check.
        /// </summary>
        public static void Show(Type type, double x, double y) {
            switch (type) {
                case Type.SQUARE:
                    if (state == State.ENABLE) {
                        ShowSquare(x, y);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// No state or internet checks, so hiding always reaches the method for the type.
        /// </summary>
        public static void Hide(Type type) {
            switch (type) {
                case Type.MEDIATIONS:
                    HideMediations();
                    break;
                case Type.PROMOTION:
                    HidePromotion();
                    break;
                case Type.SQUARE:
                    HideSquare();
                    break;
                case Type.BANNER:
                    HideBanner();
                    break;
                case Type.INTERSTITIAL:
                    HideInterstitial();
                    break;
                case Type.INCENTIVIZED:
                    HideIncentivized();
                    break;
                case Type.VIDEO:
                    HideVideo();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Same state gate as Show, again with INCENTIVIZED exempt. There is no internet check, so
        /// requests are issued offline too.
        /// </summary>
        public static void Fetch(Type type) {
            switch (type) {
                case Type.PROMOTION:
                    if (state == State.ENABLE) {
                        FetchPromotion();
                    }
                    break;
                case Type.SQUARE:
                    if (state == State.ENABLE) {
                        FetchSquare();
                    }
                    break;
                case Type.BANNER:
                    if (state == State.ENABLE) {
                        FetchBanner();
                    }
                    break;
                case Type.INTERSTITIAL:
                    if (state == State.ENABLE) {
                        FetchInterstitial();
                    }
                    break;
                case Type.INCENTIVIZED:
                    FetchIncentivized();
                    break;
                case Type.VIDEO:
                    if (state == State.ENABLE) {
                        FetchVideo();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Asks the vendor or publisher whether an ad of this type is loaded. MEDIATIONS always
        /// counts as available, and unlisted types do not.
        /// </summary>
        public static bool Available(Type type) {
            bool result = false;
            switch (type) {
                case Type.MEDIATIONS:
                    result = true;
                    break;
                case Type.PROMOTION:
                    result = IsPromotionAvailable();
                    break;
                case Type.SQUARE:
                    result = IsSquareAvailable();
                    break;
                case Type.BANNER:
                    result = IsBannerAvailable();
                    break;
                case Type.INTERSTITIAL:
                    result = IsInterstitialAvailable();
                    break;
                case Type.INCENTIVIZED:
                    result = IsIncentivizedAvailable();
                    break;
                case Type.VIDEO:
                    result = IsVideoAvailable();
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Returns true only for SQUARE when its counter is 0: before the first finish of a
        /// session, or right after OnFinish showed a square. Every other type returns false.
        /// </summary>
        public static bool Display(Type type) {
            bool result = false;
            switch (type) {
                case Type.MEDIATIONS:
                    result = false;
                    break;
                case Type.PROMOTION:
                    result = false;
                    break;
                case Type.SQUARE:
                    if (counters.square == 0) {
                        result = true;
                    }
                    break;
                case Type.BANNER:
                    result = false;
                    break;
                case Type.INTERSTITIAL:
                    result = false;
                    break;
                case Type.INCENTIVIZED:
                    result = false;
                    break;
                case Type.VIDEO:
                    result = false;
                    break;
                default:
                    break;
            }
            return result;
        }

        static void ShowMediations() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The callback is stored before the publisher is asked, so OnPromotionSuccess or
        /// OnPromotionError can reach it. With any other publisher it stays stored and is not
        /// called.
        /// </summary>
        static void ShowPromotion(Action<bool> action) {
            Ad.actions.promotion = action;

            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    Ketchapp.ShowPromotion();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Checks the square display setting again, so a square request from any caller does
        /// nothing unless square display is DISPLAY. The 0, 0 defaults serve the overload without
        /// coordinates.
        /// </summary>
        static void ShowSquare(double x = 0, double y = 0) {
            switch (Telretor.Settings.GetSquareDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    switch (Telretor.Settings.GetPublisher()) {
                        case Telretor.Settings.Publisher.KETCHAPP:
                            Ketchapp.ShowSquare(x, y);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The count rises before any vendor work, so the menu, game and finish hooks treat the
        /// banner as shown after a single request. The stored action is completed by the banner
        /// load events through OnBannerSuccess or OnBannerError.
        /// </summary>
        static void ShowBanner(Action<bool> action) {
            counters.banner++;
            Ad.actions.banner = action;

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Both callbacks are stored first, because the vendor events and the timeout report
        /// through them. The first switch sends proccess(true) for FETCH_DYNAMIC, and the second
        /// starts the show. FETCH_STATIC shows without checking Available, and FETCH_NONE shows
        /// nothing but leaves the callbacks stored.
        /// </summary>
        static void ShowInterstitial(Action<bool> action, Action<bool> proccess) {
            Ad.actions.interstitial = action;
            Ad.proccess.interstitial = proccess;

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    switch (Telretor.Settings.GetInterstitialFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            if (Ad.proccess.interstitial != null) {
                                Ad.proccess.interstitial(true);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case Telretor.Settings.Vendor.IRON:
                    switch (Telretor.Settings.GetInterstitialFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            if (Ad.proccess.interstitial != null) {
                                Ad.proccess.interstitial(true);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    switch (Telretor.Settings.GetInterstitialFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            HZInterstitialAd.Show();
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            // Two sequences with the same name run side by side. One waits 10 and
                            // then reports an error. The other checks Available after a wait of 1,
                            // five times, with waits of 1 around each check. A successful check
                            // shows the ad and stops both through the shared name, so the timeout
                            // never fires. A failed check requests a load. If no check succeeds,
                            // the timeout sends false to both callbacks.
                            Telretor.Settings.GetController().Spawn(
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        OnInterstitialError();
                                    }),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                ),
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        if (Ad.Available(Type.INTERSTITIAL)) {
                                            HZInterstitialAd.Show();
                                            Telretor.Settings.GetController().StopTween("telretor.ad.interstitial");
                                        } else {
                                            Fetch(Type.INTERSTITIAL);
                                        }
                                    }),
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                )
                            );
                            break;
                        default:
                            break;
                    }
                    break;
                case Telretor.Settings.Vendor.IRON:
                    switch (Telretor.Settings.GetInterstitialFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            IronSource.Agent.showInterstitial();
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            // Same wait as the Heyzap branch, but with the IronSource show call.
                            // Here each failed check's Fetch issues loadInterstitial.
                            Telretor.Settings.GetController().Spawn(
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        OnInterstitialError();
                                    }),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                ),
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        if (Ad.Available(Type.INTERSTITIAL)) {
                                            IronSource.Agent.showInterstitial();
                                            Telretor.Settings.GetController().StopTween("telretor.ad.interstitial");
                                        } else {
                                            Fetch(Type.INTERSTITIAL);
                                        }
                                    }),
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.interstitial")
                                )
                            );
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Works like ShowInterstitial for rewarded ads. Both callbacks are stored, and
        /// proccess(true) is sent for FETCH_DYNAMIC. Then there is an immediate show for
        /// FETCH_STATIC or a timed wait for FETCH_DYNAMIC. The result arrives through the rewarded
        /// handlers attached in Connect.
        /// </summary>
        static void ShowIncentivized(Action<bool> action, Action<bool> proccess) {
            Ad.actions.incentivized = action;
            Ad.proccess.incentivized = proccess;

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    switch (Telretor.Settings.GetIncentivizedFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            if (Ad.proccess.incentivized != null) {
                                Ad.proccess.incentivized(true);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case Telretor.Settings.Vendor.IRON:
                    switch (Telretor.Settings.GetIncentivizedFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            if (Ad.proccess.incentivized != null) {
                                Ad.proccess.incentivized(true);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    switch (Telretor.Settings.GetIncentivizedFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            HZIncentivizedAd.Show();
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            // Rewarded-video version of the wait: a timeout of 10 reports
                            // OnIncentivizedError, and 5 polls fall at 1, 3, 5, 7 and 9. Both
                            // sequences use the "telretor.ad.incentivized" name that StopTween
                            // receives below.
                            Telretor.Settings.GetController().Spawn(
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        OnIncentivizedError();
                                    }),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                ),
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        // Available(INCENTIVIZED) is false unless incentivized
                                        // display is DISPLAY. With any other display setting no
                                        // check succeeds, and the timeout reports the error.
                                        if (Ad.Available(Type.INCENTIVIZED)) {
                                            HZIncentivizedAd.Show();
                                            Telretor.Settings.GetController().StopTween("telretor.ad.incentivized");
                                        } else {
                                            Fetch(Type.INCENTIVIZED);
                                        }
                                    }),
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                )
                            );
                            break;
                        default:
                            break;
                    }
                    break;
                case Telretor.Settings.Vendor.IRON:
                    switch (Telretor.Settings.GetIncentivizedFetch()) {
                        case FetchSettings.NONE:
                            break;
                        case FetchSettings.FETCH_STATIC:
                            // Shown at once, without an availability check.
                            IronSource.Agent.showRewardedVideo();
                            break;
                        case FetchSettings.FETCH_DYNAMIC:
                            Telretor.Settings.GetController().Spawn(
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 10),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        OnIncentivizedError();
                                    }),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                ),
                                Telretor.Settings.GetController().Sequence(
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Finish(Telretor.Settings.GetController(), delegate () {
                                        if (Ad.Available(Type.INCENTIVIZED)) {
                                            IronSource.Agent.showRewardedVideo();
                                            Telretor.Settings.GetController().StopTween("telretor.ad.incentivized");
                                        } else {
                                            Fetch(Type.INCENTIVIZED);
                                        }
                                    }),
                                    Tweener_Delay.Delay(Telretor.Settings.GetController(), 1),
                                    Tweener_Misc.Loops(Telretor.Settings.GetController(), 5, LoopType.Restart),
                                    Tweener_Misc.Name(Telretor.Settings.GetController(), "telretor.ad.incentivized")
                                )
                            );
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only the Heyzap branch shows anything, and no callbacks are stored for video.
        /// </summary>
        static void ShowVideo(Action<bool> action, Action<bool> proccess) {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    HZVideoAd.Show();
                    break;
                default:
                    break;
            }
        }

        static void HideMediations() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        static void HidePromotion() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    Ketchapp.HidePromotion();
                    break;
                default:
                    break;
            }
        }
        static void HideSquare() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    Ketchapp.HideSquare();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only Heyzap has a banner hide call. Disable depends on it to take the banner down.
        /// </summary>
        static void HideBanner() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    HZBannerAd.Hide();
                    break;
                default:
                    break;
            }
        }
        static void HideInterstitial() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        static void HideIncentivized() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        static void HideVideo() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }

        static void FetchPromotion() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    Ketchapp.FetchPromotion();
                    break;
                default:
                    break;
            }
        }
        static void FetchSquare() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    Ketchapp.FetchSquare();
                    break;
                default:
                    break;
            }
        }
        static void FetchBanner() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The only fetch here that makes a vendor call. Its outcome is read later through
        /// Available, or through the load-failed event wired in Connect.
        /// </summary>
        static void FetchInterstitial() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                case Telretor.Settings.Vendor.IRON:
                    IronSource.Agent.loadInterstitial();
                    break;
                default:
                    break;
            }
        }
        static void FetchIncentivized() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }
        static void FetchVideo() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Promotion and square ask the publisher, and the other types ask the SDK. Any unlisted
        /// vendor or publisher answers false.
        /// </summary>
        static bool IsPromotionAvailable() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    return Ketchapp.IsPromotionAvailable();
                default:
                    break;
            }
            return false;
        }
        static bool IsSquareAvailable() {
            switch (Telretor.Settings.GetPublisher()) {
                case Telretor.Settings.Publisher.KETCHAPP:
                    return Ketchapp.IsSquareAvailable();
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Heyzap answers true without asking the SDK, and every other vendor answers false.
        /// </summary>
        static bool IsBannerAvailable() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    return true;
                default:
                    break;
            }
            return false;
        }
        static bool IsInterstitialAvailable() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    return HZInterstitialAd.IsAvailable();
                case Telretor.Settings.Vendor.IRON:
                    return IronSource.Agent.isInterstitialReady();
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Gated by the incentivized display setting before the vendor is asked, so NONE reports
        /// false even when an ad is loaded.
        /// </summary>
        static bool IsIncentivizedAvailable() {
            switch (Telretor.Settings.GetIncentivizedDisplay()) {
                case DisplaySettings.NONE:
                    break;
                case DisplaySettings.DISPLAY:
                    switch (Telretor.Settings.GetVendor()) {
                        case Telretor.Settings.Vendor.HEYZAP:
                            return HZIncentivizedAd.IsAvailable();
                        case Telretor.Settings.Vendor.IRON:
                            return IronSource.Agent.isRewardedVideoAvailable();
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Only Heyzap is asked, and every other vendor reports no video.
        /// </summary>
        static bool IsVideoAvailable() {
            switch (Telretor.Settings.GetVendor()) {
                case Telretor.Settings.Vendor.HEYZAP:
                    return HZVideoAd.IsAvailable();
                default:
                    break;
            }
            return false;
        }
    }
}

/*
 * Runs the Ad calls through their public entry points and checks the order and values of the
 * callbacks they make. Each test picks a vendor with Connect and sets off ads with Finish, Show or
 * OnMenu. Every callback is recorded as a text line in answers, so one Assert.Equal compares both
 * order and arguments. Waits that span frames are moved forward with Seconds, which steps the stub
 * loop at 60 frames a second. The constructor rebuilds the scene and the default ad settings
 * before each test, because xUnit creates a new instance for every test.
 */
using System.Collections.Generic;
using Heyzap;
using Telretor.Audio;
using Telretor.Platform;
using UnityEngine;
using Xunit;

namespace Telretor.Tests
{
    /// <summary>
    /// Ad's rules through its own public calls, in a small scene: the settings object and the
    /// controller node that the dynamic waits run on, with the loop stepping frames.
    /// </summary>
    public class Ads
    {
        readonly Settings settings;
        /// <summary>
        /// Each callback adds one line made of a label and its arguments, such as "action True", so
        /// the expected arrays show both which callback ran and in what order.
        /// </summary>
        readonly List<string> answers = new List<string>();

        /// <summary>
        /// Resets the game and, through Frame.Clear, destroys every object and drops coroutines,
        /// contacts and any changed timeScale. It then builds the settings object and the
        /// controller node; tests adjust these settings before they call Connect.
        /// </summary>
        public Ads()
        {
            Game.Fresh();
            Frame.Clear();
            settings = new GameObject("settings").AddComponent<Settings>();
            settings.controller = new GameObject("controller").AddComponent<Node>();
            // Starting values: an interstitial with display STATIC, fetch FETCH_STATIC and
            // frequency 2, and a rewarded video with display DISPLAY and fetch FETCH_STATIC. Tests
            // that need a show on the first Finish lower the frequency to 1.
            settings.ads.interstitial = new Ad.InterstitialSettings { display = Ad.InterstitialDisplaySettings.STATIC, fetch = Ad.FetchSettings.FETCH_STATIC, frequency = 2 };
            settings.ads.incentivized = new Ad.IncentivizedSettings { display = Ad.DisplaySettings.DISPLAY, fetch = Ad.FetchSettings.FETCH_STATIC };
        }

        /// <summary>
        /// The vendor is stored before Ad.Connect so that the connection is made for that vendor.
        /// </summary>
        void Connect(Settings.Vendor vendor)
        {
            settings.vendor = vendor;
            Ad.Connect();
        }

        void Finish()
        {
            // Registers both finish callbacks at once; the first is recorded as "action" and the
            // second as "proccess", which tells them apart in the expected lists.
            Ad.OnFinish(s => answers.Add("action " + s), s => answers.Add("proccess " + s));
        }

        /// <summary>
        /// Each step is 1/60 of a second before Time.timeScale is applied. For example,
        /// Seconds(9.9) runs 594 steps, and a following Seconds(0.2) runs 12 more, which brings the
        /// total to 10.1 seconds.
        /// </summary>
        static void Seconds(double seconds)
        {
            for (int i = 0; i < seconds * 60; i++) Frame.Step(1f / 60);
        }

        [Fact]
        public void AHeyzapInterstitialPausesTheSoundWhileItsAudioPlays()
        {
            // Frequency 1 makes the first Finish show the interstitial.
            settings.ads.interstitial.frequency = 1;
            Connect(Settings.Vendor.HEYZAP);
            AudioSource song = new GameObject("song").AddComponent<AudioSource>();
            song.Play();
            AdDisplayListener ad = HZInterstitialAd.listener;
            // Calls the listener that Ad installed first, then records the state with the
            // timeScale and playing flag that result from it; "show 0 True" means time is stopped
            // while the song still plays.
            HZInterstitialAd.listener = (state, tag) => { ad(state, tag); answers.Add(state + " " + Time.timeScale + " " + song.isPlaying); };
            Finish();

            // Both finish callbacks are recorded before the listener states. The audio is paused
            // only between audio_starting and audio_finished, and time runs again from
            // audio_finished on.
            Assert.Equal(new[] { "action True", "proccess False", "show 0 True", "audio_starting 0 False", "audio_finished 1 True", "hide 1 True" }, answers);
        }

        [Fact]
        public void AStaticInterstitialThatIsNotReadyIsFetchedAndShownOnTheNextFinish()
        {
            Connect(Settings.Vendor.IRON);
            // With the interstitial not ready, the first two Finishes answer only false and keep
            // counting.
            IronSource.interstitialReady = false;
            AudioSource song = new GameObject("song").AddComponent<AudioSource>();
            song.Play();
            Finish();
            Finish();

            Assert.Equal(new[] { "action False", "action False" }, answers);
            // The counter has reached 2 and the interstitial has been fetched in the meantime. The
            // third Finish therefore shows it, clears the counter and leaves the song playing.
            Assert.Equal(2, Ad.counters.interstitial);
            Assert.True(IronSource.Agent.isInterstitialReady());
            Finish();
            Assert.Equal(new[] { "action False", "action False", "action True", "proccess False" }, answers);
            Assert.Equal(0, Ad.counters.interstitial);
            Assert.True(song.isPlaying);
        }

        [Fact]
        public void ADynamicWaitPollsUntilTheTimeoutAtTen()
        {
            settings.ads.interstitial.fetch = Ad.FetchSettings.FETCH_DYNAMIC;
            Connect(Settings.Vendor.HEYZAP);
            // With Heyzap not started, the dynamic wait runs until its timeout.
            HeyzapAds.started = false;
            Finish();
            // The second Finish comes while the first one is still waiting and adds no answer,
            // either now or after the timeout.
            Finish();
            Assert.Equal(new[] { "action False", "proccess True" }, answers);

            // After 594 frames (9.9 s) the wait is still running. The 12 further frames pass the
            // 10-second timeout, which answers false to both callbacks and resets the counter.
            Seconds(9.9);
            Assert.Equal(2, answers.Count);
            Seconds(0.2);
            Assert.Equal(new[] { "action False", "proccess True", "action False", "proccess False" }, answers);
            Assert.Equal(0, Ad.counters.interstitial);
        }

        [Fact]
        public void ADynamicWaitShowsAtTheFirstReadyPollWithTimeAndAudioPaused()
        {
            settings.ads.interstitial.fetch = Ad.FetchSettings.FETCH_DYNAMIC;
            settings.ads.interstitial.frequency = 1;
            Connect(Settings.Vendor.IRON);
            IronSource.interstitialReady = false;
            AudioSource song = new GameObject("song").AddComponent<AudioSource>();
            song.Play();
            float time = -1;
            bool playing = true;
            // Uses one callback only; it notes the timeScale and whether the song plays at the
            // moment the callback runs.
            Ad.OnFinish(s => { answers.Add("action " + s); time = Time.timeScale; playing = song.isPlaying; });

            // Nothing is answered within 120 frames. Within 66 more the ad is shown: time is
            // stopped and the song paused during the callback, and timeScale is back at 1
            // afterwards.
            Seconds(2);
            Assert.Empty(answers);
            Seconds(1.1);
            Assert.Equal(new[] { "action True" }, answers);
            Assert.Equal(0f, time);
            Assert.False(playing);
            Assert.Equal(1f, Time.timeScale);
            // Eight more seconds take the total past ten without a second answer, so a wait that
            // has shown its ad answers only once.
            Seconds(8);
            Assert.Single(answers);
        }

        [Fact]
        public void AnIronSourceRewardedVideoGivesTheSoundBackWhenClosed()
        {
            Connect(Settings.Vendor.IRON);
            AudioSource song = new GameObject("song").AddComponent<AudioSource>();
            song.Play();
            // The callback sees a true reward while the song is paused; once it returns, the sound
            // and a timeScale of 1 are back.
            Ad.Show(Ad.Type.INCENTIVIZED, s => answers.Add("incentivized " + s + " " + song.isPlaying));

            Assert.Equal(new[] { "incentivized True False" }, answers);
            Assert.True(song.isPlaying);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void RewardedVideosPlayWhenAdsAreDisabledAndTheStateIsSaved()
        {
            Connect(Settings.Vendor.HEYZAP);
            // Disable stores 1 under states.ad, and Enable stores 0 again.
            Ad.Disable();
            Assert.Equal(1, Storage.GetInt("states.ad"));
            // While ads are disabled, the interstitial Show gives no answer at all and the
            // rewarded video still answers true. Finish answers only its first callback, with
            // false.
            Ad.Show(Ad.Type.INTERSTITIAL, s => answers.Add("interstitial " + s));
            Ad.Show(Ad.Type.INCENTIVIZED, s => answers.Add("incentivized " + s));
            Finish();
            Ad.Enable();

            Assert.Equal(new[] { "incentivized True", "action False" }, answers);
            Assert.Equal(0, Storage.GetInt("states.ad"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void OfflineEveryShowAnswersFalse()
        {
            Connect(Settings.Vendor.IRON);
            // Reachability is set back before the asserts, so a failing assert cannot leave later
            // tests offline.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            Ad.Show(Ad.Type.INCENTIVIZED, s => answers.Add("incentivized " + s));
            Ad.Show(Ad.Type.INTERSTITIAL, s => answers.Add("interstitial " + s));
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            Assert.Equal(new[] { "incentivized False", "interstitial False" }, answers);
        }

        [Fact]
        public void TheSquareIsFetchedOneFinishEarlyAndTheBannerShownOncePerConnect()
        {
            // The square comes every third Finish, and the banner is shown statically.
            settings.ads.square = new Ad.SquareSettings { display = Ad.DisplaySettings.DISPLAY, frequency = 3 };
            settings.ads.banner = new Ad.BannerSettings { display = Ad.BannerDisplaySettings.STATIC };
            Connect(Settings.Vendor.HEYZAP);
            Ketchapp.square = false;
            // Two menu visits after a single Connect show the banner only once.
            Ad.OnMenu();
            Ad.OnMenu();
            Assert.Equal(1, Ad.counters.banner);

            // The square is fetched at the second Finish but cannot be displayed until the third,
            // which also resets its counter.
            Finish();
            Assert.False(Ketchapp.square);
            Finish();
            Assert.True(Ketchapp.square);
            Assert.False(Ad.Display(Ad.Type.SQUARE));
            Finish();
            Assert.Equal(0, Ad.counters.square);
            Assert.True(Ad.Display(Ad.Type.SQUARE));
        }
    }
}

// Stand-in for the IronSource ad SDK: the interstitial is ready after loadInterstitial, the
// rewarded video once init named its unit; shows raise the static events. Each call is logged.
using System;
using UnityEngine;

public class IronSource {
    public static readonly IronSource Agent = new IronSource();
    public static bool interstitialReady;
    public static bool rewardedVideoAvailable;

    public static string unityVersion() {
        Debug.Log("IronSource: unity version");
        // Gives an empty string, unlike IronSource, which gives its plugin version.
        return "";
    }
    public void reportAppStarted() { Debug.Log("IronSource: report app started"); }
    public string getAdvertiserId() {
        Debug.Log("IronSource: get advertiser id");
        // Gives an empty string, unlike IronSource, which gives the device advertising id.
        return "";
    }
    public void validateIntegration() { Debug.Log("IronSource: validate integration"); }
    public void setUserId(string id) { Debug.Log("IronSource: set user id " + id); }
    public void init(string key, params string[] units) {
        Debug.Log("IronSource: init " + key + " " + string.Join(",", units));
        if (Array.IndexOf(units, IronSourceAdUnits.REWARDED_VIDEO) >= 0) {
            rewardedVideoAvailable = true;
        }
    }
    public void loadInterstitial() {
        Debug.Log("IronSource: load interstitial");
        interstitialReady = true;
        // The ready event runs inside this call, while IronSource loads in the background and
        // raises it later.
        IronSourceEvents.InterstitialReady();
    }
    public bool isInterstitialReady() {
        Debug.Log("IronSource: interstitial ready " + interstitialReady);
        return interstitialReady;
    }
    public void showInterstitial() {
        Debug.Log("IronSource: show interstitial");
        bool ready = interstitialReady;
        // Used up before the events run, so a reload asked for by a handler stays ready.
        interstitialReady = false;
        IronSourceEvents.ShowInterstitial(ready);
    }
    public bool isRewardedVideoAvailable() {
        Debug.Log("IronSource: rewarded video available " + rewardedVideoAvailable);
        return rewardedVideoAvailable;
    }
    public void showRewardedVideo() {
        Debug.Log("IronSource: show rewarded video");
        // The events run inside this call in a fixed order, while the SDK raises them later, and
        // its rewarded event may come after the closed one.
        IronSourceEvents.ShowRewardedVideo(rewardedVideoAvailable);
    }
}

public class IronSourceConfig {
    public static readonly IronSourceConfig Instance = new IronSourceConfig();

    public void setClientSideCallbacks(bool value) { Debug.Log("IronSource: client side callbacks " + value); }
}

public static class IronSourceAdUnits {
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError {
    public readonly int code;
    public readonly string description;

    public IronSourceError(int code, string description) {
        this.code = code;
        this.description = description;
    }
    public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement {
    public readonly string name;

    public IronSourcePlacement(string name) { this.name = name; }
    public override string ToString() { return name; }
}

// Banners, load failures and clicks never happen here, so those events are never raised.
#pragma warning disable CS0067
public static class IronSourceEvents {
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
#pragma warning restore CS0067

    internal static void InterstitialReady() { onInterstitialAdReadyEvent?.Invoke(); }
    internal static void ShowInterstitial(bool ready) {
        if (!ready) {
            onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "no interstitial loaded"));
            return;
        }
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }
    internal static void ShowRewardedVideo(bool available) {
        if (!available) {
            onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError(509, "no rewarded video"));
            return;
        }
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo"));
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

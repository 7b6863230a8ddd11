// Stand-in for the Heyzap ad network SDK. Nothing is fetched or shown: started, interstitials are
// available; a fetched rewarded video stays available. Show() never calls a listener from inside
// itself: "show" comes on the next frame and "hide" about one unscaled second later.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        /// <summary>
        /// Options is ignored and nothing is contacted, whereas the real SDK starts its ad networks
        /// here.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            started = true;
            Console.WriteLine("[ads] network started for publisher " + publisherId);
        }

        /// <summary>
        /// Consent is only printed and is not passed to any ad network as the real SDK does.
        /// </summary>
        public static void SetGdprConsent(bool consent) => Console.WriteLine("[ads] GDPR consent = " + consent);
        public static void ShowMediationTestSuite() => Console.WriteLine("[ads] mediation test suite shown");

        internal static void Reset()
        {
            started = false;
            HZBannerAd.Reset();
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
        }
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        public static bool IsShowing { get; private set; }

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
            Console.WriteLine("[ads] banner listener set");
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            IsShowing = true;
            Console.WriteLine("[ads] banner shown at " + options.Position);
            EngineHost.Later(0f, () => listener?.Invoke("loaded", "default"));
        }

        public static void Destroy()
        {
            IsShowing = false;
            Console.WriteLine("[ads] banner destroyed");
        }

        internal static void Reset() { listener = null; IsShowing = false; }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
            Console.WriteLine("[ads] interstitial listener set");
        }
        public static bool IsAvailable()
        {
            Console.WriteLine("[ads] interstitial available = " + HeyzapAds.started);
            return HeyzapAds.started;
        }

        public static void Show()
        {
            Console.WriteLine("[ads] interstitial shown");
            EngineHost.Later(0f, () => listener?.Invoke("show", "default"));
            EngineHost.Later(1f, () => { Console.WriteLine("[ads] interstitial closed"); listener?.Invoke("hide", "default"); });
        }

        internal static void Reset() => listener = null;
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool fetched, closeEarly;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
            Console.WriteLine("[ads] rewarded video listener set");
        }

        public static void Fetch()
        {
            fetched = true;
            Console.WriteLine("[ads] rewarded video fetched");
        }

        public static bool IsAvailable()
        {
            Console.WriteLine("[ads] rewarded video available = " + fetched);
            return fetched;
        }

        /// <summary>The host's `skipad`: the next rewarded video is closed before it completes.</summary>
        public static void CloseNextEarly() => closeEarly = true;

        public static void Show()
        {
            bool complete = !closeEarly;
            closeEarly = false;
            Console.WriteLine("[ads] rewarded video shown");
            EngineHost.Later(0f, () => listener?.Invoke("show", "default"));
            EngineHost.Later(1f, () =>
            {
                Console.WriteLine(complete ? "[ads] rewarded video completed" : "[ads] rewarded video closed early");
                listener?.Invoke(complete ? "incentivized_result_complete" : "incentivized_result_incomplete", "default");
                listener?.Invoke("hide", "default");
            });
        }

        internal static void Reset() { listener = null; fetched = closeEarly = false; }
    }
}

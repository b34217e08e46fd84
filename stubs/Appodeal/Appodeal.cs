// Stand-in for the Appodeal ad SDK: no ad network; a cached ad "loads" at once and a show calls
// the listeners back in the order the SDK does, pausing and resuming the app around a video.
using System;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;
        public const int BANNER_TOP = 16;
        public const int REWARDED_VIDEO = 128;

        // Set by a test to make nothing load (no fill).
        public static bool NoFill;

        private static int initialized, loaded;
        private static IRewardedVideoAdListener rewarded;
        private static IInterstitialAdListener interstitial;
        private static IBannerAdListener banner;

        public static void disableLocationPermissionCheck() { }

        public static void initialize(string appKey, int adTypes) { initialized |= adTypes; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
        public static void setBannerCallbacks(IBannerAdListener listener) { banner = listener; }

        public static void cache(int adTypes)
        {
            adTypes &= initialized;
            if (NoFill || adTypes == 0) return;
            loaded |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0 && rewarded != null) rewarded.onRewardedVideoLoaded();
            if ((adTypes & INTERSTITIAL) != 0 && interstitial != null) interstitial.onInterstitialLoaded(false);
        }

        public static bool isLoaded(int adTypes) { return !NoFill && (loaded & adTypes) != 0; }

        // A video must have been cached, and the next one loads at once after a show (the SDK's
        // auto-cache); interstitials and banners show whenever their type was initialized.
        public static bool show(int adTypes)
        {
            string name = adTypes == REWARDED_VIDEO ? "REWARDED_VIDEO" : adTypes == INTERSTITIAL ? "INTERSTITIAL"
                : (adTypes & (BANNER | BANNER_BOTTOM | BANNER_TOP)) != 0 ? "BANNER_BOTTOM" : adTypes.ToString();
            bool ok = !NoFill && (adTypes & initialized) != 0 && (adTypes != REWARDED_VIDEO || isLoaded(REWARDED_VIDEO));
            Console.WriteLine("Appodeal: show " + name + (ok ? "" : " (not loaded)"));
            if (!ok) return false;
            if (adTypes == REWARDED_VIDEO)
            {
                // The video plays in the SDK's own full-screen activity, so the app pauses before it
                // and resumes once it is closed.
                EngineHost.Pause(true);
                if (rewarded != null)
                {
                    rewarded.onRewardedVideoShown();
                    rewarded.onRewardedVideoFinished(1, "reward");
                    rewarded.onRewardedVideoClosed(true);
                }
                EngineHost.Pause(false);
            }
            else if (adTypes == INTERSTITIAL)
            {
                if (interstitial != null) { interstitial.onInterstitialShown(); interstitial.onInterstitialClosed(); }
            }
            else if (banner != null) banner.onBannerShown();
            return true;
        }

        // Only banners can be hidden; the hide is printed as a show is.
        public static void hide(int adTypes) { Console.WriteLine("Appodeal: hide BANNER_BOTTOM"); }
    }
}

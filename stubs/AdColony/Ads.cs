// Stand-in for the AdColony SDK (AdColony), beside the enums vendored in src/AdColony/AdColony.cs: only what the game calls. A requested ad loads on a later frame; a shown ad grants its reward on a later frame. Showing and the reward go to the log.
using System;
using Firebase;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
        public string UserId { get; set; }
        public AdOrientationType AdOrientation { get; set; }
        public bool GdprRequired { get; set; }
        public string GdprConsentString { get; set; }
    }

    public class AdMetadata
    {
    }

    public class AdOptions
    {
        public bool ShowPrePopup { get; set; }
        public bool ShowPostPopup { get; set; }
        public AdMetadata Metadata { get; set; }
    }

    public class InterstitialAd
    {
        public string ZoneId { get; }
        public bool Expired { get; internal set; }

        internal InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        static Ads() { EngineLoop.Resetting += () => { OnRequestInterstitial = null; OnExpiring = null; OnRewardGranted = null; }; }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Debug.Log("[AdColony] Configure " + appId + " zones " + string.Join(",", zoneIds));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            StubFrames.Later(() => OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId)));
        }

        /// <summary>An ad plays once: it expires when shown and its zone's reward follows on a later frame.</summary>
        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired) return;
            ad.Expired = true;
            Debug.Log("[AdColony] ShowAd " + ad.ZoneId);
            StubFrames.Later(() =>
            {
                Debug.Log("[AdColony] closed " + ad.ZoneId + ", reward granted");
                OnRewardGranted?.Invoke(ad.ZoneId, true, string.Empty, 1);
            });
        }
    }
}

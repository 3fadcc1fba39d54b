// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), beside the parts vendored in src/GoogleMobileAds: only what the game calls. Units load at once; a shown ad reports on later frames. Showing, hiding and closing go to the log.
using System;
using Firebase;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        BottomRight
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(50);
        public static readonly AdSize SmartBanner = new AdSize(50);

        internal readonly int Height;

        AdSize(int height)
        {
            Height = height;
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[GoogleMobileAds] Initialize " + appId);
        }
    }

    public class BannerView
    {
        readonly AdSize size;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            size = adSize;
        }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds here, one frame later, so OnAdFailedToLoad is never raised;
            // the real SDK raises it when no ad can be served.
            StubFrames.Later(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show()
        {
            Debug.Log("[GoogleMobileAds] banner shown");
        }

        public void Hide()
        {
            Debug.Log("[GoogleMobileAds] banner hidden");
        }

        public float GetHeightInPixels()
        {
            // Both sizes give a fixed 50 here, with no scaling for screen density; on a device the
            // height is in real pixels and a smart banner's height depends on the screen.
            return size.Height;
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[GoogleMobileAds] interstitial shown");
            StubFrames.Later(() =>
            {
                Debug.Log("[GoogleMobileAds] interstitial closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        static RewardBasedVideoAd() { EngineLoop.Resetting += () => instance = null; }
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        /// <summary>The video plays to its end: rewarded, then closed, each on a later frame.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[GoogleMobileAds] rewarded video shown");
            StubFrames.Later(() =>
            {
                Debug.Log("[GoogleMobileAds] rewarded video rewarded");
                OnAdRewarded?.Invoke(this, new Reward());
                StubFrames.Later(() =>
                {
                    Debug.Log("[GoogleMobileAds] rewarded video closed");
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                });
            });
        }
    }
}

/*
 * Wraps a Google Mobile Ads BannerView, anchored bottom-right, as an AdUnit whose id is
 * "admobSmart" or "admobClassic" by banner size rather than the AdMob unit id. Loading starts
 * after RENEW_DELAY, and the first loaded ad is hidden at once, so the banner appears only through
 * Show. Size reports the pixel height only while the banner is shown.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using Assets.Main.src.app.model.server;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.app.components.ads
{
    public class AdMobBanner : AdUnit
    {
        const float RENEW_DELAY = 10;

        private const string SMART = "admobSmart";
        private const string CLASSIC = "admobClassic";

        BannerView m_Banner;

        bool isLoaded = false;
        bool isShowed = false;
        bool isLoading = false;
        bool isInitialized = false;

        /// <summary>
        /// For example, AdSize.Banner gives the id "admobClassic", which is the id a server banner
        /// setting must name for Banner to keep this unit.
        /// </summary>
        public AdMobBanner(string adUnitId, AdSize adSize) : base(adSize == AdSize.SmartBanner ? SMART : CLASSIC)
        {
            m_Banner = new BannerView(adUnitId, adSize, AdPosition.BottomRight);
            m_Banner.OnAdLoaded += this.HandleOnAdLoaded;
            m_Banner.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

            TryLoad();
        }

        void HandleOnAdLoaded(object sender, EventArgs args)
        {
            // A BannerView displays itself when its ad loads, so the first load is hidden and
            // visibility is left to Show.
            if(!isInitialized)
            {
                Hide();
                isInitialized = true;
            }

            isLoaded = true;
        }

        void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            isLoaded = false;
        }

        public void TryLoad()
        {
            // isLoading keeps repeated calls from queueing more than one delayed Load.
            if(!isLoading && !IsReady())
            {
                isLoading = true;

                CallBackManager.Instance.AddCallBack(RENEW_DELAY, () => { Load(); isLoading = false; });
            }
        }

        public override bool IsReady()
        {
            return !m_Banner.IsNullOrDestroyed() && isLoaded == true;
        }

        public override void Load()
        {
            if (!m_Banner.IsNullOrDestroyed())
            {
                // isLoaded stays true after a success until a load fails, so a loaded banner is
                // not requested again.
                if (!isLoaded)
                {
                    m_Banner.LoadAd(new AdRequest.Builder().Build());
                }
            }
            else
            {
                Debug.LogError("m_Banner IsNullOrDestroyed!");
            }
        }

        public override bool Show()
        {
            if (IsReady())
            {
                m_Banner.Show();
                isShowed = true;
                return true;
            }
            else
            {
                Load();
            }

            return false;
        }

        public override void Hide()
        {
            isShowed = false;

            m_Banner.Hide();
        }



        public override int Size()
        {
            if(!IsVisible())
            {
                return 0;
            }

            return (int)m_Banner.GetHeightInPixels();
        }

        public bool IsVisible()
        {
            return !m_Banner.IsNullOrDestroyed() && isShowed;
        }
    }
}

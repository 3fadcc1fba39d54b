/*
 * Wraps a Google Mobile Ads interstitial as an AdUnit. The constructor does not load, so the first
 * request comes from Load or from a Show that finds nothing ready. After each close, a new load is
 * scheduled with a delay of 5 if none is ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.app.components.ads
{
    public class AdMobInterest : AdUnit
    {
        private InterstitialAd m_AdmobIterestial;
        public AdMobInterest(string adUnitId, string unitType) : base(unitType)
        {
            m_AdmobIterestial = new InterstitialAd(adUnitId);
            m_AdmobIterestial.OnAdClosed += this.HandleInterstitialClosed;
        }

        public override bool IsReady()
        {
            return m_AdmobIterestial.IsLoaded();
        }

        public override void Load()
        {
            m_AdmobIterestial.LoadAd(new AdRequest.Builder().Build());
        }

        public override bool Show()
        {
            if (IsReady())
            {

                m_AdmobIterestial.Show();

                return true;
            }
            else
            {
                // Starting the load here lets a later Show succeed while this one returns false.
                Load();
            }

            return false;
        }

        void HandleInterstitialClosed(object sender, EventArgs e)
        {
            if(!IsReady())
            {
                CallBackManager.Instance.AddCallBack(5, Load);
            }
            
        }
    }
}

/*
 * Wraps one AdColony zone as a rewarded AdUnit. The constructor subscribes to AdColony's shared
 * events, keeps the ad delivered for its own zone and re-requests when that ad expires. A reward
 * event for the zone becomes SIGNAL_VIDEO_RESAULT. Every handler filters by zone id because the
 * events fire for all zones.
 */
using System;
using AdColony;

namespace Assets.Main.src.app.components.ads
{
    public class AdAdcolonyRewarded : AdUnit
    {
        private InterstitialAd loadedAd;
        private String zoneId;
        public AdAdcolonyRewarded(String id, string unitType) : base(unitType)
        {
            zoneId = id;

            Ads.OnRequestInterstitial += ad =>
            {
                if (ad.ZoneId == id)
                {
                    loadedAd = ad;
                }
            };
            Ads.OnExpiring += ad => {
                if (ad.ZoneId == id)
                {
                    LoadAd();
                }
            };
            Ads.OnRewardGranted += OnReward;

            LoadAd();
        }

        /// <summary>
        /// Rewards for other zones are ignored; the success flag becomes the signal value.
        /// </summary>
        private void OnReward(string zone, bool success, string name, int amount)
        {
            if(zoneId == zone)
            {
                OnVideoResultAdColony(success, zone, amount);
            }
        }

        public bool ShowAd()
        {
            if (IsAdReady())
            {
                Ads.ShowAd(loadedAd);
                return true;
            }
            LoadAd();
            return false;
        }

        public void LoadAd()
        {
            if (!IsAdReady())
            {
                Ads.RequestInterstitialAd(zoneId, null);
            }
        }

        /// <summary>
        /// Ready means an ad has been delivered for this zone and AdColony has not marked it
        /// expired.
        /// </summary>
        public bool IsAdReady()
        {
            return loadedAd != null && !loadedAd.Expired;
        }

        public override bool IsReady()
        {
            return IsAdReady();
        }

        public override void Load()
        {
            LoadAd();
        }

        /// <summary>
        /// Unlike ShowAd, this returns false without requesting a new ad when nothing is ready.
        /// </summary>
        public override bool Show()
        {
            if (IsReady())
            {
                ShowAd();
                return true;

            }
            return false;
        }

        private void OnVideoResultAdColony(bool success, string name, int amount)
        {
            SIGNAL_VIDEO_RESAULT.Dispatch(success);
        }
    }

}

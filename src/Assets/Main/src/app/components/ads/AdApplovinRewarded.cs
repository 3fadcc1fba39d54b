/*
 * Adapts AppLovin's rewarded interstitial to AdUnit, loading through a delayed callback and
 * turning the SDK's event strings into SIGNAL_VIDEO_RESAULT.
 */
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model.server;

using UnityEngine;

namespace Assets.Main.src.app.components.ads
{
    public class AdApplovinRewarded : AdUnit
    {
        public AdApplovinRewarded(string unitType) : base(unitType)
        {
        }

        public override bool IsReady()
        {
            return AppLovin.IsIncentInterstitialReady();
        }

        public override void Load()
        {
            // The request is only scheduled, after a delay of 4, so IsReady stays false right
            // after Load.
            CallBackManager.Instance.AddCallBack(4, ()=> AppLovin.LoadRewardedInterstitial());
        }

        public override bool Show()
        {
            if (IsReady())
            {
                AppLovin.ShowRewardedInterstitial();

                Load();

                return true;
            }
            else
            {
                Load();

            }

            return false;
        }

        /// <summary>
        /// Event names are matched by substring in this order. A hidden rewarded ad dispatches true
        /// and reloads at once, and a failed load retries. Reward approval does nothing, and no
        /// false is dispatched here.
        /// </summary>
        public void _OnVideoResultAdApplovin(string eventName)
        {
            if (eventName.Contains("REWARDAPPROVEDINFO"))
            {
            }
            else if (eventName.Contains("HIDDENREWARDED"))
            {
                SIGNAL_VIDEO_RESAULT.Dispatch(true);
                AppLovin.LoadRewardedInterstitial();
            }
            else if (eventName.Contains("LOADREWARDEDFAILED"))
            {
                AppLovin.LoadRewardedInterstitial();
            }

        }

    }
}

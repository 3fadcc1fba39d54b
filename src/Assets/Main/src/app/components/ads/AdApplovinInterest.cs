/*
 * Adapts AppLovin's single preloaded interstitial to AdUnit, with readiness taken from the SDK's
 * preload state. Show either plays the ad and schedules the next preload after a delay of 5f, or
 * starts a preload and returns false so a caller can fall through to another unit.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model.server;

namespace Assets.Main.src.app.components.ads
{
    public class AdApplovinInterest : AdUnit
    {
        public AdApplovinInterest(string unitType) : base(unitType)
        {
        }

        public override bool IsReady()
        {
            return AppLovin.HasPreloadedInterstitial();
        }

        public override void Load()
        {
            AppLovin.PreloadInterstitial();
        }

        public override bool Show()
        {
            if (IsReady())
            {
                AppLovin.ShowInterstitial();
                CallBackManager.Instance.AddCallBack(5f, Load);
                return true;
            }
            else
            {
                Load();
            }

            return false;
        }

    }

}

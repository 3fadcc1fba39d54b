/*
 * Wraps the AdMob rewarded-video client as an AdUnit. Show marks the unit as showing, the reward
 * event marks it rewarded, and the close event reads that mark to decide whether to dispatch true,
 * then resets it and queues a reload.
 */
namespace Assets.Main.src.app.components.ads
{
    using Assets.External_Assets.Utils.time;
    using GoogleMobileAds.Api;
    using System;

    public class AdMobRewarded : AdUnit
    {
        /// <summary>
        /// Holds one of the three constants below and starts at ADMOB_CLOSE, since this field and
        /// that constant both default to zero.
        /// </summary>
        private int m_AdmobRewardedState;
        private readonly int ADMOB_REWARDED = 1;
        private readonly int ADMOB_SHOWING = 2;
        private readonly int ADMOB_CLOSE;

        private RewardBasedVideoAd m_RewardBasedVideoAdClient;
        private string m_AdId; 

        public AdMobRewarded(string adUnitId, string unitType) : base(unitType)
        {
            this.m_AdId = adUnitId;
            this.m_RewardBasedVideoAdClient = RewardBasedVideoAd.Instance;
            this.m_RewardBasedVideoAdClient.OnAdRewarded += new EventHandler<Reward>(this.HandleRewardBasedVideoRewarded);
            this.m_RewardBasedVideoAdClient.OnAdClosed += new EventHandler<EventArgs>(this.HandleRewardBasedVideoClosed); 
        }

        private void HandleRewardBasedVideoRewarded(object sender, Reward args)
        {
            this.m_AdmobRewardedState = this.ADMOB_REWARDED;
        }

        public override bool IsReady()
        {
            return this.m_RewardBasedVideoAdClient.IsLoaded();
        }

        public override void Load()
        {
            this.m_RewardBasedVideoAdClient.LoadAd(new AdRequest.Builder().Build(), this.m_AdId);
        }

        public override bool Show()
        {
            if (this.IsReady())
            {
                this.m_AdmobRewardedState = this.ADMOB_SHOWING;
                this.m_RewardBasedVideoAdClient.Show();

                return true;
            }

            // With nothing loaded, a load is started so a later call can succeed, but this call
            // still returns false.
            this.Load();

            return false;
        }

        private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
        {
            // This branch runs only if a reward arrived after Show; if the ad is closed early, the
            // state stays ADMOB_SHOWING and nothing is dispatched.
            if (this.m_AdmobRewardedState == this.ADMOB_REWARDED)
            {
                CallBackManager.Instance.AddCallBack(0.5f, () => 
                {
                    this.SIGNAL_VIDEO_RESAULT.Dispatch(true);
                });
            }

            this.m_AdmobRewardedState = this.ADMOB_CLOSE;

            // Queues the next load two seconds after close, whether or not a reward was earned.
            CallBackManager.Instance.AddCallBack(2f, this.Load);
        }
    }
}

/*
 * Uses the same defaults, history rules and payment table as RideControlerForNewEco. Only
 * onboarding differs: RTP is held at 0.93 for the first three sessions. Its constructor likewise
 * writes the shared static clamp of 0.97.
 */
namespace Assets.Main.src.app.components.ride
{
    using System;
    using Assets.Main.src.app.model;

    public class RideControlerForOldEco : RideControler
    {
        public RideControlerForOldEco()
        {
            RTP_DEFAULT_TO_HISTORY = 0.9d;
            UPPER_LIMIT_FOR_AVGRTP = 0.97d;
        }

        /// <summary>
        /// The 0.95 limit branch can be reached only because the clamp used by GetAvgRTP is above
        /// 0.95.
        /// </summary>
        protected override void SetConditionsForRTP(PlayerRideVO rideVo, int playerLevel, int definedProgress, bool payer, double avRTPn)
        {
            rideVo.RTP = 0.9d;
            rideVo.ConditionForRTP = string.Empty;

            if (rideVo.Stats.RetentionDelay > 0 && rideVo.Stats.RetentionDelayAction && rideVo.Stats.PlayerActivityLastWeek < rideVo.Stats.PlayerActivity)
            {
                rideVo.RTP = 0.96d;
                rideVo.Stats.RetentionDelayAction = false;
                rideVo.ConditionForRTP = "retention_delay_boost";
            }
            else if (avRTPn < 0.9d)
            {
                rideVo.RTP = 0.95d;
                rideVo.ConditionForRTP = "rtp_history_boost";
            }
            else if (avRTPn > 0.95d)
            {
                rideVo.RTP = 0;
                rideVo.ConditionForRTP = "rtp_history_limit";
            }
        }

        /// <summary>
        /// For example, the third and later payments with RTP 0.85 give 0.88, raised to 0.90.
        /// </summary>
        protected override double GetPaymentRTP(PlayerRideVO rideVo)
        {
            double RTP = rideVo.RTP;
            int paymentCount = rideVo.PaymentCountGlobal;

            double RTP_min = 1 - (1 - RTP) / 1.25d;
            double RTP_max = 0.98d;
            if (paymentCount == 1)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.95d, RTP_min));
            }

            if (paymentCount == 2)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount > 2)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.90d, RTP_min));
            }

            Log.Debug("Payment - menim RTP", RTP, RTP_min);
            return RTP;
        }

        /// <summary>
        /// GameSession has already been incremented for the current session, so these checks cover
        /// sessions 1, 2 and 3.
        /// </summary>
        protected override void OverrideRTPInOnboarding(PlayerRideVO rideVo, int playerLevel)
        {
            if (rideVo.Stats.GameSession == 1)
            {
                rideVo.RTP = 0.93d;
                rideVo.ConditionForRTP = "onboarding";
            }

            if (rideVo.Stats.GameSession == 2)
            {
                rideVo.RTP = 0.93d;
                rideVo.ConditionForRTP = "onboarding";
            }

            if (rideVo.Stats.GameSession == 3)
            {
                rideVo.RTP = 0.93d;
                rideVo.ConditionForRTP = "onboarding";
            }
        }
    }
}

/*
 * Alternative rule set: it removes the level-1 credit floor, boosts every sixth session for
 * players without payments, caps payment RTPs at 0.98 and keys onboarding RTPs to the session
 * number. Its constructor writes the static UPPER_LIMIT_FOR_AVGRTP, which resets the limit that
 * every other controller sees.
 */
namespace Assets.Main.src.app.components.ride
{
    using System;
    using Assets.Main.src.app.model;

    public class RideControlerForCity : RideControler
    {
        /// <summary>
        /// With ONBOADING_FAKE_CREDIT at 0, the level-1 floor has no effect, because the start
        /// credit is never raised.
        /// </summary>
        public RideControlerForCity()
        {
            RTP_DEFAULT_TO_HISTORY = 0.85d;
            UPPER_LIMIT_FOR_AVGRTP = 0.95d;
            ONBOADING_FAKE_CREDIT = 0;
        }

        /// <summary>
        /// The first match wins: no payments and a session number divisible by 6 (6, 12, …) gives
        /// 0.95 before the retention check is reached. A history average above 0.93 gives RTP 0 to
        /// payers and non-payers alike.
        /// </summary>
        protected override void SetConditionsForRTP(PlayerRideVO rideVo, int playerLevel, int definedProgress, bool payer, double avRTPn)
        {
            rideVo.RTP = 0.85d;
            rideVo.ConditionForRTP = string.Empty;

            if (rideVo.PaymentCountGlobal == 0 && rideVo.Stats.GameSession % 6 == 0)
            {
                rideVo.RTP = 0.95d;
                rideVo.ConditionForRTP = "non-payers_boost";
            }
            else if (rideVo.Stats.RetentionDelay > 0 && rideVo.Stats.RetentionDelayAction && rideVo.Stats.PlayerActivityLastWeek < rideVo.Stats.PlayerActivity)
            {
                rideVo.RTP = 0.95d;
                rideVo.Stats.RetentionDelayAction = false;
                rideVo.ConditionForRTP = "retention_delay_boost";
            }
            else if (avRTPn < 0.82d)
            {
                rideVo.RTP = 0.9d;
                rideVo.ConditionForRTP = "rtp_history_boost";
            }
            else if (avRTPn > 0.93d)
            {
                rideVo.RTP = 0;
                rideVo.ConditionForRTP = "rtp_history_limit";
            }
        }

        /// <summary>
        /// Same 20% edge cut as the base but capped at 0.98: RTP 0.95 becomes 0.96 and stays there,
        /// where the base would give 0.95.
        /// </summary>
        protected override double GetPaymentRTP(PlayerRideVO rideVo)
        {
            double RTP = rideVo.RTP;
            int paymentCount = rideVo.PaymentCountGlobal;

            double RTP_min = 1 - (1 - RTP) / 1.25d;
            double RTP_max = 0.98d;
            if (paymentCount == 1)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount == 2)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount > 2)
            {
                RTP = Math.Min(RTP_max, Math.Max(0.85d, RTP_min));
            }

            Log.Debug("Payment - menim RTP", RTP, RTP_min);
            return RTP;
        }

        /// <summary>
        /// GameSession is already incremented, so sessions 1 and 2 get 0.85. Session 3 gets 0.85
        /// from level 16 and 0.9 below it; those last two checks never both apply.
        /// </summary>
        protected override void OverrideRTPInOnboarding(PlayerRideVO rideVo, int playerLevel)
        {
            if (rideVo.Stats.GameSession == 1)
            {
                rideVo.RTP = 0.85d;
                rideVo.ConditionForRTP = "onboarding";
            }

            if (rideVo.Stats.GameSession == 2)
            {
                rideVo.RTP = 0.85d;
                rideVo.ConditionForRTP = "onboarding";
            }

            if (rideVo.Stats.GameSession == 3 && playerLevel >= 16)
            {
                rideVo.RTP = 0.85d;
                rideVo.ConditionForRTP = "onboarding";
            }

            if (rideVo.Stats.GameSession == 3 && playerLevel < 16)
            {
                rideVo.RTP = 0.9d;
                rideVo.ConditionForRTP = "level_15_boost";
            }
        }
    }
}

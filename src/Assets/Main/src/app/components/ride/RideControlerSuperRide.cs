/*
 * Sets the SuperRide flag, which activates the base controller's sticky downgrade, upgrade and
 * mega-upgrade modes, both for early players and on any payment. Payment RTPs follow a table
 * indexed by the global payment count: the third and seventh payments give RTP 0, and counts above
 * 10 fall back to [0.85, 0.95]. SetConditionsForRTP is inherited unchanged.
 */
namespace Assets.Main.src.app.components.ride
{
    using System;
    using Assets.Main.src.app.model;

    public class RideControlerSuperRide : RideControler
    {
        public RideControlerSuperRide()
        {
            Log.Debug("init Ride Controller SuperRide");
        }

        /// <summary>
        /// The flag is raised before the table is read, so it is set even when PaymentCountGlobal
        /// is 0 and the RTP is left unchanged. For example, on the fifth payment RTP 0.85 becomes
        /// 0.88, which stays within [0.85, 0.95].
        /// </summary>
        protected override double GetPaymentRTP(PlayerRideVO rideVo)
        {
            rideVo.SuperRide = true;

            double RTP = rideVo.RTP;
            int paymentCount = rideVo.PaymentCountGlobal;

            double RTP_min = 1 - (1 - RTP) / 1.25d;
            if (paymentCount == 1)
            {
                RTP = Math.Min(0.95d, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount == 2)
            {
                RTP = Math.Min(0.95d, Math.Max(0.93d, RTP_min));
            }

            // RTP 0 leaves SpinCountTeor to GetMinimalRTP's floor and gives the smallest curve
            // heights.
            if (paymentCount == 3)
            {
                RTP = 0;
            }

            if (paymentCount == 4)
            {
                RTP = Math.Min(0.95d, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount == 5)
            {
                RTP = Math.Min(0.95d, Math.Max(0.85d, RTP_min));
            }

            if (paymentCount == 6)
            {
                RTP = Math.Min(0.95d, Math.Max(0.9d, RTP_min));
            }

            if (paymentCount == 7)
            {
                RTP = 0;
            }

            if (paymentCount == 8)
            {
                RTP = Math.Min(0.95d, Math.Max(0.9d, RTP_min));
            }

            if (paymentCount == 9)
            {
                RTP = Math.Min(0.95d, Math.Max(0.85d, RTP_min));
            }

            if (paymentCount == 10)
            {
                RTP = Math.Min(0.95d, Math.Max(0.93d, RTP_min));
            }

            if (paymentCount > 10)
            {
                RTP = Math.Min(0.95d, Math.Max(0.85d, RTP_min));
            }

            return RTP;
        }

        /// <summary>
        /// Keeps the ConditionForRTP label from SetConditionsForRTP; the second session gets 0.9
        /// instead of 0.85.
        /// </summary>
        protected override void OverrideRTPInOnboarding(PlayerRideVO rideVo, int playerLevel)
        {
            if (playerLevel < 30 && rideVo.Stats.DaysSinceFirstSession < 3)
            {
                rideVo.RTP = 0.85d;
                rideVo.SuperRide = true;
                if (rideVo.Stats.GameSession == 2)
                {
                    rideVo.RTP = 0.9d;
                }
            }
        }
    }
}

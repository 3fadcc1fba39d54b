/*
 * Decides, before each slot spin, which numbered mode the game uses next, working from the
 * player's credit history held in a PlayerRideVO. On the first spin of a game session,
 * ActionBeforeSpin picks a target RTP through the overridable SetConditionsForRTP,
 * OverrideRTPInOnboarding and GetPaymentRTP steps, and estimates how many spins the starting
 * credit should last. On later spins it tracks top-ups, the realized RTP and a corrected spin
 * count. That count, as a fraction of the estimate, goes through three quadratic Bézier curves to
 * give lower, upper and extreme bounds on the relative credit balance, and where the balance sits
 * against them sets the value GetBrain returns. Almost all state lives in the PlayerRideVO, which
 * is saved at the end of every call.
 */
namespace Assets.Main.src.app.components.ride
{
    using System;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.model.user;
    using Assets.Main.src.game.components.simulator;

    public class RideControler
    {
        /// <summary>
        /// Static, so every controller shares it; it is 0 by default and acts as the floor when
        /// GetAvgRTP clamps each history entry.
        /// </summary>
        public static double LOWER_LIMIT_FOR_AVGRTP;

        /// <summary>
        /// Static, so a subclass constructor that assigns it changes it for every instance; it caps
        /// each history entry in GetAvgRTP and therefore bounds the average that method can return.
        /// </summary>
        public static double UPPER_LIMIT_FOR_AVGRTP = 0.95d;

        /// <summary>
        /// When true, ActionBeforeSpin still updates the ride statistics but skips the limit
        /// curves, so GetBrain returns 100.
        /// </summary>
        public static bool DisableRide;

        /// <summary>
        /// Floor for the session's starting credit for level-1 players; CreditBalance is then
        /// measured against at least this amount.
        /// </summary>
        public long ONBOADING_FAKE_CREDIT = 5000;

        /// <summary>
        /// Seeded into an empty RTP history, so GetAvgRTP never averages zero entries (which would
        /// give 0/0, NaN).
        /// </summary>
        public double RTP_DEFAULT_TO_HISTORY = 0.85d;

        /// <summary>
        /// Value GetBrain returns; it is reset to 100 on every ActionBeforeSpin call, and the limit
        /// checks may then change it to 50, 200 or 400.
        /// </summary>
        private int m_SelectedBrain;

        private double m_P0_UpperLimit;

        private double m_P1_LowerLimit;

        private double m_P1_UpperLimit;

        /// <summary>
        /// x positions, in spin-index-rate units, of the control points of the lower, upper and
        /// extreme curves; every curve starts at x = 0.
        /// </summary>
        private const double P0_SPIN_INDEX_RATE_LOWER = 0d;

        private const double P1_SPIN_INDEX_RATE_LOWER = 0.25d;

        private const double P2_SPIN_INDEX_RATE_LOWER = 1d;

        private const double P0_SPIN_INDEX_RATE_UPPER = 0d;

        private const double P1_SPIN_INDEX_RATE_UPPER = 0.35d;

        private const double P2_SPIN_INDEX_RATE_UPPER = 1d;

        private const double P0_SPIN_INDEX_RATE_EXTREME = 0d;

        private const double P1_SPIN_INDEX_RATE_EXTREME = 0.4d;

        private const double P2_SPIN_INDEX_RATE_EXTREME = 0.7d;

        /// <summary>
        /// The P2_* values are floors applied to curve outputs; a bound of -1 means the balance has
        /// fallen by the whole CreditStartTotal. P0_EXTREME_LIMIT and P1_EXTREME_LIMIT are the
        /// extreme curve's first two heights.
        /// </summary>
        private const double P2_UPPER_LIMIT = -1d;

        private const double P0_EXTREME_LIMIT = -0.6;

        private const double P1_EXTREME_LIMIT = -0.6;

        private const double P2_EXTREME_LIMIT = -1d;

        private const double P2_LOWER_LIMIT = -1d;

        private const double P0_LOWER_LIMIT = -1d;

        /// <summary>
        /// Must run once before every spin. With newGameSession true it resets the per-session
        /// fields and picks the RTP; otherwise it advances the running statistics. CreditFree and
        /// CreditPayment are zeroed at the end, so on the next call they hold only credit added
        /// since this one.
        /// </summary>
        public virtual void ActionBeforeSpin(bool newGameSession, long bet, long creditBeforeSpin, int playerLevel, PlayerRideVO rideVo)
        {
            // Spins' worth of credit added since the last call; it stays 0 on a session's first
            // spin and when the bet is under 1% of the credit.
            double spinIndexCorrDelta = 0;
            if (rideVo.Stats.RTPHistory.Count == 0)
            {
                rideVo.Stats.RTPHistory.Add(RTP_DEFAULT_TO_HISTORY);
            }

            if (newGameSession)
            {
                UserSpinCreditHistory.Clear();

                // -1 marks that no realized RTP was measured; otherwise the last session's value
                // joins the history, which keeps only its ten newest entries.
                if (rideVo.RealRTP != -1)
                {
                    rideVo.Stats.RTPHistory.Add(rideVo.RealRTP);
                    if (rideVo.Stats.RTPHistory.Count > 10)
                    {
                        rideVo.Stats.RTPHistory.RemoveAt(0);
                    }
                    rideVo.RealRTP = -1;
                }

                // Incremented before the RTP steps run, so the onboarding overrides see the first
                // session as GameSession 1.
                rideVo.Stats.GameSession++;
                rideVo.SuperRide = false;
                rideVo.LimitExtreme = -0.5d;
                rideVo.LimitLower = -1d;
                rideVo.LimitUpper = 0d;
                rideVo.SpinIndexReal = 1;
                rideVo.CreditPaymentSum = 0;
                rideVo.CreditFreeSum = 0;
                rideVo.PaymentCount = 0;
                rideVo.CreditExtra.Clear();
                rideVo.CreditBalance = 0.0d;
                rideVo.BetSumExceptLast = 0;
                rideVo.SpinCountIncomeSum = 0.0;
                rideVo.CreditMax = 0;
                rideVo.CreditMax = Math.Max(rideVo.CreditMax, creditBeforeSpin);

                double avgRTP = GetAvgRTP(rideVo);
                // Expected level for this player. For example, activity 0.5 over 10 days gives
                // floor(2·0.25·10 + 35) = 40.
                int definedProgress = (int)Math.Floor(2d * Math.Pow(rideVo.Stats.PlayerActivity, 2d) * rideVo.Stats.DaysSinceFirstSession + 35d);
                bool payer = UserModel.Instance.UserProfileVo.ProductsOwnedList.Count > 0;
                // Each step may overwrite RTP, so the order matters: onboarding beats the history
                // and progress rules, a payment beats onboarding, and the test RTP beats all of
                // them.
                SetConditionsForRTP(rideVo, playerLevel, definedProgress, payer, avgRTP);
                OverrideRTPInOnboarding(rideVo, playerLevel);

                if (rideVo.CreditPayment > 0)
                {
                    rideVo.RTP = GetPaymentRTP(rideVo);
                    rideVo.ConditionForRTP = rideVo.ConditionForRTP + ", payment";
                }
                if (SlotLogTest.Instace.IsTestRTP)
                {
                    rideVo.RTP = SlotLogTest.Instace.TestRTP;
                }
                
                rideVo.CreditStart = creditBeforeSpin;

                // For example, a level-1 player starting with 1200 credits is measured against
                // 5000, so CreditBalance reads (1200 − 5000)/5000 = −0.76 on later spins.
                if (playerLevel == 1)
                {
                    rideVo.CreditStart = Math.Max(rideVo.CreditStart, ONBOADING_FAKE_CREDIT);
                }
                
                rideVo.CreditStartTotal = rideVo.CreditStart;
                rideVo.BetPrevious = bet;
                rideVo.BetRelative = bet / (double)creditBeforeSpin;

                // A bet under 1% of the credit does not count as a spin: SpinIndex stays 0 and the
                // bet averages stay empty.
                if (rideVo.BetRelative >= 0.01)
                {
                    rideVo.SpinIndex = 1;
                    rideVo.BetRelativeSum = rideVo.BetRelative;
                    rideVo.BetRelativeAvg = rideVo.BetRelative;
                }
                else
                {
                    rideVo.SpinIndex = 0;
                    rideVo.BetRelativeSum = 0;
                    rideVo.BetRelativeAvg = 0;
                }

                // Number of spins the credit should last: credit/bet divided by the house edge,
                // using at least GetMinimalRTP. For example, RTP 0.85 with a bet of 5% of credit
                // (minimal RTP ≈ 0.47) gives 1/0.15 · 20 ≈ 133 spins.
                rideVo.SpinCountTeor = (1d / (1d - Math.Max(GetMinimalRTP(rideVo.BetRelative), rideVo.RTP))) * (1d / rideVo.BetRelative);
                rideVo.SpinIndexRate = rideVo.SpinIndex / rideVo.SpinCountTeor;

                rideVo.SpinIndexCorr = 1;
            }
            else
            {
                rideVo.SpinIndexReal++;
                rideVo.CreditMax = Math.Max(rideVo.CreditMax, creditBeforeSpin);

                // When credit was added, it becomes the whole new base once the curve is used up
                // (rate ≥ 1). Otherwise it is added to the unused share of the old base, and the
                // base never drops. For example, base 10000, rate 0.4 and a top-up of 5000 give
                // 6000 + 5000 = 11000.
                if (rideVo.CreditPayment + rideVo.CreditFree > 0)
                {
                    if (rideVo.SpinIndexRate >= 1)
                    {
                        rideVo.CreditStartTotal = rideVo.CreditPayment + rideVo.CreditFree;
                    }
                    else
                    {
                        rideVo.CreditStartTotal = Math.Max((long)((rideVo.CreditStartTotal * (1d - rideVo.SpinIndexRate)) + (rideVo.CreditPayment + rideVo.CreditFree)), rideVo.CreditStartTotal);
                    }
                }               

                // The bet being placed now is held back in BetPrevious, so the sum covers only
                // bets whose outcome is already reflected in creditBeforeSpin.
                rideVo.BetSumExceptLast = rideVo.BetSumExceptLast + rideVo.BetPrevious;
                rideVo.BetPrevious = bet;
                // Realized session RTP is 1 minus net loss over bets. For example, start 10000, no
                // top-ups, 1000 already bet and 9500 left gives 1 − 500/1000 = 0.5.
                rideVo.RealRTP = 1d - (rideVo.CreditStart + rideVo.CreditFreeSum + rideVo.CreditPaymentSum - creditBeforeSpin) / (double)rideVo.BetSumExceptLast;
                rideVo.BetRelative = bet / (double)creditBeforeSpin;

                if (rideVo.BetRelative >= 0.01)
                {
                    rideVo.SpinIndex++;
                    rideVo.BetRelativeSum = rideVo.BetRelativeSum + rideVo.BetRelative;
                    rideVo.BetRelativeAvg = rideVo.BetRelativeSum / rideVo.SpinIndex;
                    // The previous estimate is kept so the corrected count can be rescaled from
                    // the old curve length to the new one.
                    double spinCountTeorForCalc = rideVo.SpinCountTeor;
                    rideVo.SpinCountTeor = (1d / (1d - Math.Max(GetMinimalRTP(rideVo.BetRelativeAvg), rideVo.RTP))) * (1d / rideVo.BetRelativeAvg);

                    // Credit added, expressed in spins of the current bet at the current house
                    // edge. For example, 1500 added at bet 100 and RTP 0.85 gives 1/0.15 · 15 =
                    // 100 spins.
                    spinIndexCorrDelta = (1d / (1d - Math.Max(GetMinimalRTP(rideVo.BetRelativeAvg), rideVo.RTP))) * (rideVo.CreditFree + rideVo.CreditPayment) / bet;
                    rideVo.SpinCountIncomeSum = rideVo.SpinCountIncomeSum + spinIndexCorrDelta;
                    // Relative change of credit against the base: 8000 against 10000 gives −0.2.
                    // The limit curves are compared with this value.
                    rideVo.CreditBalance = (creditBeforeSpin - rideVo.CreditStartTotal) / (double)rideVo.CreditStartTotal;

                    if (rideVo.SpinIndex <= 1)
                    {
                        rideVo.SpinIndexCorr = 1;
                    }
                    else if (rideVo.SpinIndex >= rideVo.SpinCountTeor && rideVo.RealRTP > 1d - (1d - rideVo.RTP) / 1.25d)
                    {
                        // Past the estimated length, and while the realized RTP is above the house
                        // edge cut by 20% (0.88 for RTP 0.85), added credit no longer pushes the
                        // position back; the count advances by one and is rescaled to the new
                        // length.
                        rideVo.SpinIndexCorr = (Math.Min(rideVo.SpinIndexCorr, spinCountTeorForCalc) + 1) / spinCountTeorForCalc * rideVo.SpinCountTeor;
                    }
                    else
                    {
                        // Otherwise added credit enlarges the denominator and moves the position
                        // back. For example, count 10 and old length 100 give 11 with nothing
                        // added, but 11/120 · 100 ≈ 9.2 with 20 spins added.
                        rideVo.SpinIndexCorr = (Math.Min(rideVo.SpinIndexCorr, spinCountTeorForCalc) + 1) / (spinCountTeorForCalc + spinIndexCorrDelta) * rideVo.SpinCountTeor;
                    }
                }
                else
                {
                    // A small bet leaves SpinCountTeor unchanged and spinIndexCorrDelta at 0, so
                    // both branches advance the count by one, capped at SpinCountTeor + 1.
                    if (rideVo.SpinIndex >= rideVo.SpinCountTeor && rideVo.RealRTP > 1d - (1d - rideVo.RTP) / 1.25d)
                    {
                        rideVo.SpinIndexCorr = (Math.Min(rideVo.SpinIndexCorr, rideVo.SpinCountTeor) + 1) / rideVo.SpinCountTeor * rideVo.SpinCountTeor;
                    }
                    else
                    {
                        rideVo.SpinIndexCorr = (Math.Min(rideVo.SpinIndexCorr, rideVo.SpinCountTeor) + 1) / (rideVo.SpinCountTeor + spinIndexCorrDelta) * rideVo.SpinCountTeor;
                    }
                }

                // Share of the curve already travelled; Besier turns it into the three bounds
                // below.
                rideVo.SpinIndexRate = rideVo.SpinIndexCorr / rideVo.SpinCountTeor;

                // Passing the end of the curve stops a low balance from turning the upgrade mode
                // on.
                if (rideVo.SpinIndexRate > 1)
                {
                    rideVo.LimitUpgradeEver = false;
                }

                // Applied mid-session too, so a payment changes the RTP used by the next curve
                // limits and spin estimates.
                if (rideVo.CreditPayment > 0)
                {
                    rideVo.RTP = GetPaymentRTP(rideVo);
                    rideVo.ConditionForRTP = rideVo.ConditionForRTP + ", payment";
                }
            }

            UserSpinCreditHistory.AddCreditBeforeSpin(creditBeforeSpin);
            // Default mode, kept when the bet is too small or the ride is disabled.
            m_SelectedBrain = 100;

            if (rideVo.BetRelative >= 0.01 && !DisableRide)
            {
                // Curve heights scale with the bets one unit of house edge covers. For example,
                // average bet 0.05 and RTP 0.85 give 0.333·4 ≈ 1.33 and 0.333·20 ≈ 6.67.
                m_P0_UpperLimit = (rideVo.BetRelativeAvg / (1 - rideVo.RTP)) * 4;
                m_P1_UpperLimit = (rideVo.BetRelativeAvg / (1 - rideVo.RTP)) * 20;
                m_P1_LowerLimit = (rideVo.BetRelativeAvg / (1 - rideVo.RTP)) * 4;

                rideVo.LimitLower = Besier(rideVo.SpinIndexRate, P0_SPIN_INDEX_RATE_LOWER, P1_SPIN_INDEX_RATE_LOWER, P2_SPIN_INDEX_RATE_LOWER, -1, m_P1_LowerLimit, -1);
                rideVo.LimitUpper = Besier(rideVo.SpinIndexRate, P0_SPIN_INDEX_RATE_UPPER, P1_SPIN_INDEX_RATE_UPPER, P2_SPIN_INDEX_RATE_UPPER, m_P0_UpperLimit, m_P1_UpperLimit, -1);
                rideVo.LimitExtreme = Besier(rideVo.SpinIndexRate, P0_SPIN_INDEX_RATE_EXTREME, P1_SPIN_INDEX_RATE_EXTREME, P2_SPIN_INDEX_RATE_EXTREME, P0_EXTREME_LIMIT, P1_EXTREME_LIMIT, -1);

                // Beyond a curve's last x, the quadratic falls below -1, so each bound is floored.
                rideVo.LimitLower = Math.Max(rideVo.LimitLower, P2_LOWER_LIMIT);
                rideVo.LimitUpper = Math.Max(rideVo.LimitUpper, P2_UPPER_LIMIT);
                rideVo.LimitExtreme = Math.Max(rideVo.LimitExtreme, P2_EXTREME_LIMIT);

                // SuperRide is cleared at each session start and set by RideControlerSuperRide;
                // the mode flags persist in the ride data, so each mode stays on until its exit
                // condition holds.
                if (rideVo.SuperRide)
                {
                    if (rideVo.CreditBalance >= rideVo.LimitUpper || rideVo.LimitDowngrade) //отдаем в ухудшающий режим
                    {
                        rideVo.LimitDowngrade = true;
                        rideVo.LimitDowngradeEver = true;
                        rideVo.LimitUpgrade = false;
                        rideVo.LimitMegaUpgrade = false;
                        rideVo.LimitUpper = rideVo.LimitLower;
                    }

                    if (rideVo.LimitDowngrade && rideVo.CreditBalance <= rideVo.LimitLower) //выходим из ухудшающего
                    {
                        rideVo.LimitDowngrade = false;
                    }

                    if (((rideVo.CreditBalance <= rideVo.LimitLower && rideVo.LimitUpgradeEver) || rideVo.LimitUpgrade)) //отдаем в улучшающий режим
                    {
                        rideVo.LimitUpgrade = true;
                        rideVo.LimitLower = rideVo.LimitUpper;
                    }

                    // Once the rate passes halfway with no downgrade ever, the extreme bound is
                    // raised to the upper bound. Any balance below upper then selects 400.
                    if (rideVo.SpinIndexRate > 0.5d && !rideVo.LimitDowngradeEver || rideVo.LimitMegaUpgrade)
                    {
                        rideVo.LimitMegaUpgrade = true;
                        rideVo.LimitExtreme = rideVo.LimitUpper;
                    }
                }

                // Later checks overwrite earlier ones. Below lower gives 200, or 400 if also below
                // extreme or under level 10. Otherwise, above upper gives 50, but below extreme
                // still wins with 400.
                if (rideVo.CreditBalance < rideVo.LimitLower)
                {
                    m_SelectedBrain = 200;
                    if (rideVo.CreditBalance < rideVo.LimitExtreme || playerLevel < 10)
                    {
                        m_SelectedBrain = 400;
                    }
                }
                else
                {
                    if (rideVo.CreditBalance > rideVo.LimitUpper)
                    {
                        m_SelectedBrain = 50;
                    }

                    if (rideVo.CreditBalance < rideVo.LimitExtreme)
                    {
                        m_SelectedBrain = 400;
                    }
                }
            }

            rideVo.CreditFree = 0;
            rideVo.CreditPayment = 0;
            UserModel.Instance.UserProfileVo.Save();
        }

        /// <summary>
        /// Hook for subclasses. Here players under level 30 in their first 3 days get RTP 0.85,
        /// whatever SetConditionsForRTP chose.
        /// </summary>
        protected virtual void OverrideRTPInOnboarding(PlayerRideVO rideVo, int playerLevel)
        {
            if (playerLevel < 30 && rideVo.Stats.DaysSinceFirstSession < 3)
            {
                rideVo.RTP = 0.85;
                rideVo.ConditionForRTP = "onboarding";
            }
        }

        /// <summary>
        /// Sets the session's target RTP and a label naming the rule used; the first matching rule
        /// wins, and using the retention boost clears RetentionDelayAction. RTP 0 leaves
        /// SpinCountTeor to GetMinimalRTP's floor.
        /// </summary>
        protected virtual void SetConditionsForRTP(PlayerRideVO rideVo, int playerLevel, int definedProgress, bool payer, double avRTPn)
        {
            rideVo.RTP = 0.85d;
            rideVo.ConditionForRTP = string.Empty;

            if (rideVo.Stats.RetentionDelay > 0 && rideVo.Stats.RetentionDelayAction && rideVo.Stats.PlayerActivityLastWeek < rideVo.Stats.PlayerActivity)
            {
                rideVo.RTP = 0.93d;
                rideVo.Stats.RetentionDelayAction = false;
                rideVo.ConditionForRTP = "retention_delay_boost";
            }
            else if (playerLevel < definedProgress - 10)
            {
                rideVo.RTP = 0.92d;
                rideVo.ConditionForRTP = "progress_boost";
            }
            else if (avRTPn < 0.82d)
            {
                rideVo.RTP = 0.9d;
                rideVo.ConditionForRTP = "rtp_history_boost";
            }
            else
            {
                // A non-payer who hits both limits gets the label progress_limit, because that
                // assignment comes second.
                if (!payer && (avRTPn > 0.93d || playerLevel > definedProgress + 20))
                {
                    rideVo.RTP = 0;
                    if (avRTPn > 0.93d)
                    {
                        rideVo.ConditionForRTP = "rtp_history_limit";
                    }
                    if (playerLevel > definedProgress + 20)
                    {
                        rideVo.ConditionForRTP = "progress_limit";
                    }
                }
                else if (payer && avRTPn > 0.93d)
                {
                    rideVo.RTP = 0;
                    rideVo.ConditionForRTP = "rtp_history_limit";
                }
            }
        }

        public int GetBrain()
        {
            return m_SelectedBrain;
        }

        /// <summary>
        /// Each clamped entry becomes 1/(1 − rtp), and the result is 1 − n/sum. For example, 0.85
        /// and 0.95 give 6.67 + 20 = 26.67, and 1 − 2/26.67 = 0.925.
        /// </summary>
        public static double GetAvgRTP(PlayerRideVO rideVo)
        {
            int n = rideVo.Stats.RTPHistory.Count;
            double s = 0;
            for (int i = 0; i < n; i++)
            {
                s = s + 1 / (1 - Math.Min(UPPER_LIMIT_FOR_AVGRTP, Math.Max(LOWER_LIMIT_FOR_AVGRTP, rideVo.Stats.RTPHistory[i])));
            }

            double avRTPn = 1 - n / s;
            return avRTPn;
        }

        /// <summary>
        /// A straight line from 0.6 at relative bet 0.01 down to 0 at 0.2: the result is 0.6 below
        /// 0.01 and 0 above 0.2. For example, 0.1 gives −3.158·0.1 + 0.632 ≈ 0.316.
        /// </summary>
        private double GetMinimalRTP(double betRelative)
        {
            double min_k = 0.01;
            double min_b = 0.2;

            double max_k = 0;
            double max_b = 0.6;

            double k_tg_alpha = (max_k - max_b) / (min_b - min_k);
            double b_tg_alpha = (min_k * max_k - min_b * max_b) / (min_k - min_b);
            double RTP = 0;
            if (betRelative <= min_b)
            {
                if (betRelative >= min_k)
                {
                    RTP = k_tg_alpha * betRelative + b_tg_alpha;
                }
                else
                {
                    RTP = max_b;
                }
            }

            return RTP;
        }

        /// <summary>
        /// The house edge is cut by 20% (0.85 → 0.88) and then clamped to [0.93, 0.95] for the
        /// first and second payments and to [0.85, 0.95] after that. With PaymentCountGlobal 0, the
        /// RTP is returned unchanged.
        /// </summary>
        protected virtual double GetPaymentRTP(PlayerRideVO rideVo)
        {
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

            if (paymentCount > 2)
            {
                RTP = Math.Min(0.95d, Math.Max(0.85d, RTP_min));
            }

            return RTP;
        }

        /// <summary>
        /// Treats the curve as a quadratic Bézier: it solves x(t) = spinIndexRate for t with the
        /// quadratic formula, then returns y(t). With x0 = 0, as in every call here, rate 0 gives t
        /// = 0 and y0, and rate x2 gives t = 1 and y2.
        /// </summary>
        private double Besier(double spinIndexRate, double x0, double x1, double x2, double y0, double y1, double y2)
        {
            double t = 0;
            double y = 0;

            if (x2 - 2 * x1 - x0 != 0)
            {
                t = (-2 * x1 + Math.Sqrt(4 * Math.Pow(x1, 2) - 4 * (x2 - 2 * x1 - x0) * (x0 - spinIndexRate))) / (2 * (x2 - 2 * x1 - x0));
            }
            else
            {
                // Branch for a zero leading coefficient; none of the curves in this class takes
                // it.
                t = (-2 * x1 + Math.Sqrt(4 * Math.Pow(x1, 2) - 0.04 * (x0 - spinIndexRate))) / 0.02;
            }

            y = Math.Pow(1 - t, 2) * y0 + 2 * t * (1 - t) * y1 + Math.Pow(t, 2) * y2; 

            return y;
        }
    }
}

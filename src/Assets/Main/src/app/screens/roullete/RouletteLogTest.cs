/*
 * Simulates roulette play sessions offline and collects text lines that SaveLog writes to a file.
 * RunTest plays either one session, logging every spin, or many sessions, logging one summary line
 * each. Each spin goes through RouletteTest.TestOneNumber with the shared PlayerRideVo, then
 * credits, experience and level are updated from its result. Between sessions ResetSession swaps
 * in a fresh PlayerRideVo but keeps its Stats. Analytics tracking and spin credit history are
 * switched off while the test runs and switched back on at the end.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.components;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete.quest.system;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    public class RouletteLogTest : MonoBehaviour, IInspectable
    {
        /// <summary>
        /// Set in Awake, so it points at the last instance to wake.
        /// </summary>
        public static RouletteLogTest Instace;

        /// <summary>
        /// Affects only the Debug.Log output of a single-session run.
        /// </summary>
        public bool IS_LOG_ENABLED;

        [Header("Test hrania roulette")]
        public bool _MoreIterations = false;
        [ConditionalHide("_MoreIterations", true)]
        public int Iterations = 300;
        /// <summary>
        /// RunTest copies this flag and TestRTP onto SlotLogTest.Instace before any spin is
        /// simulated.
        /// </summary>
        public bool IsTestRTP = false;
        [Header("local settings")]
        public double TestRTP = .9;


        /// <summary>
        /// Passed into every simulated spin; its limit fields and CreditStartTotal are read back
        /// after each spin.
        /// </summary>
        public PlayerRideVO PlayerRideVo;
        public long _StartCredit = 10000;
        /// <summary>
        /// When true, each spin's bet comes from GetAutoBetByPercent; otherwise Bet is only the
        /// opening bet, since every spin replaces it with the total bet the test reports.
        /// </summary>
        public bool PercentBet = true;
        [ConditionalHide("PercentBet", true)]
        public float PercentBetValue = 0.04f;
        [ConditionalHide("PercentBet", true, true)]
        public long Bet = 1000;
        public long MaxSpins = 1000;
        public int _StartLevel = 1;
        public int _EndLevel = 100;
        /// <summary>
        /// Scales level-up credit rewards; the product is truncated to a whole number of credits.
        /// </summary>
        public double _VideoRewardMutiplier = 1;
        public RouletteTest.TestData.Type testType;


        /// <summary>
        /// Lines build up across runs and are emptied only by ClearLog.
        /// </summary>
        private List<string> m_logs = new List<string>();

        private void Awake()
        {
            Instace = this;
        }

        [ShowAsButton("", "SaveLog")]
        public void SaveLog()
        {
            FileSaveHelper.Save("Roulete-GameplayLog.txt", m_logs);
        }
        [ShowAsButton("", "ClearLog")]
        public void ClearLog()
        {
            // The emptied list is then saved, so the file is written with no lines.
            m_logs.Clear();
            SaveLog();
        }

        [ShowAsButton("", "ResetSession")]
        public void ResetSession()
        {
            ResetSession(true);
        }

        /// <summary>
        /// Always replaces PlayerRideVo with a new object; with clearStats false, the old Stats
        /// object is moved onto it. Either way the session is then flagged as new.
        /// </summary>
        public void ResetSession(bool clearStats)
        {
            var stats = PlayerRideVo.Stats;

            PlayerRideVo = new PlayerRideVO();
            if (!clearStats)
                PlayerRideVo.Stats = stats;

            PlayerRideVo.Stats.NewGameSession = true;
        }

        [ShowAsButton("", "RunTest")]
        public void RunTest()
        {
            SlotLogTest.Instace.TestRTP = TestRTP;
            SlotLogTest.Instace.IsTestRTP = IsTestRTP;
            AnalyticsWrapper.TrackToInfinario = false;
            UserSpinCreditHistory.ENABLE = false;
            PlayerRideVo.Stats.LastTimeStampInSecond = TimeManager.Instance.GetTimeStamp();

            // Without _MoreIterations exactly one session runs.
            var testsIterations = _MoreIterations ? Iterations : 1;
            for (int i = 0; i < testsIterations; i++)
            {
                long spins = 0;
                long creditBeforeSpin = 0;
                long creditAfterSpin = 0;
                long totalWin = 0;
                bool endSession = false;
                long bet = Bet;
                int level = _StartLevel;
                long credits = _StartCredit;
                // dolni, horni and extreme are recomputed after every spin from the ride limits.
                // Example: a limit of -0.2 with CreditStartTotal 10000 gives (0.8 × 10000) = 8000.
                double dolni = 0;
                double horni = 0;
                double extreme = 0;
                // experience holds only what has not yet been used up by level-ups;
                // totalExperience keeps the whole sum for the log.
                long experience = 0;
                long totalExperience = 0;
                long totalRewardFromLevelUp = 0;

                // Holds the credits before each spin; the summary statistics are taken from it.
                List<long> spinHistories = new List<long>();

                // The session stops once credits fall to the bet or below.
                while (credits > bet && !endSession)
                {
                    // Reaching a limit only raises the flag, so this spin still runs and the loop
                    // exits at the next check.
                    if (spins > MaxSpins || level >= _EndLevel)
                        endSession = true;

                    spinHistories.Add(credits);
                    creditBeforeSpin = credits;

                    if (PercentBet)
                        bet = GetAutoBetByPercent(PercentBetValue, creditBeforeSpin, level);

                    var testData = RouletteTest.TestOneNumber(testType, bet, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId,
                        credits, level, PlayerRideVo);
                    // The engine's total bet replaces the requested bet and is what gets charged.
                    bet = testData.totalBet;

                    experience += ProfileHelper.GetRewardExperienceByBet(testData.experience);
                    totalExperience += ProfileHelper.GetRewardExperienceByBet(testData.experience);

                    // GetExperienceInfo consumes experience at the current level; subtracting the
                    // used part leaves the carry-over for the next spin.
                    var expInfo = ProfileHelper.GetExperienceInfo(level, experience);
                    experience -= expInfo._UsedExperince;

                    spins++;

                    dolni = System.Math.Round((PlayerRideVo.LimitLower + 1) * PlayerRideVo.CreditStartTotal, 0);
                    horni = System.Math.Round((PlayerRideVo.LimitUpper + 1) * PlayerRideVo.CreditStartTotal, 0);
                    extreme = System.Math.Round((PlayerRideVo.LimitExtreme + 1) * PlayerRideVo.CreditStartTotal, 0);

                    // Net change per spin is win minus bet. Example: 10000 credits, bet 400, win
                    // 1200 gives 10800 before any level-up reward.
                    credits -= bet;
                    totalWin = testData.totalWin;

                    credits += totalWin;


                    // Level-up rewards are added to credits and also reported to BrainScript as
                    // free credit.
                    var rewardFromLevelUps = (long)(expInfo._RewardFromLevelUps * _VideoRewardMutiplier);
                    credits += rewardFromLevelUps;
                    totalRewardFromLevelUp += rewardFromLevelUps;
                    BrainScript.Instance.TrackFreeAddCredit(rewardFromLevelUps, PlayerRideVo);

                    creditAfterSpin = credits;


                    if (!_MoreIterations)
                    {
                        // Space-separated fields: spin, level, credit before, bet, win, credit
                        // after, dolni, horni, extreme, total experience, new level, level reward.
                        var log = spins + " " + level + " " + creditBeforeSpin + " " + bet + " " + totalWin + " " + creditAfterSpin + " "
                            + dolni + " " + horni + " " + extreme + " " + totalExperience + " " + expInfo._MaxLevel + " " + rewardFromLevelUps;
                        m_logs.Add(log);
                    }
                    if (this.IS_LOG_ENABLED && !_MoreIterations)
                        Debug.Log("spin:" + spins + "level " + level + " creditsBeforeSpin:" + creditBeforeSpin + " bet:" + bet + " totalWin:" + totalWin +
                        " creditsAfterSpin:" + creditAfterSpin + " dolni:" + dolni + " horni:" + horni + " extremni:" + extreme + " exp:" + totalExperience
                         + " level up:" + expInfo._MaxLevel + " level reward:" + rewardFromLevelUps);
                    // The level changes only after logging, so each line shows the level at which
                    // the spin was played and the reached level separately.
                    level = expInfo._MaxLevel;

                    // Hard stop at 100000 spins, whatever MaxSpins is set to.
                    if (spins > 100000)
                        break;
                }

                if (_MoreIterations)
                {
                    // Only sessions with at least two recorded spins write a summary line.
                    if (spinHistories.Count >= 2)
                    {
                        // The count equals the spins played, and the last entry is the credit
                        // before the final spin.
                        string spinsCount = (spinHistories.Count) + " ";
                        string creditStopSession = (spinHistories[spinHistories.Count - 1]) + " ";
                        string levelStopSession = (level) + " ";
                        string rewardFromLvlStopSession = (totalRewardFromLevelUp) + " ";
                        string maxStopSession = (spinHistories.Max()) + " ";
                        string minStopSession = (spinHistories.Min()) + " ";

                        var stats = AnalyticsWrapper.GetStats(spinHistories);
                        string stats_difference = (stats.stats_difference) + " ";
                        string stats_linear_deviation = (stats.stats_linear_deviation) + " ";
                        string stats_linear_standard_deviation = (stats.stats_linear_standard_deviation) + " ";


                        // The last session is not reset, so PlayerRideVo keeps its final state
                        // after the run.
                        if (i != testsIterations - 1)
                            ResetSession(false);

                        m_logs.Add(
                            spinsCount +
                            creditStopSession +
                            levelStopSession +
                            rewardFromLvlStopSession +
                            maxStopSession +
                            minStopSession +

                            stats_difference +
                            stats_linear_deviation +
                            stats_linear_standard_deviation
                            );
                    }
                }
            }
            AnalyticsWrapper.TrackToInfinario = true;
            UserSpinCreditHistory.ENABLE = true;
        }


        /// <summary>
        /// Picks the bet closest to a percentage of the credit. Example: credit 10000 at 0.04 gives
        /// 400; from [100, 250, 500, 1000] the distances are 300, 150, 100 and 600, so 500 is
        /// chosen. When two entries are equally close, Aggregate keeps the later one. The result is
        /// then clamped to the first and last entries. An empty list throws at the first index.
        /// </summary>
        public static long GetAutoBetByPercent(float creditPercent, long credit, int level)
        {
            var actualBetList = GetAcutalBetList(level, credit);
            long value = (long)(credit * creditPercent);
            long rightPeak = actualBetList[actualBetList.Count - 1];
            long leftPeak = actualBetList[0];

            var target = actualBetList.Aggregate((x, y) => Math.Abs(x - value) < Math.Abs(y - value) ? x : y);
            if (target <= leftPeak)
                return leftPeak;

            if (target >= rightPeak)
                return rightPeak;

            return target;
        }

        /// <summary>
        /// Bets come from the slot id of the level screen's current slot definition, without the
        /// super bet.
        /// </summary>
        public static List<long> GetAcutalBetList(int playerLevel, long currency)
        {
            return ProfileHelper.GetAcutalBetListWithoutSuperBet(playerLevel,
                currency, LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
        }

    }
}

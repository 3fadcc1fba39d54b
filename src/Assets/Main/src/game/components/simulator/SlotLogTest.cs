/*
 * Inspector-driven simulator that plays a slot without going through the level engine. For each
 * spin it asks BrainScript for a win prototype, then applies bet, win, experience and level-up
 * rewards to a local balance. It collects per-spin or per-iteration lines that SaveLog writes to
 * GameplayLog.txt. PlayerRideVo carries the ride state passed to BrainScript on each call, and
 * ResetSession swaps it between iterations. GetAutoBetByPercent and GetAcutalBetList are static
 * helpers that pick a bet near a share of the balance from the normal bets plus any unlocked super
 * bets.
 */
using Assets.External_Assets.Utils.components;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets.Main.src.game.components.simulator
{
    public class SlotLogTest : MonoBehaviour, IInspectable
    {
        public bool IS_LOG_ENABLED = false;
        public static SlotLogTest Instace;

        /// <summary>
        /// Lines gathered by RunTest. Only SaveLog writes them out, and ClearLog empties the list
        /// and then saves, so the file is emptied too.
        /// </summary>
        private List<string> m_logs = new List<string>();
        [Header("Test hrania automatu")]
        public bool _MoreIterations = false;

        [ConditionalHide("_MoreIterations", true)]
        public int Iterations=300;

        public bool IsTestRTP;

        [Header("local settings")]
        public double TestRTP = 0.90;
        public long _StartCredit = 10000;
        public bool PercentBet = true;
        [ConditionalHide("PercentBet", true)]
        public float PercentBetValue = 0.04f;
        [ConditionalHide("PercentBet", true, true)]
        public long Bet=1000;
        public long MaxSpins = 1000;

        public int _StartLevel = 1;
        public int _EndLevel = 100;
        public double _VideoRewardMutiplier = 1;

        public PlayerRideVO PlayerRideVo;

        void Awake()
        {
            Instace = this;
        }
        
        [ShowAsButton()]
        public void SaveLog()
        {
            FileSaveHelper.Save("GameplayLog.txt", m_logs);
        }

        [ShowAsButton()]
        public void ClearLog()
        {
            m_logs.Clear();
            SaveLog();
        }

        [ShowAsButton()]
        public void ResetSession()
        {
            ResetSession(true);
        }

        /// <summary>
        /// Replaces the ride with a fresh object; with clearStats false, the previous Stats carry
        /// over. Either way the stats are flagged as a new game session.
        /// </summary>
        public void ResetSession(bool clearStats)
        {
            ActivityStatsVO stats = PlayerRideVo.Stats;
            PlayerRideVo = new PlayerRideVO();
            if (!clearStats)
            {
                PlayerRideVo.Stats = stats;
            }
            PlayerRideVo.Stats.NewGameSession = true;
        }

        [ShowAsButton()]
        public void RunTest()
        {

            // Analytics tracking and credit history are switched off for the run and switched back
            // on at the end.
            AnalyticsWrapper.TrackToInfinario = false;
            UserSpinCreditHistory.ENABLE = false;
            PlayerRideVo.Stats.LastTimeStampInSecond = TimeManager.Instance.GetTimeStamp();
            // One pass unless _MoreIterations is set, in which case there are Iterations passes,
            // each starting from _StartCredit and _StartLevel.
            int i = 0,iteration= _MoreIterations ? Iterations : 1;
            for (; i < iteration; i++)
            {
                long spin=0;
                long creditsBeforeSpin = 0;
                long creditsAfterSpin = 0;
                long totalWin = 0;
                bool testEnd = false;
                
                long bet = Bet;
                
                int playerLevel = _StartLevel;
                long currency = _StartCredit;

                double curentRideMin = 0;
                double curentRideMax = 0;
                double currentRideExtreme = 0;

                long exp = 0;
                long expSum = 0;
                long rewardForLevelUpSum = 0;
                var list = new List<long>();


                // The loop condition tests the previous spin's bet. The end flag is checked before
                // the spin, so one more spin still runs: with MaxSpins 1000 the flag is raised at
                // spin count 1001, and the pass stops after 1002 spins.
                while (currency > bet && !testEnd)
                {
                    if (spin > MaxSpins || playerLevel >= _EndLevel)
                    {
                        testEnd = true;
                    }
                    list.Add(currency);
                    creditsBeforeSpin = currency;
                    if (PercentBet)
                    {
                        // With PercentBet the bet is recomputed every spin from the balance;
                        // otherwise the fixed Bet is used.
                        bet = GetAutoBetByPercent(PercentBetValue, creditsBeforeSpin, playerLevel);
                    }
                    exp += ProfileHelper.GetRewardExperienceByBet(bet);
                    expSum += ProfileHelper.GetRewardExperienceByBet(bet);
                    // Experience left over after level-ups stays in exp, while expSum keeps the
                    // unreduced total.
                    ExperienceInfo expInfo = ProfileHelper.GetExperienceInfo(playerLevel, exp);
                    exp -= expInfo._UsedExperince;
                    spin++;


                    WinPrototypeVo wpvo = BrainScript.Instance.GetWinPrototypeBeforeSpin(bet, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId, currency, playerLevel, PlayerRideVo);
                    // Ride bounds scale the ride's starting credit by one plus each limit; for
                    // example, LimitLower -0.2 with 10000 starting credit gives 8000.
                    curentRideMin = Math.Round((PlayerRideVo.LimitLower + 1) * PlayerRideVo.CreditStartTotal,0);
                    curentRideMax = Math.Round((PlayerRideVo.LimitUpper + 1) * PlayerRideVo.CreditStartTotal,0);
                    currentRideExtreme = Math.Round((PlayerRideVo.LimitExtreme + 1) * PlayerRideVo.CreditStartTotal,0);
                    currency -= bet;
                    // The win is the prototype's multiplier times the bet, truncated: 2.5 × 40
                    // gives 100, and 0.33 × 100 gives 33.
                    totalWin = (long)(wpvo.BetWinMultiplier * bet);
                    currency += totalWin;

                    // Level-up rewards are scaled by the video multiplier, added to the balance
                    // and reported to BrainScript as free credit.
                    long rewardForLevelUp = (long)(expInfo._RewardFromLevelUps * _VideoRewardMutiplier);
                    currency += rewardForLevelUp;

                    rewardForLevelUpSum += rewardForLevelUp;
                    BrainScript.Instance.TrackFreeAddCredit(rewardForLevelUp, PlayerRideVo);
                    creditsAfterSpin = currency;
                    if (!_MoreIterations)
                    {
                        string log = spin + " " + playerLevel + " " + creditsBeforeSpin + " " + bet + " " + totalWin + " " + creditsAfterSpin + " " + +curentRideMin + " " + curentRideMax + " " + currentRideExtreme + " " + expSum + " " + expInfo._MaxLevel+ " " + rewardForLevelUp ;
                        m_logs.Add(log);
                    }
                    if (IS_LOG_ENABLED && !_MoreIterations)
                    {
                        Debug.Log("spin:" + spin + "level " + playerLevel + " creditsBeforeSpin:" + creditsBeforeSpin + " bet:" + bet + " totalWin:" + totalWin + " creditsAfterSpin:" + creditsAfterSpin + " dolni:" + curentRideMin + " horni:" + curentRideMax + " extremni:" + currentRideExtreme + " exp:" + expSum + " level up:" + expInfo._MaxLevel + " level reward:" + rewardForLevelUp);
                    }
                    // The level advances only after logging, so each line shows the level the spin
                    // was played at.
                    playerLevel = expInfo._MaxLevel;

                    // Hard cap on spins per pass, independent of MaxSpins.
                    if (spin > 100000)
                    {
                        break;
                    }
                }

                // Multi-iteration runs add one summary line per pass: balance count, final
                // balance, level, total level-up reward, max, min and spread statistics. A pass
                // with fewer than two balances adds nothing and skips the session reset.
                if (_MoreIterations&&list.Count>=2)
                {
                    string level = list.Count + " ";
                    string curentCredit = list[list.Count - 1] + " ";
                    string playerExperience = playerLevel + " ";
                    string rewardLevel = rewardForLevelUpSum + " ";
                    string max = list.Max() + " ";
                    string min = list.Min() + " ";

                    AnalyticsWrapper.StatsSpinHistory hist = AnalyticsWrapper.GetStats(list);
                    string diff = hist.stats_difference + " ";
                    string linear = hist.stats_linear_deviation + " ";
                    string linearStandart = hist.stats_linear_standard_deviation + " ";

                    // Stats carry over between passes; the last pass leaves the session as it
                    // ended.
                    if (i != iteration - 1)
                    {
                        ResetSession(false);
                    }

                    m_logs.Add(level + curentCredit + playerExperience + rewardLevel + max + min + diff + linear + linearStandart);
                }
            }
            AnalyticsWrapper.TrackToInfinario = true;
            UserSpinCreditHistory.ENABLE = true;
        }

        
        /// <summary>
        /// Picks the listed bet closest to credit × creditPercent, truncated. For example, bets
        /// [100, 200, 500] with credit 10000 and 0.04 give a target of 400; the distances are 300,
        /// 200 and 100, so 500 is chosen. On a tie the later, larger bet wins: target 150 picks
        /// 200. An empty list throws.
        /// </summary>
        public static long GetAutoBetByPercent(float creditPercent, long credit, int level)
        {
            List<long> actualBets = GetAcutalBetList(level, credit);

            long betorPercent = (long)(credit * creditPercent);


            long localMax = actualBets[actualBets.Count - 1];
            long localMin = actualBets[0];

            long closest = actualBets.Aggregate((x, y) => Math.Abs(x - betorPercent) < Math.Abs(y - betorPercent) ? x : y);

            if (closest <= localMin)
            {
                return localMin;
            }
            if (closest >= localMax)
            {
                return localMax;
            }

            return closest;
        }


        /// <summary>
        /// Returns the normal bets plus super bets, sorted ascending without duplicates. Super bets
        /// need the unlock level and a balance of at least the unlock multiplier times the top
        /// normal bet, using integer division.
        /// </summary>
        public static List<long> GetAcutalBetList(int playerLevel, long currency)
        {
            var normalBetList = ProfileHelper.GetAcutalBetListWithoutSuperBet(playerLevel, currency);

            var fullBetList = ProfileHelper.GetBetListConfig();

            long maxbet = normalBetList[normalBetList.Count - 1];

            var listOfSuperBets = new List<long>();

            if (playerLevel >= AllDefinitions.Economy.SUPERBET_UNLOCK_PLAYER_LEVEL && currency / maxbet >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER)
            {
                // Walks the full config upward from the top normal bet, skipping normal bets. It
                // adds each affordable bet plus the first unaffordable one, then stops. With
                // multiplier 10, 50000 credits and a config ending 1000, 2000, 5000, 10000: 2000
                // (ratio 25) and 5000 (ratio 10) are added, and 10000 (ratio 5) is added and ends
                // the walk.
                for (var i = fullBetList.IndexOf(maxbet) ; i < fullBetList.Count; i++)
                {
                    long superbet = fullBetList[i];
                    if (normalBetList.IndexOf(superbet) != -1)
                    {
                        continue;
                    }
                    
                    if (currency / superbet >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER)
                    {
                        listOfSuperBets.Add(superbet);
                    }
                    else
                    {
                        listOfSuperBets.Add(superbet);
                        break;
                    }
                }
            }

            // Union drops duplicates and OrderBy sorts ascending, which GetAutoBetByPercent relies
            // on for its min and max.
            var fullSortedList = normalBetList.Union(listOfSuperBets).ToList().OrderBy(x => x).ToList();
            return fullSortedList;
        }


        public void Update()
        {

        }


    }
}

/*
 * An inspector-driven test harness whose buttons run simulated social tournaments against the
 * SocialManager singleton and collect text lines in m_logs for saving to a file. RunTest turns off
 * analytics and credit history and flags the manager as testing. Each iteration rebuilds the
 * chosen tournament and plays the real player spin by spin with win prototypes from BrainScript,
 * updating the AI players after each spin. It logs either one line per step or, in statistic mode,
 * one summary line per tournament. Init must run before anything touches the manager, and logs
 * accumulate across runs until cleared.
 */
namespace Assets.Main.src.game.engines.Social
{
    using Assets.External_Assets.Utils.components;
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.definitions;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.model.user;
    using Assets.Main.src.game.components.simulator;
    using Assets.Scripts.Core.EditorUtils.EditorAtributes;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class SocialManagerTests : MonoBehaviour, IInspectable
    {
        /// <summary>
        /// RunTest overwrites this with the current tournament iteration, so the inspector shows
        /// progress.
        /// </summary>
        public int indexTournament;
        /// <summary>
        /// RunTest copies this flag and TestRTP onto SlotLogTest before simulating.
        /// </summary>
        public bool IsTestRTP;

        [Header("SocialSlotSettings")]
        public double TestRTP = 0.9;
        /// <summary>
        /// Used three ways: it is the bet the real player is reset to after each step, the credit
        /// level at or below which that player bets nothing, and the divisor for the logged bet
        /// ratio.
        /// </summary>
        public long PlayerBet = 10000;
        public float StepLength = 2.3f;
        public SocialDefinitions.ETournamentType TargetTournament;

        public bool CustomLength;
        /// <summary>
        /// Replaces the tournament timer length only while CustomLength is set.
        /// </summary>
        [ConditionalHide("CustomLength", true, false, true)]
        public float Length = 600;

        public bool ResetRide;

        public bool CustomTargetPos;
        /// <summary>
        /// Clamped into 0..1 before use and written back to this field, so an entry of 1.7 becomes
        /// 1.
        /// </summary>
        [ConditionalHide("CustomTargetPos", true, false, true)]
        public float TargetPos;

        public bool CustomLvl;
        [ConditionalHide("CustomLvl", true, false, true)]
        public int Lvl = 20;

        public bool CustomMoney;
        [ConditionalHide("CustomMoney", true, false, true)]
        public long Money = 1000000;

        [Header("Statistic log")]
        public bool StatisticLog;
        [ConditionalHide("StatisticLog", true, true, true)]
        public bool DetailedInfo;
        [ConditionalHide("StatisticLog", true, false, true)]
        public int Itterations = 100;

        /// <summary>
        /// Passed to BrainScript on every simulated spin. Its stats timestamp is refreshed when a
        /// test starts, and the object is replaced by ResetRide and ResetSession.
        /// </summary>
        public PlayerRideVO PlayerRide;
        
        private SocialManager manager;
    
        private List<string> m_logs = new List<string>();

        /// <summary>
        /// Lazily caches the singleton; every method that uses manager calls this first.
        /// </summary>
        private void Init()
        {
            if (manager == null)
            {
                manager = SocialManager.Instance();
            }
        }

        [ShowAsButton("Save Log", "SaveLog")]
        public void SaveLog()
        {
            Init();
            FileSaveHelper.Save("GameplaySocialLog.txt", m_logs);
        }

        [ShowAsButton("Clear Log", "ClearLog")]
        public void ClearLog()
        {
            Init();
            m_logs.Clear();
            // Saving right after clearing overwrites the log file with an empty list.
            SaveLog();
        }

        [ShowAsButton("Reset social history", "ResetSocialHistory")]
        public void ResetSocial()
        {
            UserModel.Instance.UserProfileVo.SocialHistory.Clear();
            Assets.Main.src.app.config.SocialConfig.InitOnBoargingValues();
        }

        [ShowAsButton("Reset Session", "ResetSession")]
        public void ResetSession()
        {
            Init();
            manager.TestInProgress = true;
            // Passing true also discards the ride stats, unlike the ResetRide path in RunTest,
            // which keeps them.
            ResetSession(true);
            manager.TestInProgress = false;
        }

        [ShowAsButton("Run Test", "RunTest")]
        public void RunTest()
        {
            Init();
            SlotLogTest.Instace.IsTestRTP = IsTestRTP;
            SlotLogTest.Instace.TestRTP = TestRTP;
            AnalyticsWrapper.TrackToInfinario = false;
            UserSpinCreditHistory.ENABLE = false;
            // Starts the ride's clock at the current time so the simulated spins are timed from
            // now.
            PlayerRide.Stats.LastTimeStampInSecond = Assets.External_Assets.Utils.time.timeManager.TimeManager.Instance.GetTimeStamp();
            manager.TestInProgress = true;
            SocialDefinitions.ETournamentType tournamenType = TargetTournament;
          
            manager.SetCurrentTournamentType(tournamenType);

            for(int tournamentIter = 0; tournamentIter < Itterations; tournamentIter++)
            {
                indexTournament = tournamentIter;
                // The entry is removed so that ResetTournament(true) builds a fresh tournament of
                // this type. The next line reads it back by indexer, so it relies on that reset
                // adding the entry again.
                manager.GetTournaments().Remove(tournamenType);
                manager.ResetTournament(true);
                var tournament = manager.GetTournaments()[tournamenType];

                if (CustomLength)
                {
                    tournament.timerLength = Length;
                }

                if(CustomTargetPos)
                {
                    TargetPos = Mathf.Clamp(TargetPos, 0, 1);
                    tournament.myDifficulty = TargetPos;
                }

                // First throws if the tournament has no real player.
                var player = tournament.players.First(p => p.IsRealPlayer());
                // The number of steps covering normalised time 1, i.e. the whole tournament; each
                // inner iteration is one spin.
                int maxSteps = manager.FloatToStepsNormalized(tournamenType, 1);
                // The header is written once, only in per-step mode.
                if (tournamentIter == 0 && !StatisticLog)
                {
                    m_logs.Add(string.Format("Current Tournament: {0} | Total players: {1} | Target position: {2}", tournamenType, tournament.GetTotalPlayers(), tournament.GetTargetPos()));
                }

                // Credit and level are local simulation values that evolve step by step; they are
                // not written back to the profile here.
                long credit = CustomMoney ? Money : ProfileHelper.GetSoftCurrency();
                int level = CustomLvl ? Lvl : ProfileHelper.GetPlayerLevel(); 
                long xp = 0;
                // Starts at maxSteps and is lowered to the first step at which credit falls to
                // PlayerBet or less, recording when the player would run out of money.
                int maxIter = maxSteps;
                for (int i = 0; i < maxSteps; i++)
                {
                    // The bet is zero once credit is no longer above PlayerBet; with PlayerBet
                    // 10000 and credit 10000 the bet is 0.
                    var bet = credit > PlayerBet ? player.GetCurrentBet() : 0;
                    var prevValue = player.GetValue();
                    var winProto = BrainScript.Instance.GetWinPrototypeBeforeSpin(bet, "Levels/Social", credit, level, PlayerRide);
                    // The value after a win: prevValue 50000, multiplier 2.5 and bet 10000 give
                    // 75000. The cast truncates any fraction of the product.
                    long winSum = prevValue + (long)(winProto.BetWinMultiplier * bet);
                    // Read before AddBet, so the log shows the total bet before this step.
                    var dayIfCount = player.GetTotalBet();
                    float simulatedTime = manager.StepsToFloatNormalized(tournamenType, i);
                    // Ranks only the players started by simulatedTime. The real player's index
                    // here, which is -1 if it has not started, is passed to
                    // UpdatePlayersInTournament.
                    var sortedPlayers = tournament.players.Where(p => p.GetStartTime() <= simulatedTime).OrderByDescending(p => p.GetPoints()).ToList();
                    var index = sortedPlayers.FindIndex(p => p.IsRealPlayer());

                    // Only a gain changes the value and the credit; a zero multiplier leaves both
                    // untouched.
                    if (winSum > prevValue)
                    {
                        player.SetValue(winSum);
                        credit += winSum - prevValue;
                    }

                    xp += ProfileHelper.GetRewardExperienceByBet(bet);
                    var expInfo = ProfileHelper.GetExperienceInfo(level, xp);
                    // Subtracting the experience consumed by level-ups carries only the remainder
                    // forward, and level then takes _MaxLevel from the same result.
                    xp -= expInfo._UsedExperince;

                    // The bet added on the next line is the one read before this spin, not the
                    // reset PlayerBet.
                    player.SetCurrentBet(PlayerBet);
                    player.AddBet(bet);
                    manager.UpdatePlayersInTournament(tournamenType, simulatedTime, index);
                    tournament.players = tournament.players.OrderByDescending(p => p.GetPoints()).ToList();
                    // Credit is charged after the win is credited, so a step can net out positive.
                    credit -= bet;
                    level = expInfo._MaxLevel;

                    // The maxIter > i test keeps only the first step at which credit ran low.
                    if(credit <= PlayerBet && maxIter > i)
                    {
                        maxIter = i;
                    }


                    if (!StatisticLog)
                    {
                        string info = string.Empty;
                        var order = tournament.players.OrderByDescending(p => p.GetPoints()).ToList();
                        var iter = order.FindIndex(p => p.IsRealPlayer());
                        for (int x = 0; x < order.Count; x++)
                        {
                            var plr = order[x];
                            // The tag is "I" when the player's active time has passed or its start
                            // time is not yet reached, and "A" otherwise.
                            string act = simulatedTime >= 0 && (plr.GetActiveTime() <= simulatedTime || plr.GetStartTime() >= simulatedTime) ? "I" : "A";
                            info += plr.AiType() + " " + plr.GetPoints() + (DetailedInfo? string.Format(" {0} d{1:0.00} b{2:0.00}", act, plr.GetDifficulty(), (float)plr.GetCurrentBet() / PlayerBet) : string.Empty) + " | ";
                        }

                        // Columns: step, total bet before the step, the win converted with
                        // creditsToPTs, the real player's rank, its points, the remaining credit,
                        // then the per-player list.
                        m_logs.Add(string.Format("{0:000} | {1:000000000} | {2:000000} | {3:000} | {4:000000} | {5:000000000} | {6}", i, dayIfCount, 
                            (winSum - prevValue) * tournament.creditsToPTs, iter, player.GetPoints(), credit, info));
                    }
                }

                // The largest total bet among all players, used for comparison in the summary
                // line.
                var maxBet = tournament.players.OrderByDescending(p => p.GetTotalBet()).First().GetTotalBet();
                // A zero-based rank by points; 0 means first.
                int playerPos = tournament.players.OrderByDescending(p => p.GetPoints()).ToList().FindIndex(p => p.IsRealPlayer());

                if (StatisticLog)
                {
                    // Float division, so a zero total bet yields NaN or infinity in the log
                    // instead of throwing.
                    float fPT = (float)player.GetValue() / player.GetTotalBet();
                    m_logs.Add(string.Format("{0:0000} | {1:00} | {2:00} | {3:0.0000} | {4:000000000} | {5:000000000} | {6:000000000} | {7:000} | {8:000000000} | {9:000000000} | {10:000000000} | {11:000} | {12:000}/{13:000}", tournamentIter,
                        tournament.GetTargetPos(), playerPos, fPT, player.GetValue(), player.GetTotalBet(), maxBet, tournament.GetTotalPlayers(), tournament.GetJackpot(0), player.GetJackpotWin(), credit, level, maxIter, maxSteps));

                    // Starts a new ride but keeps its stats, flagging a new game session for the
                    // next tournament.
                    if (ResetRide)
                    {
                        var stats = PlayerRide.Stats;
                        PlayerRide = new PlayerRideVO();
                        PlayerRide.Stats = stats;
                        PlayerRide.Stats.NewGameSession = true;
                    }

                    // Saves the rank as a fraction of the players: rank 3 of 20 gives 0.15.
                    manager.SaveFinalPosition(tournamenType, (float)playerPos / tournament.GetTotalPlayers());
                }
                tournament.players = tournament.players.OrderByDescending(p => p.GetPoints()).ToList();

                if (!StatisticLog)
                {
                    break;
                }
            }

            // Rebuilds the tournament once more so the last simulated one does not stay in the
            // manager, then restores analytics, credit history and the test flag.
            manager.GetTournaments().Remove(tournamenType);
            manager.ResetTournament(true);
            AnalyticsWrapper.TrackToInfinario = true;
            UserSpinCreditHistory.ENABLE = true;
            manager.TestInProgress = false;
        }

        /// <summary>
        /// Picks the allowed bet closest to creditPercent of credit. With credit 1,000,000 and 0.01
        /// the target is 10000. On a tie Aggregate keeps the later, larger value, and an empty list
        /// would throw at the index lookups.
        /// </summary>
        private long GetAutoBetByPercent(float creditPercent, long credit, int level)
        {
            List<long> actualBetList = GetAcutalBetList(level, credit);
            long percent = (long)(credit * creditPercent);
            long maxValue = actualBetList[actualBetList.Count - 1];
            long minValue = actualBetList[0];

            long closest = actualBetList.Aggregate((x, y) => System.Math.Abs(x - percent) < System.Math.Abs(y - percent) ? x : y);
            if(closest <= minValue)
            {
                return minValue;
            }

            if (closest >= maxValue)
            {
                return maxValue;
            }

            return closest;
        }

        /// <summary>
        /// Builds the sorted list of bets the level allows from the "default" config, with
        /// affordable superbets added on top.
        /// </summary>
        static List<long> GetAcutalBetList(int playerLevel, long currency)
        {
            var betListId = "default";
            var betListConfig = ProfileHelper.GetBetListConfig(betListId);
            var allowedMinBet = ProfileHelper.GetMinBetByPlayerLevel(playerLevel, betListId);
            var allowedMaxBet = ProfileHelper.GetMaxBetByPlayerLevel(playerLevel, betListId);
            // Takes the inclusive range from the minimum to the maximum allowed bet, so both
            // values must appear in the config.
            var sortedList = betListConfig.GetRange(betListConfig.IndexOf(allowedMinBet), betListConfig.IndexOf(allowedMaxBet) - betListConfig.IndexOf(allowedMinBet) + 1);
            var superbetList = new List<long>();

            // Superbets are considered only when the level unlocks them and credit is at least the
            // unlock multiplier times the maximum allowed bet.
            if (playerLevel >= AllDefinitions.Economy.SUPERBET_UNLOCK_PLAYER_LEVEL && currency / allowedMaxBet >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER)
            {
                // Walks up the config from the maximum bet, adding each affordable bet plus the
                // first unaffordable one before stopping, so one bet just beyond the credit rule
                // is always included.
                for (int i = betListConfig.IndexOf(allowedMaxBet); i < betListConfig.Count; i++)
                {
                    var betValue = betListConfig[i];
                    if (sortedList.IndexOf(betValue) != -1) // skip bet from allowed sorted list
                    {
                        continue;
                    }

                    if (currency / betValue >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER)
                    {
                        superbetList.Add(betValue);
                    }
                    else
                    {
                        superbetList.Add(betValue);
                        break;
                    }
                }
            }

            // Union drops duplicates, and OrderBy sorts the result ascending.
            var actualSortedList = sortedList.Union(superbetList).ToList().OrderBy(x => x).ToList();
            return actualSortedList;
        }


        /// <summary>
        /// Replaces the ride and keeps its stats only when clearStats is false. Either way the new
        /// ride's Stats must be non-null, because its session flag is set right after.
        /// </summary>
        private void ResetSession(bool clearStats)
        {
            var stats = PlayerRide.Stats;
            PlayerRide = new PlayerRideVO();
            if (!clearStats)
            {
                PlayerRide.Stats = stats;
            }
            PlayerRide.Stats.NewGameSession = true;
            manager.ResetTournament(false);
        }
    }
}

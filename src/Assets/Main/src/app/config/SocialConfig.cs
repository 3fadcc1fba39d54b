/*
 * Static setup tables for the social tournament system: onboarding values, bet ladders, AI player
 * groups, level thresholds and live tournament instances. Each Init method takes a dictionary
 * owned by the caller, fills it, and returns that same instance. The table methods write only into
 * an empty dictionary, so calling them again never overwrites or merges with data already there.
 * InitTournaments instead adds only active tournament types whose keys are missing. It reads the
 * active list from the SocialManager singleton and then calls back into it, so that manager must
 * exist before this method runs.
 */
using System;
using System.Collections.Generic;
using Assets.Main.src.game.engines.Social;
using UnityEngine;

namespace Assets.Main.src.app.config
{
    public class SocialConfig
    {
        public const float JACKPOT_SOCIAL_PLAYER_UPDATE = 2.30f;
        public const int SOCIAL_MAX_HISTORY_PER_TOURNAMENT = 10;
        /// <summary>
        /// InitTournaments declares its own local random coefficient of 0.35 and does not read this
        /// constant.
        /// </summary>
        public const float SOCIAL_DIFFICULTY_RANDOM_COEF = 0.5f;
        public const int MAX_AVAILABLE_TOURNAMENTS = 3;
        public const int NOTIFICATION_ID = 1000016;

        /// <summary>
        /// All six tournament types get the same three values. Each call builds a new list, so a
        /// later change to one type's list does not affect the others.
        /// </summary>
        public static void InitOnBoargingValues()
        {
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.JUNIOR, new List<float>() { 0.1f, 0, 0.15f });
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.NOVICE, new List<float>() { 0.1f, 0, 0.15f });
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.VETERAN, new List<float>() { 0.1f, 0, 0.15f });
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.EXPERT, new List<float>(){ 0.1f, 0, 0.15f });
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.MASTER, new List<float>(){ 0.1f, 0, 0.15f });
            SocialDefinitions.TrySetupOnboarding(SocialDefinitions.ETournamentType.GRANDMASTER, new List<float>() { 0.1f, 0, 0.15f });
        }

        /// <summary>
        /// Adds nothing unless the dictionary is empty. A dictionary that already holds even one
        /// tier gets no other tiers added. A null argument throws when Count is read.
        /// </summary>
        public static Dictionary<SocialDefinitions.ETournamentType, List<long>> InitTournamentsBets(Dictionary<SocialDefinitions.ETournamentType, List<long>> tournamentsBets)
        {
            if (tournamentsBets.Count == 0)
            {
                // Every ladder has seven bets at 1, 1.5, 2.5, 3.5, 5, 7.5 and 10 times its tier
                // base, and each base is ten times the previous one. As a result each tier's top
                // bet equals the next tier's lowest bet, as with JUNIOR ending at 10000 and NOVICE
                // starting at 10000. The largest value, 1,000,000,000, fits easily in a long.
                tournamentsBets.Add(SocialDefinitions.ETournamentType.JUNIOR, new List<long> { 1000L, 1500L, 2500L, 3500L, 5000L, 7500L, 10000L });
                tournamentsBets.Add(SocialDefinitions.ETournamentType.NOVICE, new List<long> { 10000L, 15000L, 25000L, 35000L, 50000L, 75000L, 100000L });
                tournamentsBets.Add(SocialDefinitions.ETournamentType.VETERAN, new List<long> { 100000L, 150000L, 250000L, 350000L, 500000L, 750000L, 1000000L });
                tournamentsBets.Add(SocialDefinitions.ETournamentType.EXPERT, new List<long> { 1000000L, 1500000L, 2500000L, 3500000L, 5000000L, 7500000L, 10000000L });
                tournamentsBets.Add(SocialDefinitions.ETournamentType.MASTER, new List<long> { 10000000L, 15000000L, 25000000L, 35000000L, 50000000L, 75000000L, 100000000L });
                tournamentsBets.Add(SocialDefinitions.ETournamentType.GRANDMASTER, new List<long> { 100000000L, 150000000L, 250000000L, 350000000L, 500000000L, 750000000L, 1000000000L });
            }
            return tournamentsBets;
        }

        /// <summary>
        /// Fills four groups only when the dictionary is empty: 18 entries in the first group, 12
        /// in the second and 6 in each of the last two. The five constructor arguments are
        /// positional, so reordering values here changes behaviour in PlayerSettingsVo.
        /// </summary>
        public static Dictionary<SocialDefinitions.EPlayerGroup, List<SocialManager.PlayerSettingsVo>> InitPlayerGroups(Dictionary<SocialDefinitions.EPlayerGroup, List<SocialManager.PlayerSettingsVo>> playerGroups)
        {
            if (playerGroups.Count == 0)
            {
                // Three blocks of six. The first six use 0.5 and -1 in the last position and cycle
                // NORMAL, HARD, INSANE twice. The next six use 1 with 0.6 or 0.7 last. The final
                // six are identical EASY entries.
                playerGroups.Add(SocialDefinitions.EPlayerGroup.SOLID, new List<SocialManager.PlayerSettingsVo>() { 
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.NORMAL, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.HARD, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.INSANE, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.NORMAL, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.HARD, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1f, SocialDefinitions.EAiTypes.INSANE, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.NORMAL, 0f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.HARD, 0f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.INSANE, 0f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.NORMAL, 0f, 0.7f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.HARD, 0f, 0.7f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.INSANE, 0f, 0.7f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, 0f, -1f)
                });

                // Four bands on the second argument (1.5, 2.5, 3.5, 5). Each band has one entry
                // per type, NORMAL, HARD and INSANE, and both trailing values are -1.
                playerGroups.Add(SocialDefinitions.EPlayerGroup.COMPETITION, new List<SocialManager.PlayerSettingsVo>() {
                    new SocialManager.PlayerSettingsVo(0.5f, 1.5f, SocialDefinitions.EAiTypes.NORMAL, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1.5f, SocialDefinitions.EAiTypes.HARD, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 1.5f, SocialDefinitions.EAiTypes.INSANE, -1f, -1f),

                    new SocialManager.PlayerSettingsVo(0.5f, 2.5f, SocialDefinitions.EAiTypes.NORMAL, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 2.5f, SocialDefinitions.EAiTypes.HARD, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 2.5f, SocialDefinitions.EAiTypes.INSANE, -1f, -1f),

                    new SocialManager.PlayerSettingsVo(0.5f, 3.5f, SocialDefinitions.EAiTypes.NORMAL, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 3.5f, SocialDefinitions.EAiTypes.HARD, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 3.5f, SocialDefinitions.EAiTypes.INSANE, -1f, -1f),

                    new SocialManager.PlayerSettingsVo(0.5f, 5f, SocialDefinitions.EAiTypes.NORMAL, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 5f, SocialDefinitions.EAiTypes.HARD, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(0.5f, 5f, SocialDefinitions.EAiTypes.INSANE, -1f, -1f),
                });

                // Same first, second and last values as the 0.6/0.7 entries of SOLID, but the
                // fourth argument is -1 instead of 0.
                playerGroups.Add(SocialDefinitions.EPlayerGroup.AFK, new List<SocialManager.PlayerSettingsVo>() {
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.NORMAL, -1f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.HARD, -1f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.INSANE, -1f, 0.6f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.NORMAL, -1f, 0.7f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.HARD, -1f, 0.7f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.INSANE, -1f, 0.7f) });

                // Six identical EASY entries with -1 in both trailing positions.
                playerGroups.Add(SocialDefinitions.EPlayerGroup.VATA, new List<SocialManager.PlayerSettingsVo>() {
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f),
                    new SocialManager.PlayerSettingsVo(1f, 1f, SocialDefinitions.EAiTypes.EASY, -1f, -1f) });
            }
            return playerGroups;
        }

        /// <summary>
        /// Keys are thresholds 0, 50, 200 and 500. Each threshold lists three consecutive tiers,
        /// and the window slides up by one tier per threshold, so neighbouring thresholds share two
        /// tiers. The dictionary is filled only when it is empty.
        /// </summary>
        public static Dictionary<int, List<SocialDefinitions.ETournamentType>> InitTournamentLvlFilter(Dictionary<int, List<SocialDefinitions.ETournamentType>> tournamentsPerLevel)
        {
            if (tournamentsPerLevel.Count == 0)
            {
                tournamentsPerLevel.Add(0, new List<SocialDefinitions.ETournamentType>() { SocialDefinitions.ETournamentType.JUNIOR, SocialDefinitions.ETournamentType.NOVICE, SocialDefinitions.ETournamentType.VETERAN });
                tournamentsPerLevel.Add(50, new List<SocialDefinitions.ETournamentType>() { SocialDefinitions.ETournamentType.NOVICE, SocialDefinitions.ETournamentType.VETERAN, SocialDefinitions.ETournamentType.EXPERT });
                tournamentsPerLevel.Add(200, new List<SocialDefinitions.ETournamentType>() { SocialDefinitions.ETournamentType.VETERAN, SocialDefinitions.ETournamentType.EXPERT, SocialDefinitions.ETournamentType.MASTER });
                tournamentsPerLevel.Add(500, new List<SocialDefinitions.ETournamentType>() { SocialDefinitions.ETournamentType.EXPERT, SocialDefinitions.ETournamentType.MASTER, SocialDefinitions.ETournamentType.GRANDMASTER });
            }
            return tournamentsPerLevel;
        }

        /// <summary>
        /// Adds a TournamentData for every active type that is not already a key and leaves
        /// existing entries untouched. It always finishes by asking the manager to drop inactive
        /// tournaments.
        /// </summary>
        public static Dictionary<SocialDefinitions.ETournamentType, TournamentData> InitTournaments(Dictionary<SocialDefinitions.ETournamentType, TournamentData> tournaments)
        {
            // The active list comes from the manager's state; any type missing from it is skipped
            // below, even when the dictionary is empty.
            List<SocialDefinitions.ETournamentType> availableTournaments = SocialManager.Instance().GetActiveTournaments();
            int minP = 19;
            float difficultyCoef = 0.789f;
            float difficultyRandomCoef = 0.35f;

            // Unity's integer Random.Range excludes its upper bound, so each count falls between
            // 30 and 100 inclusive. All six counts are drawn on every call, even for tiers that
            // already exist or are inactive, and those draws are then discarded.
            int juniorPlayers = UnityEngine.Random.Range(30, 101);
            int noviceplauers = UnityEngine.Random.Range(30, 101);
            int veteranPlayers = UnityEngine.Random.Range(30, 101);
            int expertPlayers = UnityEngine.Random.Range(30, 101);
            int masterPlayers = UnityEngine.Random.Range(30, 101);
            int grandPlayers = UnityEngine.Random.Range(30, 101);

            int mins = 1800; //30 mins
            // The second constructor argument is (minP + scaled players) times this factor.
            float updatePlayerCoef = 8.0f;
            // JUNIOR scales the whole player count: for 50 players, (19 + 50 * 0.789) * 8 = 467.6.
            // The other tiers scale only the count above minP. With 50 players NOVICE gives (19 +
            // 31 * 0.789) * 8 ≈ 347.7, and across 30 to 100 players the result spans about 221.4
            // to 663.3.
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.JUNIOR) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.JUNIOR))
                tournaments.Add(SocialDefinitions.ETournamentType.JUNIOR, new TournamentData("JUNIOR", (minP + juniorPlayers * difficultyCoef) * updatePlayerCoef, mins, 0.010f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.JUNIOR, difficultyRandomCoef), juniorPlayers, SocialDefinitions.ETournamentType.JUNIOR));
            // The fourth argument falls tenfold per tier, from 0.01 for JUNIOR down to 0.0000001
            // for GRANDMASTER. When adding a tier, keep this pattern in step with its name and
            // enum key.
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.NOVICE) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.NOVICE))
                tournaments.Add(SocialDefinitions.ETournamentType.NOVICE, new TournamentData("NOVICE", (minP + (noviceplauers - minP) * difficultyCoef) * updatePlayerCoef, mins, 0.0010f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.NOVICE, difficultyRandomCoef), noviceplauers, SocialDefinitions.ETournamentType.NOVICE));
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.VETERAN) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.VETERAN))
                tournaments.Add(SocialDefinitions.ETournamentType.VETERAN, new TournamentData("VETERAN", (minP + (veteranPlayers - minP) * difficultyCoef) * updatePlayerCoef, mins, 0.0001f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.VETERAN, difficultyRandomCoef), veteranPlayers, SocialDefinitions.ETournamentType.VETERAN));
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.EXPERT) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.EXPERT))
                tournaments.Add(SocialDefinitions.ETournamentType.EXPERT, new TournamentData("EXPERT", (minP + (expertPlayers - minP) * difficultyCoef) * updatePlayerCoef, mins, 0.00001f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.EXPERT, difficultyRandomCoef), expertPlayers, SocialDefinitions.ETournamentType.EXPERT));
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.MASTER) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.MASTER))
                tournaments.Add(SocialDefinitions.ETournamentType.MASTER, new TournamentData("MASTER", (minP + (masterPlayers - minP) * difficultyCoef) * updatePlayerCoef, mins, 0.000001f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.MASTER, difficultyRandomCoef), masterPlayers, SocialDefinitions.ETournamentType.MASTER));
            if (availableTournaments.Contains(SocialDefinitions.ETournamentType.GRANDMASTER) && !tournaments.ContainsKey(SocialDefinitions.ETournamentType.GRANDMASTER))
                tournaments.Add(SocialDefinitions.ETournamentType.GRANDMASTER, new TournamentData("GRANDMASTER", (minP + (grandPlayers - minP) * difficultyCoef) * updatePlayerCoef, mins, 0.0000001f, SocialDefinitions.GetTournamentDifficulty(SocialDefinitions.ETournamentType.GRANDMASTER, difficultyRandomCoef), grandPlayers, SocialDefinitions.ETournamentType.GRANDMASTER));

            // Runs after every addition, and also on calls that added nothing.
            SocialManager.Instance().RemoveInactiveTournaments();

            // The caller's dictionary is returned, now holding any newly added tournaments.
            return tournaments;
        }
    }
}

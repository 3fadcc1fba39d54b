/*
 * Holds the enums, save-key strings and static setup helpers for the social tournament feature.
 * InitAis and InitJackpotTable fill a caller-owned dictionary only when it is empty and return
 * that same instance, so repeated calls keep the first contents. TrySetupOnboarding and
 * GetTournamentDifficulty both work on the per-type history list in UserModel's profile.
 * Onboarding adds an entry with queued positions once per type. Difficulty returns the first
 * queued position while any remain; otherwise it derives a value in [0, 1] from past positions and
 * difficulties.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model.user;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.game.engines.Social
{
    public class SocialDefinitions
    {
        /// <summary>
        /// Each value gets its own weight table in InitAis; PLAYER uses the same numbers as NORMAL.
        /// </summary>
        public enum EAiTypes
        {
            PLAYER,
            EASY,
            NORMAL,
            HARD,
            INSANE,
        }

        public enum ETournamentsState
        {
            IDLE,
            SELECTING,
            RUNNING,
            WAITING,
            FINISHED,
        };

        public enum ETournamentState
        {
            RUNNING,
            FINISHED,
            CLAIMING,
            CLAIMED
        }

        public enum EPlayerGroup
        {
            SOLID,
            COMPETITION,
            AFK,
            VATA,
        }

        public enum ETournamentType
        {
            JUNIOR,
            NOVICE,
            VETERAN,
            EXPERT,
            MASTER,
            GRANDMASTER,
        }

        /// <summary>
        /// Plain data holder with public fields and no logic.
        /// </summary>
        public class TournamentTrackingData
        {
            public string tournamentName;
            public long prizePool; //Potential prize
            public long prizeWin; //Won prize
            public int spins; //Spins we withdraw
            public int targetPosition;
            public int realPosition;
            public int playersCount; //Players count in the player's tournament
            public int tournamentLength; //How many seconds remain while the player join tournament
            public int joinTime; // Unix server time when player join
            public int leaveTime; // Unix server time when player leave
            public int finishedActive; // 1 or 0 player is in the game or not
        }

        public const string SOCIAL_NOTIFICATIONS_SAVEID = "SocialNotificationsState";
        public const string JACKPOT_SOCIAL_SAVEID = "SocialSlotState";
        public const string JACKPOT_SOCIAL_TIMER_PREFIX = "SocialJackpotTimer";
        /// <summary>
        /// Each table pairs 18 weights with 18 values from 0 to 60, and every weight row sums to 1.
        /// Weight on value 0 falls from EASY (0.85) through NORMAL and HARD to INSANE (0.67),
        /// moving toward the larger values. EASY gives zero weight to 25 and above. A non-empty
        /// dictionary is returned untouched, even if it lacks some types.
        /// </summary>
        public static Dictionary<EAiTypes, ProbabilityItem<float>[]> InitAis(Dictionary<EAiTypes, ProbabilityItem<float>[]> globalAi)
        {
            if (globalAi.Count == 0)
            {
                globalAi.Add(EAiTypes.PLAYER, SetupProbabilities(
                                                                        new float[]  { 0.7970f, 0.0400f, 0.0400f, 0.0400f, 0.0400f,   0.0040f, 0.0045f, 0.0045f, 0.0045f,   0.0045f, 0.0045f, 0.0045f, 0.0065f,   0.0015f, 0.0010f, 0.0010f, 0.0010f, 0.0010f },
                                                                        new float[]  {  0f,       1f,     2f,      3f,      4f,         5f,       6f,       7f,       8f,          9f,      10f,      15f,      20f,         25f,      30f,      35f,    40f,    60f    }                          ));

                globalAi.Add(EAiTypes.EASY, SetupProbabilities(
                                                                        new float[]  { 0.8500f, 0.0400f, 0.0350f, 0.0300f, 0.0250f,   0.0025f, 0.0025f, 0.0025f, 0.0025f,   0.0025f, 0.0025f, 0.0025f, 0.0025f,   0f, 0f, 0f, 0f, 0f },
                                                                        new float[]  {    0f,       1f,     2f,     3f,       4f,        5f,       6f,       7f,       8f,          9f,      10f,      15f,      20f,         25f,      30f,      35f,    40f,    60f    }                           ));

                globalAi.Add(EAiTypes.NORMAL, SetupProbabilities(
                                                                        new float[]  { 0.7970f, 0.0400f, 0.0400f, 0.0400f, 0.0400f,   0.0040f, 0.0045f, 0.0045f, 0.0045f,   0.0045f, 0.0045f, 0.0045f, 0.0065f,   0.0015f, 0.0010f, 0.0010f, 0.0010f, 0.0010f },
                                                                        new float[]  {  0f,       1f,     2f,      3f,      4f,         5f,       6f,       7f,       8f,          9f,      10f,      15f,      20f,         25f,      30f,      35f,    40f,    60f    }                           ));

                globalAi.Add(EAiTypes.HARD, SetupProbabilities(
                                                                        new float[]  { 0.7495f, 0.0400f, 0.0400f, 0.0400f, 0.0400f,   0.0075f, 0.0075f, 0.0075f, 0.0075f,   0.0075f, 0.0075f, 0.0075f, 0.0150f,   0.0050f, 0.0050f, 0.0050f, 0.0040f, 0.0040f },
                                                                        new float[]  {  0f,       1f,     2f,      3f,      4f,         5f,       6f,       7f,       8f,          9f,      10f,      15f,      20f,         25f,      30f,      35f,    40f,    60f    }                           ));

                globalAi.Add(EAiTypes.INSANE, SetupProbabilities(
                                                                        new float[]  { 0.670f, 0.0400f, 0.0400f, 0.0400f, 0.0400f,   0.0150f, 0.0150f, 0.0150f, 0.0150f,    0.0150f, 0.0200f, 0.0200f, 0.0200f,   0.01f, 0.01f, 0.005f, 0.005f, 0.005f },
                                                                        new float[]  {  0f,       1f,     2f,      3f,      4f,         5f,       6f,       7f,        8f,          9f,      10f,      15f,      20f,         25f,      30f,      35f,    40f,    60f    }                           ));
            }

            return globalAi;
        }

        public static Dictionary<int, float> InitJackpotTable(Dictionary<int, float> jackpotWinTables)
        {
            // Keys run from 0 to 9 and the fractions sum to 1. Key 0 gets 0.5 and each of keys 5
            // to 9 gets 0.024.
            if (jackpotWinTables.Count == 0)
            {
                jackpotWinTables.Add(0, 0.5f);
                jackpotWinTables.Add(1, 0.2f);
                jackpotWinTables.Add(2, 0.1f);
                jackpotWinTables.Add(3, 0.04f);
                jackpotWinTables.Add(4, 0.04f);
                jackpotWinTables.Add(5, 0.024f);
                jackpotWinTables.Add(6, 0.024f);
                jackpotWinTables.Add(7, 0.024f);
                jackpotWinTables.Add(8, 0.024f);
                jackpotWinTables.Add(9, 0.024f);
            }

            return jackpotWinTables;
        }

        public static void TrySetupOnboarding(ETournamentType tournamentType, List<float> onBoardingTargetPosList)
        {
            var currentHistory = UserModel.Instance.UserProfileVo.SocialHistory;

            // Only the first call per type takes effect; later calls do not replace the queued
            // positions. The caller's list is stored by reference, so changes made to it after
            // this call show up in the history.
            if (!currentHistory.Exists(s => s.TournamentType == tournamentType))
            {
                currentHistory.Add(new TournamentHistoryDataVO
                {
                    TournamentType = tournamentType,
                    LastPositionsHistory = new List<float>(),
                    OnBoardingPositions = onBoardingTargetPosList,
                    DifficultyHistory = new List<float>()
                });
            }
        }

        /// <summary>
        /// avgDifficulty acts as the target mean of past positions.
        /// </summary>
        public static float GetTournamentDifficulty(ETournamentType tournamentType, float avgDifficulty)
        {
            var currentHistory = UserModel.Instance.UserProfileVo.SocialHistory;
            var TournamentHistoryDataVO = new List<float>();
            var DifficultyHistoryData = new List<float>();

            // Without an entry for the type, both lists stay empty and only avgDifficulty and the
            // random factor shape the result.
            if (currentHistory.Exists(s => s.TournamentType == tournamentType))
            {
                // If several entries share the type, the first one is used.
                var existTournamentHistory = currentHistory.Find(s => s.TournamentType == tournamentType);
                // While onboarding positions are queued, the first one is returned as is, without
                // clamping or randomness; this method does not remove it.
                if (existTournamentHistory.OnBoardingPositions.Count > 0)
                {
                    return existTournamentHistory.OnBoardingPositions.First();
                }

                TournamentHistoryDataVO = existTournamentHistory.LastPositionsHistory;
                DifficultyHistoryData = existTournamentHistory.DifficultyHistory;
            }

            // Random.Range with float bounds can return 1, so the scale factor 0.5 + randMult lies
            // in [0.5, 1.5].
            float randMult = Random.Range(0f, 1f);
            // avg*(n+1) - sum is the value that would make the mean of the n past positions plus
            // one more equal avgDifficulty. It is then scaled by the random factor and clamped to
            // [0, 1]. Example: avg 0.5 with history [0.4, 0.6] gives 0.5*3 - 1.0 = 0.5, and
            // randMult 0.5 keeps it at 0.5. With no history the result is avg times the factor,
            // e.g. 0.6 * 1.5 = 0.9.
            float difficulty = System.Math.Min(1,
                                               System.Math.Max(0,
                                                                    (0.5f + randMult * 1f) * (avgDifficulty *
                                                                                            (TournamentHistoryDataVO.Count + 1) -
                                                                                            TournamentHistoryDataVO.Sum())));

            // Last() and Min() throw on an empty list, so this check and the one below are skipped
            // when a history they read is empty, including when no history exists for the type.
            if (TournamentHistoryDataVO.Count > 0 && DifficultyHistoryData.Count > 0 &&
                TournamentHistoryDataVO.Last() < DifficultyHistoryData.Last() && TournamentHistoryDataVO.Last() > 0.1f)
            {
                // When the last position fell below the last difficulty but stayed above 0.1, the
                // gap is subtracted. Example: last position 0.3 and last difficulty 0.5 lower the
                // result by 0.2 before clamping.
                difficulty = System.Math.Min(1,
                                             System.Math.Max(0,
                                                             difficulty - (DifficultyHistoryData.Last() - TournamentHistoryDataVO.Last()))
                                                                               );
            }

            // If every recorded position is above 0.1, all earlier adjustments are discarded for a
            // random value in [0, 0.1].
            if (TournamentHistoryDataVO.Count > 0 && TournamentHistoryDataVO.Min() > 0.1f)
            {
                difficulty = Random.Range(0f, 0.1f);
            }

            return difficulty;
        }

        public static ProbabilityItem<float>[] SetupProbabilities(float[] probabilities, float[] multipliers)
        {
            // Extra entries in the longer array are ignored; every table in InitAis passes arrays
            // of equal length.
            int n = Mathf.Min(probabilities.Length, multipliers.Length);
            var probItems = new ProbabilityItem<float>[n];

            for (int i = 0; i < n; i++)
            {
                // Weight i is paired with value i.
                probItems[i] = new ProbabilityItem<float>(probabilities[i], multipliers[i]);
            }

            return probItems;
        }
    }
}

/*
 * Holds one tournament participant's score, bets and activity window as a serializable record,
 * with most derived values looked up through SocialManager. The constructor fills the fields and
 * ends by calling UpdateMe, so a new instance already has Step 1. On each UpdateMe an AI entry may
 * raise Value by a weighted random multiple of CurrentBet and adds CurrentBet to TotalBet, while a
 * real player only advances Step. Points come from Value or LastValue times a tournament's
 * creditsToPTs, and the tournament and position lookups search SocialManager's tournaments for the
 * player list that contains this instance.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.game.engines.Social
{
    [System.Serializable]
    public class PlayerData
    {
        public string Nick;
        public long Value;
        public long LastValue;
        public int Step;
        public bool IsPlayer;
        public SocialDefinitions.EAiTypes CurrentEAi;
        public float Difficulty;
        public long CurrentBet;
        public long TotalBet;
        public float ActiveTime;
        public float FromTime;

        public PlayerData(long score, float difficulty, long currentBet, SocialDefinitions.EAiTypes aiType, float startTime = -1, float endTime = -1, bool realPlayer = false, bool repeatingNames = false) {
            IsPlayer = realPlayer;
            Step = 0;
            Value = score;
            // AI entries get an empty nick; only a real player takes the name from OponentsHelper.
            Nick = !realPlayer ? string.Empty : OponentsHelper.Instance().GetPlayerName();
            Difficulty = difficulty;
            CurrentBet = currentBet;
            TotalBet = 0;
            CurrentEAi = aiType;
            // A value inside [0, 1] is kept as given; anything outside it, including the default
            // -1, is replaced by the result of SocialManager's curve for that argument. ActiveTime
            // below follows the same rule.
            FromTime = startTime < 0 || startTime > 1 ? SocialManager.GetRegistrationCurve(startTime) : startTime;
            ActiveTime = endTime < 0 || endTime > 1 ? SocialManager.GetExpirationCurve(endTime) : endTime;

            // Runs the first step right away, so Step goes from 0 to 1 and an AI entry may already
            // gain value and add its first bet.
            UpdateMe();
        }

        public float GetDifficulty() => Difficulty;

        public int GetStep() => Step;

        public SocialDefinitions.EAiTypes AiType() => CurrentEAi;

        /// <summary>
        /// Player places new bet. That means update and play!
        /// </summary>
        public void UpdateMe() {
            //fist update step
            Step++; //update steps

            //if is real player, THE PLAYER will do its own thing based on user spins
            if (IsRealPlayer()) {
                // Real players leave here before AddBet, so UpdateMe never changes their TotalBet.
                return;
            }

            //step the AI will do based on its EAI probability
            if (Randomizer.GetRandomValue() < Difficulty)
            {
                // Picks one weighted entry from the global AI table for this entry's AI type; its
                // Value is used as a multiplier of the current bet.
                ProbabilityItem<float> initValue = Randomizer.RandomWithProbability(Manager().GloabalAi[CurrentEAi]);

                //apply that calculation to player value
                long valToSet = Value + (long)(initValue.Value * CurrentBet);
                // Only gains are applied. With Value 1000, bet 50 and multiplier 2.5 the result is
                // 1000 + 125 = 1125 and is set; a multiplier of -1 gives 950 and Value stays 1000.
                if (valToSet > Value) {
                    SetValue(valToSet);
                }
            }
            // The bet is added on every AI step, whether or not the difficulty roll succeeded.
            AddBet(CurrentBet); //add current bet
        }

        public bool IsActive() {
            if (TimeManager.Instance.IsExist(Manager().GetCurrentTimerId())) {
                if (TimeManager.Instance.IsExpired(Manager().GetCurrentTimerId())) return false;
                else {
                    // percent is the elapsed fraction of the current timer: with duration 100 and
                    // 25 remaining it is 0.75, so the entry counts as active while ActiveTime is
                    // at least 0.75. A missing or expired timer makes every entry inactive.
                    var percent = 1f - (TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(Manager().GetCurrentTimerId())
                        / TimeManager.Instance.GetTimerInfo(Manager().GetCurrentTimerId())._Duration);
                    return percent <= ActiveTime;
                }
            }
            else return false;
        }

        public float GetStartTime() => FromTime;
        public float GetActiveTime() => ActiveTime;

        public void ShiftDifficulty(float newTargetDiff, float min = 0, float max = 1) {
            // Scales the current difficulty rather than replacing it: 0.5 with factor 1.4 becomes
            // 0.7, then clamped to [min, max].
            Difficulty = Mathf.Clamp(Difficulty * newTargetDiff, min, max);
        }

        public void SetCurrentBet(long bet) {
            CurrentBet = bet;
        }

        public void AddBet(long bet) {
            TotalBet += bet;
        }

        public long GetCurrentBet() => CurrentBet;

        public long GetTotalBet() => TotalBet;

        public bool IsRealPlayer() => IsPlayer;

        public string GetNick() => Nick;

        public void AddValue(long winValue) {
            Value += winValue;
        }

        public void SetValue(long winValue) {
            Value = winValue;
        }

        public void UpdateLastValue() {
            LastValue = Value;
        }

        /// <summary>
        /// GetTournament uses First, so this throws if no tournament's player list contains this
        /// instance.
        /// </summary>
        public int GetPosition() => GetTournament().players.IndexOf(this);

        public TournamentData GetTournament() => Manager().GetTournaments().First(t => t.Value.players.Contains(this)).Value;

        public long GetJackpotWin() => Manager().GetJackpotForPlayer(GetTournament(), this);

        /// <summary>
        /// Uses the current tournament's rate, not the rate of the tournament holding this player:
        /// rate 0.01 and LastValue 12345 give 123.45, rounded to 123.
        /// </summary>
        public long GetLastPoints() => (long)(Mathf.Round(Manager().GetCurrentTournament().creditsToPTs * LastValue));

        public long GetPoints() => (long)(Mathf.Round(Manager().GetCurrentTournament().creditsToPTs * Value));

        /// <summary>
        /// Same conversion as GetPoints, but with the rate of the tournament stored under the given
        /// type.
        /// </summary>
        public long GetPointsInTournament(SocialDefinitions.ETournamentType tournamentType) => (long)(Mathf.Round(Manager().GetTournaments()[tournamentType].creditsToPTs * Value));

        public long GetLastValue() => LastValue;

        public long GetValue() => Value;

        private SocialManager Manager() => SocialManager.Instance();
    }
}

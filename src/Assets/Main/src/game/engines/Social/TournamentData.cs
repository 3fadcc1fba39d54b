/*
 * Holds one tournament's serializable state: players, jackpot settings, timing and state. The
 * constructor takes the minimum bet, the generated players and, during a test with a custom
 * target, a forced difficulty from SocialManager. SetupTimer registers a countdown with
 * TimeManager under the id the manager maps to this tournament, and GetJackpot and GetTargetPos
 * derive values from the player list.
 */
using System;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using UnityEngine;
using System.Collections.Generic;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.game.engines.Social
{
    [Serializable]
    public class TournamentData
    {
        public float myDifficulty;
        public float remainingTime;
        public string myName;
        public DateTime startTime;

        public SocialDefinitions.ETournamentType Type;
	    public int spinsCount;


        public SocialDefinitions.ETournamentState currentState;


        public List<PlayerData> players = new List<PlayerData>();
        public long initialJackpot = 100000;
        public float timerLength = 600f;
        public float creditsToPTs = 0.001f;

        /// <summary>
        /// Both start at -1 and are not changed by anything in this class.
        /// </summary>
        public int joined = -1;
        public int left = -1;



        public TournamentData(string name, float initJackpotMult, float timeLength, float crToPTs, float difficulty, int totalPlayers, SocialDefinitions.ETournamentType typ)
        {
            var minBet = SocialManager.Instance().GetMinBet(typ);

            myName = name;
            // Starting jackpot is a multiple of the minimum bet for this type, e.g. a multiplier
            // of 200 with a minimum bet of 500 gives 100000.
            initialJackpot = (long)(initJackpotMult * minBet);
            timerLength = timeLength;
            remainingTime = timeLength;
            creditsToPTs = crToPTs;
            // A running test with a custom target position replaces the given difficulty, and the
            // players below are generated from that value.
            myDifficulty = SocialManager.Instance().TestInProgress && SocialManager.Instance().TestComponent.CustomTargetPos ? SocialManager.Instance().TestComponent.TargetPos : difficulty;
            players = SocialManager.Instance().GeneratePlayers(myDifficulty, totalPlayers, minBet);
            Type = typ;

            currentState = SocialDefinitions.ETournamentState.RUNNING;
        }

        
        /// <summary>
        /// isRunningFor scales the timer: zero creates no timer, 0.5 with timerLength 600 creates
        /// one of 300.
        /// </summary>
        public void SetupTimer(float isRunningFor)
        {
            if (isRunningFor == 0)
                return;

            var manager = SocialManager.Instance();

            startTime = TimeManager.Instance.GetCurrentTime();
            // Finds this instance's key among the manager's tournaments to build the timer id;
            // First throws if this tournament is not registered there.
            TimeManager.Instance.CreateTimer(manager.GetTargetTimerId(manager.GetTournaments().First(t => t.Value == this).Key), timerLength * isRunningFor);
        }

        public void SwitchCurrentState(SocialDefinitions.ETournamentState targetState)
        {
            currentState = targetState;
        }

        public string GetName()
        {
            return myName;
        }

        public SocialDefinitions.ETournamentType GetEType()
        {
            return Type;
        }

        public void SetRemainingTime(float time)
        {
            remainingTime = time;
        }

        public float GetRemainingTime()
        {
            return remainingTime;
        }

        public float GetDifficulty()
        {
            return myDifficulty;
        }

        public int GetTotalPlayers()
        {
            return players.Count;
        }

        public SocialDefinitions.ETournamentState GetCurrentState()
        {
            return currentState;
        }

        /// <summary>
        /// Maps difficulty onto a list index, e.g. 0.5 with 11 players gives RoundToInt(0.5 * 10) =
        /// 5.
        /// </summary>
        public int GetTargetPos()
        {
            return Mathf.RoundToInt(GetDifficulty() * (GetTotalPlayers() - 1));
        }

        public long GetJackpot(int roundTo = 0)
        {
            // Each player's total bet contributes the manager's per-player jackpot percentage; the
            // sum is truncated to a whole number.
            long total = (long)players.Sum(p => p.GetTotalBet() * SocialManager.Instance().GetJackpotPercentPerPlayer());

            long sum = total + initialJackpot;
            // A nonzero roundTo rounds the sum to that many significant digits; zero returns it
            // exact.
            if (roundTo != 0)
            {
                return (long)MathHelper.RoundToSignificantDigits(sum, roundTo);
            }
            return sum;
        }

    }
}

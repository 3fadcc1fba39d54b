/*
 * Serializable record of one bet outcome: stake, win multiplier, credits won and balance change,
 * all set by the constructor, with no logic of its own.
 */
using System;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class BetWinStatVO
    {
        public long Bet;
        public float WinMultiplier;
        public long CreditsWin;
        public long CreditsBallanceChange;

        public BetWinStatVO(long bet, float winMultiplier, long creditsWin, long creditsBallanceChange)
        {
            this.Bet = bet;
            this.WinMultiplier = winMultiplier;
            this.CreditsWin = creditsWin;
            this.CreditsBallanceChange = creditsBallanceChange;
        }
    }
}

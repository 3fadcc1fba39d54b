/*
 * Serializable holder for one jackpot's id, its end and current amounts, and its update time.
 */
using System;

namespace Assets.Main.src.app.model
{
    [System.Serializable]
    public class JackpotVO
    {
        public string JackpotId;
        public double EndJackpot;
        public double CurrentJackpot;
        public DateTime UpdateTimeJackpot;
    }
}

using System;
using System.Collections.Generic;



namespace Assets.External_Assets.Utils.time.timeManager
{
    /// <summary>
    /// Saved state; a timer id is meant to sit in only one of the two dictionaries.
    /// </summary>
    [Serializable]
    public class TimeManagerVO
    {

            public Dictionary<string, TimerInfoVO> _ExpiredTimer = new Dictionary<string, TimerInfoVO>();
        public Dictionary<string, TimerInfoVO> _RunningTimer = new Dictionary<string, TimerInfoVO>();

        /// <summary>
        /// Pochadza s GetTimeStamp
        /// </summary>
        public Dictionary<string, long> _TimeStamp = new Dictionary<string, long>();
    }

    [Serializable]
    public class TimerInfoVO
    {
        public string _Id;
        /// <summary>
        /// Cas kedy sa timer expired, ak nie je expired tak sa pouziva aj ako cas kedy sa expired stane
        /// </summary>
        public DateTime _ExpirateDateTime;
        /// <summary>
        /// A text copy of the expiry, set every time the date changes; it uses the current
        /// culture's format.
        /// </summary>
        public string _ExpirateDateTimeString;
        /// <summary>
        /// The seconds it was created with; it is not changed when UpdateTimerIfRunning moves the
        /// date.
        /// </summary>
        public float _Duration;
        public bool _IsExpired;
    }
}

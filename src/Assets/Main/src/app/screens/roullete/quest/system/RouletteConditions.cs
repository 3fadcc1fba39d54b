/*
 * Quest conditions for roulette, each bound to one RouletteEngine event. Init subscribes the
 * condition and DeInit unsubscribes it. Spin and per-kind win conditions add one to progress per
 * event, while WinCondition and BetCondition hand the event's value straight to Process, so they
 * grow by amounts. Each condition casts levelEngine to RouletteEngine, so any other engine type
 * throws on Init. RouletteQuest groups conditions with a difficulty and display text, and builds
 * its label from the first condition.
 */
using Assets.Main.src.app.screens.levelScreen;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete.quest.system
{
    /// <summary>
    /// Holds only the nested condition classes.
    /// </summary>
    public class RouletteConditions
    {
        [Serializable]
        public class SpinCondition : Condition
        {
            public SpinCondition() : base() { }
            public SpinCondition(long requiredCount) : base(requiredCount) { }

            /// <summary>
            /// base.Init runs before the cast, so levelEngine must be usable by the time base.Init
            /// returns.
            /// </summary>
            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onStartSpinEvent.AddListener(OnSpin);
            }

            /// <summary>
            /// Removes the same instance method that Init added, so the spin event no longer
            /// reaches this condition.
            /// </summary>
            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onStartSpinEvent.RemoveListener(OnSpin);
            }
            /// <summary>
            /// Turns the parameterless spin event into one unit of progress, whatever the bet.
            /// </summary>
            private void OnSpin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinCondition : Condition
        {
            public WinCondition() : base() { }
            public WinCondition(long requiredCount) : base(requiredCount) { }
            /// <summary>
            /// Process is the listener itself, so progress rises by the win value the event
            /// carries. Example: a required count of 5000 is met by wins that add up to 5000.
            /// </summary>
            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onStartSpinTotalWinEvent.AddListener(Process);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onStartSpinTotalWinEvent.RemoveListener(Process);
            }
        }
            [Serializable]
            public class BetCondition : Condition
            {
                public BetCondition() : base() { }
                public BetCondition(long requiredCount) : base(requiredCount) { }

                /// <summary>
                /// Like WinCondition, this adds the bet value from each event rather than counting
                /// spins.
                /// </summary>
                public override void Init()
                {
                    base.Init();
                    ((RouletteEngine)levelEngine).onStartSpinBetEvent.AddListener(Process);
                }

                public override void DeInit()
                {
                    ((RouletteEngine)levelEngine).onStartSpinBetEvent.RemoveListener(Process);
                }
            }

        [Serializable]
        public class WinColorRouletteTimesCondition : Condition
        {
            public WinColorRouletteTimesCondition() : base() { }
            public WinColorRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            /// <summary>
            /// Counts one per color win event; the other win-kind conditions below follow the same
            /// pattern with their own events.
            /// </summary>
            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinColor.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinColor.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinEvenOddRouletteTimesCondition : Condition
        {
            public WinEvenOddRouletteTimesCondition() : base() { }
            public WinEvenOddRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinEvenOdd.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinEvenOdd.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinHighLowRouletteTimesCondition : Condition
        {
            public WinHighLowRouletteTimesCondition() : base() { }
            public WinHighLowRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinHighLow.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinHighLow.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinRowRouletteTimesCondition : Condition
        {
            public WinRowRouletteTimesCondition() : base() { }
            public WinRowRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            /// <summary>
            /// Counts one per row win event.
            /// </summary>
            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinRow.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinRow.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinThirdRouletteTimesCondition : Condition
        {
            public WinThirdRouletteTimesCondition() : base() { }
            public WinThirdRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinThird.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinThird.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }

        [Serializable]
        public class WinNumberRouletteTimesCondition : Condition
        {
            public WinNumberRouletteTimesCondition() : base() { }
            public WinNumberRouletteTimesCondition(long requiredCount) : base(requiredCount) { }

            /// <summary>
            /// Counts one per number win event.
            /// </summary>
            public override void Init()
            {
                base.Init();
                ((RouletteEngine)levelEngine).onWinNumber.AddListener(OnWin);
            }

            public override void DeInit()
            {
                ((RouletteEngine)levelEngine).onWinNumber.RemoveListener(OnWin);
            }
            private void OnWin()
            {
                Process(1);
            }
        }
    }

    [Serializable]
    public class RouletteQuest : Quest
    {
        /// <summary>
        /// Compared with the system's current difficulty when a replacement quest is drawn.
        /// </summary>
        public int Difficulty;

        /// <summary>
        /// Private, but kept by both Unity and Json serialization so that saved quests keep their
        /// text.
        /// </summary>
        [JsonProperty]
        [SerializeField]
        private string info;
        [JsonProperty]
        [SerializeField]
        private string infoAfterNumber;

        public RouletteQuest() : base() { }
        public RouletteQuest(int type, int difficulty, string info, string infoAfterNumber) : base(type)
        {
            this.Difficulty = difficulty;
            this.info = info;
            this.infoAfterNumber = infoAfterNumber;
        }

        /// <summary>
        /// Reads only conditions[0], so a quest with no conditions throws. Example: info "Spin",
        /// RequiredCount 20, infoAfterNumber " times" gives "Spin: 20 times"; a count of zero or
        /// below gives "Spin: Completed".
        /// </summary>
        public string GetInfo()
        {
            var requiredCount = conditions[0].RequiredCount;
            var requiredCountString = requiredCount > 0 ? requiredCount + infoAfterNumber : "Completed";

            return info + ": " + requiredCountString;
        }

        /// <summary>
        /// Returns this so that conditions can be chained while a quest is defined.
        /// </summary>
        public RouletteQuest AddCondition(Condition condtion)
        {
            conditions.Add(condtion);
            return this;
        }

        /// <summary>
        /// Zeroes CurrentCount on every condition; RequiredCount is left unchanged.
        /// </summary>
        public void ResetProgress()
        {
            foreach (var condition in conditions)
                condition.CurrentCount = 0;
        }
    }
}

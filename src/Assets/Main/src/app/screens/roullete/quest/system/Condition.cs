/*
 * Tracks progress toward one quest goal. Subclasses add to CurrentCount through Process and
 * release their hooks in DeInit, while Init fetches the current LevelEngine, which is not
 * serialized and so must be fetched again after loading.
 */
namespace Assets.Main.src.app.screens.roullete.quest.system
{
    using Assets.Main.src.game;
    using Assets.Main.src.app.screens.levelScreen;
    using System;

    [Serializable]
    public abstract class Condition
    {
        public long CurrentCount;
        public long RequiredCount;

        [NonSerialized]
        protected LevelEngine levelEngine;

        protected Condition()
        {

        }

        protected Condition(long requiredCount)
        {
            RequiredCount = requiredCount;
        }

        /// <summary>
        /// For example, 3 of 4 gives 0.75, and counts past the target give values above 1.
        /// </summary>
        public float Progress => CurrentCount / (float) RequiredCount;

        protected void Process(long increase)
        {
            CurrentCount += increase;
        }

        public virtual bool IsCompleted()
        {
            return CurrentCount >= RequiredCount;
        }

        public abstract void DeInit();

        public virtual void Init()
        {
            levelEngine = LevelScreenView.Instance.CurrentLevelEngine.GetComponent<LevelEngine>();
        }
    }
}

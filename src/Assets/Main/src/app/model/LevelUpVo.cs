/*
 * Serializable result of a level change: the first and last level, the list of levels, the reward,
 * and flags for quiet and first-in-session level-ups.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class LevelUpVo
    {
        public int FirstLevel;
        public int LastLevel;
        public long LevelUpReward;
        public bool IsQuietLevelUp;
        public bool IsFirstLevelUpThisSession;
        public bool IsLevelUp;
        public List<int> Levels = new List<int>();

        public LevelUpVo()
        {

        }

        /// <summary>
        /// Stores the given list reference as it is and replaces the empty default list, so later
        /// changes to the caller's list show up here; a null argument leaves Levels null.
        /// </summary>
        public LevelUpVo(bool isLevelUp,List<int> levels,int firstLevel, int lastLevel, long levelUpReward, bool isQuietLevelUp,bool isFirstLevelUpThisSession)
        {
            this.IsLevelUp = isLevelUp;
            this.Levels = levels;
            this.FirstLevel = firstLevel;
            this.LastLevel = lastLevel;
            this.LevelUpReward = levelUpReward;
            this.IsQuietLevelUp = isQuietLevelUp;
            this.IsFirstLevelUpThisSession = isFirstLevelUpThisSession;
        }
    }
}

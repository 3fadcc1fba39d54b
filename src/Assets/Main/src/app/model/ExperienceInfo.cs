/*
 * Plain struct of two ints and two longs for levels, max level, level-up reward and used
 * experience; all fields default to zero.
 */
using UnityEngine;

namespace Assets.Main.src.app.model
{
    public struct ExperienceInfo
    {
        public int _Levels;
        public int _MaxLevel;
        public long _RewardFromLevelUps;
        public long _UsedExperince;
    }
}

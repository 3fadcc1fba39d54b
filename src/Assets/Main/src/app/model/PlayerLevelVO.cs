/*
 * Serializable record of one player level: XP needed, coin reward, unlocked table id, maximum bet
 * and a max-level flag.
 */
using System;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class PlayerLevelVO
    {
        public int LevelID;
        public int NeedXp;
        public int RewardCoins;
        public int UnlockTableId;
        public int MaxBet;
        public bool IsMaxLevel;

        public PlayerLevelVO()
        {
        }

        /// <summary>
        /// isMaxLevel defaults to false, so callers pass it only to mark a max level.
        /// </summary>
        public PlayerLevelVO(int levelId, int needXp, int rewardCoins, int unlockTableId, int maxBet, bool isMaxLevel = false)
        {
            LevelID = levelId;
            NeedXp = needXp;
            RewardCoins = rewardCoins;
            UnlockTableId = unlockTableId;
            MaxBet = maxBet;
            IsMaxLevel = isMaxLevel;
        }
    }
}

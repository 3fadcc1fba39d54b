/*
 * Keeps the player's currencies, experience, bets, slot statistics, income values and purchase
 * tier on the shared user profile, and every change goes through static methods. Mutators write to
 * UserModel.Instance.UserProfileVo, call its Save and then dispatch static signals so listeners
 * react to the new values. Soft-currency changes flow through AddSoftCurrency, which also
 * refreshes the cached BetInfo. Experience flows through AddExperience into RecountLevelUp, which
 * raises levels and records LastLevelUpInfo. Per-session spin and open counts live only in static
 * fields, while per-slot totals go into the profile's SlotsStats list.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Main.src.app.model.server.bets;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.game;
using Assets.Main.src.app.components;
using UnityEngine;
using strange.extensions.signal.impl;
using Assets.Main.src.app.model.server.intervals;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens.levelScreen;

namespace Assets.Main.src.app.model
{
    public static class ProfileHelper
    {
        /// <summary>
        /// Raised without a payload after balance and level changes in AddSoftCurrency and
        /// RecountLevelUp; listeners re-read the profile.
        /// </summary>
        public static Signal SIGNAL_USER_PROFILE_CHANGED = new Signal();
        public static Signal<LevelUpVo> SIGNAL_LEVEL_UP = new Signal<LevelUpVo>();
        /// <summary>
        /// Payload is the currency id, the change applied and the resulting balance, as sent by
        /// AddCurrencyById.
        /// </summary>
        public static Signal<int, double, double> SIGNAL_EXTRA_CURRENCY_CHANGE = new Signal<int, double, double>();
        public static Signal SIGNAL_EXTRA_CURRENCY_1_SPENT = new Signal();
        /// <summary>
        /// Payload mirrors AddSoftCurrency's arguments: signed change, dispatcher source,
        /// onlyRealCurrency flag and animation time.
        /// </summary>
        public static Signal<long, string, bool, float> SIGNAL_SOFTCURRENCY_BALANCE_CHANGED = new Signal<long, string, bool, float>();

        /// <summary>
        /// Result of the most recent level-up in this process. Its Levels count also tells
        /// RecountLevelUp whether any level-up has been recorded yet.
        /// </summary>
        public static LevelUpVo LastLevelUpInfo = new LevelUpVo();
        /// <summary>
        /// Bet ranges cached by RefreshBetInfo and read back by GetLastUsedBet.
        /// </summary>
        public static BetInfoVo BetInfo = new BetInfoVo();
        //slots
        private static long _SessionTotalSpins = 0;
        /// <summary>
        /// Counts how many times each slot id was opened in this process, so that the first open
        /// per session can be counted; it is not saved to the profile.
        /// </summary>
        private static Dictionary<string, int> _SessionOpens = new Dictionary<string, int>();
        //city status
        public struct CityStatusInfo
        {
            /// <summary>
            /// Status and progress come from the city-status interval table in GetCityStatus. The
            /// two doubles hold the total of extra currency 1 spent and the next interval boundary.
            /// </summary>
            public int _Status;
            public float _Progress;
            public double _TotalCurrencySpend;
            public double _RequiredCurrencyForNextCityStatus;
        }

        #region CURRENCY MGMT

        /// <summary>
        /// Applies a signed change to the coin balance and adds spending (negative changes) to
        /// SoftCurrencySpent. It raises CreditBestDealMaxAchieved when the new balance exceeds it,
        /// then saves, dispatches both signals and refreshes BetInfo, since super-bet availability
        /// depends on the balance. Example: a balance of 1000 and a change of -200 give a balance
        /// of 800 and add 200 to the spent total.
        /// </summary>
        public static void AddSoftCurrency(long valueChange, string currencyDispatcher = CurrencyDispatcher.DEFAULT, bool onlyRealCurrency = false, float animationTime = 0.4f)
        {
            UserModel.Instance.UserProfileVo.SoftCurrency += valueChange;
            if (valueChange < 0)
            {
                UserModel.Instance.UserProfileVo.SoftCurrencySpent += valueChange * -1;
            }

            if (UserModel.Instance.UserProfileVo.SoftCurrency > UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved)
            {
                UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved = UserModel.Instance.UserProfileVo.SoftCurrency;
            }

            // A spin debit is negative, so negating it feeds the stake into the piggy bank: a -200
            // spin adds 200.
            if(currencyDispatcher == CurrencyDispatcher.SLOT_SPIN)
            {
                PiggyBankHelper.AddCreditsToPiggy(valueChange * -1);
            }

            UserModel.Instance.UserProfileVo.Save();
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.Dispatch();
            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.Dispatch(valueChange, currencyDispatcher, onlyRealCurrency, animationTime);

            RefreshBetInfo(false, currencyDispatcher);
        }

        /// <summary>
        /// Overwrites the balance and saves; it does not touch the spent total, the high-water mark
        /// or any signal.
        /// </summary>
        public static void SetSoftCurrency(long value)
        {
            UserModel.Instance.UserProfileVo.SoftCurrency = value;
            UserModel.Instance.UserProfileVo.Save();
        }

        public static long GetSoftCurrency()
        {
            return UserModel.Instance.UserProfileVo.SoftCurrency;
        }

        /// <summary>
        /// Coins are delegated to AddSoftCurrency, while the two extra currencies are changed here,
        /// saved and announced with their new balance. An id that matches none of the three changes
        /// no field but still saves and dispatches a current value of 0.
        /// </summary>
        public static void AddCurrencyById(int currencyId, double valueChange)
        {
            double currentValue = 0;

            // Spent totals for the extra currencies are kept as positive numbers; coin spending is
            // tracked inside AddSoftCurrency instead.
            if (valueChange < 0)
            {
                if (currencyId == CurrencyID.EXTRA_CURRENCY_1)
                {
                    UserModel.Instance.UserProfileVo.ExtraCurrency1Spent += valueChange * -1;
                }

                if (currencyId == CurrencyID.EXTRA_CURRENCY_2)
                {
                    UserModel.Instance.UserProfileVo.ExtraCurrency2Spent += valueChange * -1;
                }
            }

            if (currencyId == CurrencyID.CURRENCY_COINS)
            {
                // The cast truncates toward zero, so 12.9 becomes 12 and -12.9 becomes -12.
                AddSoftCurrency((long)valueChange);
                return;
            }

            if (currencyId == CurrencyID.EXTRA_CURRENCY_1)
            {
                UserModel.Instance.UserProfileVo.ExtraCurrency1 += valueChange;
                currentValue = UserModel.Instance.UserProfileVo.ExtraCurrency1;
            }

            if (currencyId == CurrencyID.EXTRA_CURRENCY_2)
            {
                UserModel.Instance.UserProfileVo.ExtraCurrency2 += valueChange;
                currentValue = UserModel.Instance.UserProfileVo.ExtraCurrency2;
            }

            UserModel.Instance.UserProfileVo.Save();
            ProfileHelper.SIGNAL_EXTRA_CURRENCY_CHANGE.Dispatch(currencyId, valueChange, currentValue);

            // Only spending of extra currency 1 raises this signal; gains and extra currency 2 do
            // not.
            if (currencyId == CurrencyID.EXTRA_CURRENCY_1 && valueChange < 0)
            {
                ProfileHelper.SIGNAL_EXTRA_CURRENCY_1_SPENT.Dispatch();
            }
        }

        /// <summary>
        /// With spent set, returns the lifetime spent total for the id instead of its balance. An
        /// unknown id falls through both branches and returns 0.
        /// </summary>
        public static double GetCurrencyById(int currencyId, bool spent = false)
        {
            if (spent)
            {
                if (currencyId == CurrencyID.CURRENCY_COINS)
                {
                    return UserModel.Instance.UserProfileVo.SoftCurrencySpent;
                }

                if (currencyId == CurrencyID.EXTRA_CURRENCY_1)
                {
                    return UserModel.Instance.UserProfileVo.ExtraCurrency1Spent;
                }

                if (currencyId == CurrencyID.EXTRA_CURRENCY_2)
                {
                    return UserModel.Instance.UserProfileVo.ExtraCurrency2Spent;
                }
            }

            if (currencyId == CurrencyID.CURRENCY_COINS)
            {
                return GetSoftCurrency();
            }

            if (currencyId == CurrencyID.EXTRA_CURRENCY_1)
            {
                return UserModel.Instance.UserProfileVo.ExtraCurrency1;
            }

            if (currencyId == CurrencyID.EXTRA_CURRENCY_2)
            {
                return UserModel.Instance.UserProfileVo.ExtraCurrency2;
            }

            return 0;
        }

        #endregion

        #region EXPERIENCE

        /// <summary>
        /// Simulates level-ups from the given level and experience without changing the profile.
        /// Each pass consumes the requirement of the current level, steps the level and adds the
        /// reward for the level reached. Example: level 5 with 250 experience, needing 100, then
        /// 120, then 150, runs two passes and leaves 30. That gives _MaxLevel 7, _Levels 2,
        /// _UsedExperince 220 and the rewards of levels 6 and 7.
        /// </summary>
        public static ExperienceInfo GetExperienceInfo(int playerLevel, long currenctExperience)
        {
            ExperienceInfo experience = new ExperienceInfo();
            long next = GetExperienceNeedForNextLevel(playerLevel);
            bool canLevelUp = currenctExperience >= next;

            int maxLevel = playerLevel;
            long usedExperince = 0;
            if (canLevelUp)
            {
                long rewardFromLevelUps = 0;
                int level = 0;
                while (currenctExperience >= next)
                {
                    currenctExperience -= next;
                    usedExperince += next;
                    level++;
                    maxLevel++;
                    next = GetExperienceNeedForNextLevel(maxLevel);
                    rewardFromLevelUps += GetLevelUpRewardByPlayerLevel(maxLevel);
                }

                experience = new ExperienceInfo()
                {
                    _MaxLevel = maxLevel,
                    _Levels = level,
                    _RewardFromLevelUps = rewardFromLevelUps,
                    _UsedExperince = usedExperince
                };
            }
            else
            {
                // With too little experience, the level stays and all counts are zero.
                experience = new ExperienceInfo()
                {
                    _MaxLevel = maxLevel,
                    _Levels = 0,
                    _RewardFromLevelUps = 0,
                    _UsedExperince = 0
                };
            }

            return experience;
        }

        /// <summary>
        /// Converts an amount into extra currency and credits it through AddCurrencyById. For extra
        /// currency 1, the rate per unit is floor(1000 × 4.7^log10(level/1000)), at least 10; value
        /// is multiplied by it and divided by the experience needed for the next level. Extra
        /// currency 2 receives value/100, so 250 gives 2.5, and any other id is credited 0.
        /// </summary>
        public static void ConvertSoftCurrency(long value, int currencyId)
        {
            int PlayerLevel = GetPlayerLevel();
            long ExperienceNeedForNextLevel = GetExperienceNeedForNextLevel(PlayerLevel);

            long minValue = 0;
            double pow = 4.7;
            long toDiv = 1000;
            long value2 = 1000;
            long minimumLevelXp = 10;
            long nowXp = 0;
            double addToCurrency = 0;
            if (currencyId == CurrencyID.EXTRA_CURRENCY_1)
            {
                // Math.Log(x)/Math.Log(10) is log base 10. At level 1000 the exponent is 0, giving
                // 1000. At level 100 it is -1, giving floor(1000/4.7) = 212.
                nowXp = (long)Math.Floor(minValue + (value2 - minValue) * Math.Pow(pow, Math.Log(((double)PlayerLevel / toDiv)) / Math.Log(10)));
                nowXp = Math.Max(minimumLevelXp, nowXp);

                if (nowXp == 0)
                {
                    addToCurrency = 0;
                }
                else
                {
                    addToCurrency = (double)(value * nowXp) / ExperienceNeedForNextLevel;
                }
            }

            if (currencyId == CurrencyID.EXTRA_CURRENCY_2)
            {
                addToCurrency = (double)value / 100;
            }

            AddCurrencyById(currencyId, addToCurrency);
        }
        #endregion

        #region BETTING

        public static int GetPlayerSession()
        {
            return UserModel.Instance.UserProfileVo.SessionCounter;
        }

        /// <summary>
        /// Rebuilds BetInfo for the slot shown by LevelScreenView, or for "default" when no level
        /// screen or slot definition exists. On init the full bet list is always reloaded;
        /// otherwise it is loaded only when missing or empty. The level range and super-bet list
        /// are then recomputed, except for "SlotDefSocial", which keeps the previous MinBet, MaxBet
        /// and lists.
        /// </summary>
        public static void RefreshBetInfo(bool onInit = false, string currencyDispatcher = CurrencyDispatcher.DEFAULT)
        {
            string slotDefinitionId = "default";
            if (!LevelScreenView.Instance.IsNullOrDestroyed() && !LevelScreenView.Instance._CurrentSlotsDefinition.IsNullOrDestroyed())
            {
                slotDefinitionId = LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;
            }

            if (onInit)
            {
                BetInfo.SlotDefinitionId = slotDefinitionId;
                BetInfo.BetListAll = GetBetListConfig(slotDefinitionId);
            }
            else
            {
                if ((BetInfo.BetListAll.IsNullOrDestroyed() || BetInfo.BetListAll.Count <= 0))
                {
                    BetInfo.BetListAll = GetBetListConfig(slotDefinitionId);
                }
            }

            if (slotDefinitionId != "SlotDefSocial")
            {
                BetInfo.MinBet = GetMinBetByPlayerLevel(GetPlayerLevel(), slotDefinitionId);
                BetInfo.MaxBet = GetMaxBetByPlayerLevel(GetPlayerLevel(), slotDefinitionId);
                // Slices the sorted list from MinBet to MaxBet inclusive; for example
                // [50,100,200,500] with min 100 and max 500 gives GetRange(1, 3) = [100,200,500].
                BetInfo.BetListByLevel = BetInfo.BetListAll.GetRange(BetInfo.BetListAll.IndexOf(BetInfo.MinBet), BetInfo.BetListAll.IndexOf(BetInfo.MaxBet) - BetInfo.BetListAll.IndexOf(BetInfo.MinBet) + 1);
                BetInfo.BetListSuperBet = new List<long>();

                bool levelSuperBetEnabled = LevelScreenView.Instance != null && LevelScreenView.Instance._CurrentSlotsDefinition != null && LevelScreenView.Instance._CurrentSlotsDefinition._SuperBetEnabled;
                // Super bets need the slot to allow them, the unlock level, and a balance of at
                // least the unlock multiplier times MaxBet, computed with long integer division.
                if (levelSuperBetEnabled && GetPlayerLevel() >= AllDefinitions.Economy.SUPERBET_UNLOCK_PLAYER_LEVEL && GetSoftCurrency() / BetInfo.MaxBet >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER) 
                {
                    // Walks the bets above the level range while the balance covers each by the
                    // multiplier, then adds the first bet that does not and stops. Example:
                    // balance 10000, multiplier 20, higher bets 400, 500, 1000. 400 (ratio 25) and
                    // 500 (ratio 20) qualify, and 1000 (ratio 10) is still added before the loop
                    // ends, giving [400,500,1000]. MaxBet itself is skipped because it is already
                    // in BetListByLevel.
                    for (int i = BetInfo.BetListAll.IndexOf(BetInfo.MaxBet); i < BetInfo.BetListAll.Count; i++)
                    {
                        long item = BetInfo.BetListAll[i];
                        if (BetInfo.BetListByLevel.IndexOf(item) == -1)
                        {
                            if (GetSoftCurrency() / item >= AllDefinitions.Economy.SUPERBET_UNLOCK_CREDIT_MULTIPLIER)
                            {
                                BetInfo.BetListSuperBet.Add(item);
                            }
                            else
                            {
                                BetInfo.BetListSuperBet.Add(item);
                                break;
                            }
                        }
                    }
                }

                // Without super bets the ceiling stays at MaxBet; otherwise it is the last super
                // bet added.
                BetInfo.MaxSuperBet = BetInfo.MaxBet;
                if (BetInfo.BetListSuperBet.Count > 0)
                {
                    BetInfo.MaxSuperBet = BetInfo.BetListSuperBet[BetInfo.BetListSuperBet.Count - 1];
                }
            }

            // Only credits from the shop refresh the level engine's buttons.
            if (!LevelEngine.Instance.IsNullOrDestroyed() && currencyDispatcher == CurrencyDispatcher.SHOP_CREDITS)
            {
                LevelEngine.Instance.RefreshButtons();
            }
        }

        public static List<long> GetBetListConfig(string slotDefinitionId = "default")
        {
            return GetBetList(AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId));
        }

        /// <summary>
        /// Collects each config's MinBet and MaxBet once and sorts them ascending; for example
        /// (100,500) and (500,1000) give [100,500,1000]. An empty config yields [50], matching the
        /// 50 fallback of the min and max bet lookups.
        /// </summary>
        public static List<long> GetBetList(List<BetsConfigVo> list)
        {
            List<long> bets = new List<long>();
            foreach (BetsConfigVo vo in list)
            {
                if (!bets.Contains(vo.MinBet))
                {
                    bets.Add(vo.MinBet);
                }

                if (!bets.Contains(vo.MaxBet))
                {
                    bets.Add(vo.MaxBet);
                }
            }

            if (bets.Count <= 0)
            {
                bets.Add(50);
            }

            bets.Sort();
            return bets;
        }

        public static int GetPlayerLevel()
        {
            return UserModel.Instance.UserProfileVo.PlayerLevel;
        }

        #endregion

        #region EXPERIENCE

        /// <summary>
        /// Experience earned from a spin equals its bet.
        /// </summary>
        public static long GetRewardExperienceByBet(long bet)
        {
            long rewardCalculation = bet;
            return rewardCalculation;
        }

        /// <summary>
        /// Returns the experience required to leave a level: EXP_OFFSET + (EXP_POINT - EXP_OFFSET)
        /// × EXP_BASE^log10(level/LEVEL_POINT), truncated to long. At level LEVEL_POINT the
        /// exponent is 0 and the result is EXP_POINT. Levels above MAX_PLAYER_LEVEL_DEFINED use the
        /// requirement of that maximum level.
        /// </summary>
        public static long GetExperienceNeedForNextLevel(int currentPlayerLevel)
        {
            if (currentPlayerLevel > AllDefinitions.Economy.MAX_PLAYER_LEVEL_DEFINED)
            {
                currentPlayerLevel = AllDefinitions.Economy.MAX_PLAYER_LEVEL_DEFINED;
            }

            long minValue = AllDefinitions.Economy.EXP_OFFSET;
            float pow = AllDefinitions.Economy.EXP_BASE;
            long value2 = AllDefinitions.Economy.EXP_POINT;
            long toDiv = AllDefinitions.Economy.LEVEL_POINT;

            long expNeeded = (long)(minValue + ((value2 - minValue) * Math.Pow(pow, Math.Log((double)currentPlayerLevel / toDiv, 10))));

            //OVERRIDE FROM CONFIG
            List<LevelExpDefinition> list = AllDefinitions.Economy.GetLevelExperienceOverrideList();
            // A configured entry for the clamped level replaces the formula; if several match, the
            // last one in the list wins.
            foreach (LevelExpDefinition item in list)
            {
                if (item.Level == currentPlayerLevel)
                {
                    expNeeded = item.ExperienceNeeded;
                }
            }

            return expNeeded;
        }

        public static float GetLevelProgress()
        {
            // Fraction of the current level completed; for example 30 of 120 needed gives 0.25.
            float progress = UserModel.Instance.UserProfileVo.ExperienceCurrentLevel / (float)GetExperienceNeedForNextLevel(GetPlayerLevel());
            return progress;
        }

        /// <summary>
        /// Adds to both the lifetime and current-level totals, saves, then lets RecountLevelUp turn
        /// any surplus into levels. A zero amount reaches integer division by it in RecountLevelUp,
        /// which throws DivideByZeroException.
        /// </summary>
        public static void AddExperience(long experience, string levelId)
        {
            UserModel.Instance.UserProfileVo.ExperienceTotal += experience;
            UserModel.Instance.UserProfileVo.ExperienceCurrentLevel += experience;
            UserModel.Instance.UserProfileVo.Save();

            RecountLevelUp(experience);
        }

        /// <summary>
        /// Consumes current-level experience one level at a time on the real profile, as
        /// GetExperienceInfo simulates. reachableWithNextSpins is computed before any level is
        /// taken. It compares how many gains of this size the requirement needs, by integer
        /// division, with LEVEL_UP_QUIET_MIN_SPINS: needing 1000 after a gain of 300 gives 3.
        /// </summary>
        private static void RecountLevelUp(long lastExperience)
        {
            long experienceNeeded = GetExperienceNeedForNextLevel(GetPlayerLevel());
            bool canLevelUp = UserModel.Instance.UserProfileVo.ExperienceCurrentLevel >= experienceNeeded;
            bool reachableWithNextSpins = experienceNeeded / lastExperience < AllDefinitions.Economy.LEVEL_UP_QUIET_MIN_SPINS;
            // True while no level-up has been recorded in LastLevelUpInfo.
            bool firstLevelUp = LastLevelUpInfo.Levels.Count <= 0;
            if (canLevelUp)
            {
                List<int> levels = new List<int>();
                long rewardOnLevel = 0;
                int min = 0;
                int max = 0;
                while (UserModel.Instance.UserProfileVo.ExperienceCurrentLevel >= experienceNeeded)
                {
                    UserModel.Instance.UserProfileVo.ExperienceCurrentLevel -= experienceNeeded;
                    UserModel.Instance.UserProfileVo.PlayerLevel++;
                    // Each new level is written to local storage under
                    // FACEBOOK_LOGIN_SKIP_LEVEL_ID as soon as it is reached.
                    LocalStorage.Save(UserModel.Instance.UserProfileVo.PlayerLevel, AllDefinitions.FACEBOOK_LOGIN_SKIP_LEVEL_ID);

                    levels.Add(UserModel.Instance.UserProfileVo.PlayerLevel);
                    // min is the first level reached and max the last; for example, from level 4 a
                    // surplus for two levels gives levels [5,6], min 5 and max 6.
                    if (levels.Count == 1)
                    {
                        min = UserModel.Instance.UserProfileVo.PlayerLevel;
                    }

                    max = UserModel.Instance.UserProfileVo.PlayerLevel;

                    experienceNeeded = GetExperienceNeedForNextLevel(GetPlayerLevel());
                    // The next pass uses the requirement of the new level, and the reward of each
                    // level reached is summed.
                    rewardOnLevel += GetLevelUpRewardByPlayerLevel(UserModel.Instance.UserProfileVo.PlayerLevel);
                }

                LastLevelUpInfo = new LevelUpVo(true, levels, min, max, rewardOnLevel, reachableWithNextSpins, firstLevelUp);

                // The profile is saved before the level-up signal is dispatched. The
                // profile-changed signal below fires whether or not a level was gained.
                UserModel.Instance.UserProfileVo.Save();
                SIGNAL_LEVEL_UP.Dispatch(LastLevelUpInfo);
            }

            SIGNAL_USER_PROFILE_CHANGED.Dispatch();
        }


        #endregion

        #region SLOTS

        /// <summary>
        /// Counts a spin for the slot and for the session, and takes it off the after-purchase spin
        /// counter, which this method keeps from going below 0.
        /// </summary>
        public static void ReportSpin(string slotId)
        {
            SlotsStatsVO stat = GetSlotsStats(slotId);
            stat.Spins++;
            _SessionTotalSpins++;
            if (UserModel.Instance.UserProfileVo.SpinsAfterPurchaseCounter > 0)
            {
                UserModel.Instance.UserProfileVo.SpinsAfterPurchaseCounter--;
            }
            UserModel.Instance.UserProfileVo.Save();
        }

        public static bool FreeSpinsHasAny(string slotId)
        {
            return GetSlotsStats(slotId).FreeSpins > 0;
        }

        /// <summary>
        /// The accumulated win is cleared only when requested and no free spins remain, so spins
        /// added during a running round keep its total. The stored bet is replaced and the count is
        /// clamped at 0, so adding -1 to 0 leaves 0.
        /// </summary>
        public static void FreeSpinsAdd(string slotId, int spinsToAdd, long bet, bool clearTotalWinIfPossible)
        {
            SlotsStatsVO stat = GetSlotsStats(slotId);
            stat.FreeSpinTotalWin = (clearTotalWinIfPossible && stat.FreeSpins <= 0) ? 0 : stat.FreeSpinTotalWin;
            stat.FreeSpins += spinsToAdd;
            stat.FreeSpinBet = bet;
            stat.FreeSpins = stat.FreeSpins <= 0 ? 0 : stat.FreeSpins;
            UserModel.Instance.UserProfileVo.Save();
        }

        public static long FreeSpinsAddWin(string slotId, long win)
        {
            SlotsStatsVO stat = GetSlotsStats(slotId);
            // The compound assignment yields the new total, which is saved and returned.
            long totalWin = stat.FreeSpinTotalWin += win;
            UserModel.Instance.UserProfileVo.Save();
            return totalWin;
        }

        public static long FreeSpinsGetTotalWin(string slotId)
        {
            return GetSlotsStats(slotId).FreeSpinTotalWin;
        }

        /// <summary>
        /// Uses up one free spin, keeping the stored bet and total win.
        /// </summary>
        public static void FreeSpinsSpinPress(string slotId)
        {
            SlotsStatsVO stat = GetSlotsStats(slotId);
            FreeSpinsAdd(slotId, -1, stat.FreeSpinBet, false);
        }

        /// <summary>
        /// OpenGame counts every open. OpenGameOnceInSession rises only on the slot's first open in
        /// this process, when its session count becomes 1.
        /// </summary>
        public static void ReportOpenSlot(string slotId)
        {
            SlotsStatsVO stat = GetSlotsStats(slotId);
            stat.OpenGame++;
            if (!_SessionOpens.ContainsKey(slotId))
            {
                _SessionOpens[slotId] = 0;
            }
            _SessionOpens[slotId]++;

            if (_SessionOpens[slotId] == 1)
            {
                stat.OpenGameOnceInSession++;
            }

            UserModel.Instance.UserProfileVo.Save();
        }

        public static long GetTotalSpins()
        {
            // Sums the saved spins across all slots, unlike the in-memory session total.
            return UserModel.Instance.UserProfileVo.SlotsStats.Sum(t => t.Spins);
        }

        public static long GetTotalSpinsOnSession()
        {
            return _SessionTotalSpins;
        }

        public static long GetSessionOpens(string slotId)
        {
            if (!_SessionOpens.ContainsKey(slotId))
            {
                return 0;
            }

            return _SessionOpens[slotId];
        }

        /// <summary>
        /// Returns the profile's stats entry for the slot. When none exists, it creates an empty
        /// one with this SlotId, adds it and saves.
        /// </summary>
        public static SlotsStatsVO GetSlotsStats(string slotId)
        {
            SlotsStatsVO stats = UserModel.Instance.UserProfileVo.SlotsStats.Find(x => x.SlotId == slotId);
            if (stats == null)
            {
                stats = new SlotsStatsVO();
                stats.SlotId = slotId;
                UserModel.Instance.UserProfileVo.SlotsStats.Add(stats);
                UserModel.Instance.UserProfileVo.Save();
            }
            return stats;
        }

        #endregion

        #region Bet

        /// <summary>
        /// Returns the level's bet range from the configured list, min to max inclusive. It is the
        /// same slice as BetListByLevel in RefreshBetInfo, without touching BetInfo.
        /// </summary>
        public static List<long> GetAcutalBetListWithoutSuperBet(int playerLevel, long currency, string slotDefinitionId = "default")
        {
            List<long> allBets = GetBetListConfig(slotDefinitionId);
            long minBetOnLeveL = GetMinBetByPlayerLevel(playerLevel, slotDefinitionId);
            long maxBetOnLevel = GetMaxBetByPlayerLevel(playerLevel, slotDefinitionId);

            return allBets.GetRange(allBets.IndexOf(minBetOnLeveL), allBets.IndexOf(maxBetOnLevel) - allBets.IndexOf(minBetOnLeveL) + 1);
        }

        /// <summary>
        /// Picks the last config entry, in list order, whose Level is at most playerLevel, and
        /// falls back to the first entry when none qualifies. Example: levels 1, 10 and 20 with
        /// player level 15 select the Level 10 entry. An empty config returns 50.
        /// </summary>
        public static long GetMaxBetByPlayerLevel(int playerLevel, string slotDefinitionId = "default")
        {
            if (AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId).Any())
            {
                int currentConfigId = 0;
                for (int i = 0; i < AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId).Count; i++)
                {
                    if (AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId)[i].Level <= playerLevel)
                    {
                        currentConfigId = i;
                    }
                }

                return AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId)[currentConfigId].MaxBet;
            }

            return 50;
        }

        /// <summary>
        /// Uses the same selection as GetMaxBetByPlayerLevel and returns that entry's MinBet.
        /// </summary>
        public static long GetMinBetByPlayerLevel(int playerLevel, string slotDefinitionId = "default")
        {
            if (AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId).Any())
            {
                int currentConfigId = 0;
                for (int i = 0; i < AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId).Count; i++)
                {
                    if (AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId)[i].Level <= playerLevel)
                    {
                        currentConfigId = i;
                    }
                }

                return AllDefinitions.Economy.GetBetsConfigList(slotDefinitionId)[currentConfigId].MinBet;
            }

            return 50;
        }

        #endregion

        #region LUCKY STUFF  

        /// <summary>
        /// Looks up the reward for reaching a level in the level-up income intervals.
        /// </summary>
        private static long GetLevelUpRewardByPlayerLevel(int playerLevel)
        {
            return LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(playerLevel, AllDefinitions.Economy.GetIncomeLevelUpProgressIntervals());
        }

        #endregion

        #region INCOME


        /// <summary>
        /// Reloads BetInfo for the current level screen, then clamps the saved selected bet between
        /// MinBet and MaxSuperBet. A result not in the full list is replaced by MaxBet; for
        /// example, 300 with list [100,200,500,1000] falls back to MaxBet. The chosen bet is stored
        /// back and the game state saved.
        /// </summary>
        public static long GetLastUsedBet(string slotDefinitionId)
        {
            RefreshBetInfo(true);

            List<long> betListAll = BetInfo.BetListAll;
            long bet = GameModel.Instance._GameState.CurrentSelectedBet;

            long maxBet = BetInfo.MaxBet;
            long maxSuperBet = BetInfo.MaxSuperBet;
            long minBet = BetInfo.MinBet;

            if (bet > maxSuperBet) bet = maxSuperBet;
            if (bet < minBet) bet = minBet;

            if (!betListAll.Contains(bet))
            {
                bet = maxBet;
            }

            GameModel.Instance._GameState.CurrentSelectedBet = bet;
            GameModel.Instance.Save(false);

            return bet;
        }

        /// <summary>
        /// A fifth of the hourly income, multiplied as float and truncated: 1234 gives 246.
        /// </summary>
        public static long GetIncomecDailyBonussBasic()
        {
            return (long)(GetIncomecHourlyCreditsBasic() * 0.2f);
        }

        /// <summary>
        /// Looks up hourly income by city status, not player level, in the hourly income intervals.
        /// </summary>
        public static long GetIncomecHourlyCreditsBasic()
        {
            long monyPerHour = 0;
            int playerLevel = GetCityStatus()._Status;
            List<LevelProgressIntervalVo> intervals = AllDefinitions.Economy.GetIncomeHourlyProgressIntervals();
            monyPerHour = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(playerLevel, intervals);
            return monyPerHour;
        }

        /// <summary>
        /// Same lookup as the hourly income, optionally for the status one below the current one.
        /// </summary>
        static long GetIncomeCreditsLuckyWeheelBase(bool previousCityStatus = false)
        {
            long monyPerHour = 0;
            int playerLevel = GetCityStatus()._Status - (previousCityStatus ? 1 : 0);

            monyPerHour = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(playerLevel, AllDefinitions.Economy.GetIncomeHourlyProgressIntervals());
            return monyPerHour;
        }

        /// <summary>
        /// The wheel comes from the definition list fetched with the profile's SpinCollected. Its
        /// multiplier times the city-based base is rounded with MathHelper.RoundToSignificantDigits
        /// at 2 digits. A missing id returns 0 and reports an exception to analytics.
        /// </summary>
        public static long GetIncomeCreditsLuckyWheelById(int id, bool forPreviousCityStatus = false)
        {
            long moneyPerWheelSpin = 0;
            WheelDefinition chosenWheel = AllDefinitions.InAppPurchases.GetLuckyWheelDefinitionList(UserModel.Instance.UserProfileVo.SpinCollected).Find(x => x._Id == id);
            if (chosenWheel != null)
            {
                moneyPerWheelSpin = (long)MathHelper.RoundToSignificantDigits(chosenWheel._BaseCreditsMultiplicator * GetIncomeCreditsLuckyWeheelBase(forPreviousCityStatus), 2);
            }
            else
            {
                AnalyticsWrapper.TrackException("Profilehelper" + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/" + " error: selected id: " + id + "nemam definiciu kolesa", true);
            }
            return moneyPerWheelSpin;
        }

        /// <summary>
        /// Takes the credits of the first current deal-of-fun product, multiplies them by the
        /// wheel's multiplier, truncates and rounds to 2 significant digits. A missing wheel or an
        /// empty product list returns 0 and reports to analytics.
        /// </summary>
        public static long GetIncomeCreditsDealOfFunById(int id)
        {
            long moneyPerWheelSpin = 0;
            WheelDefinition chosenWheel = AllDefinitions.InAppPurchases.GetWheelDealOfFunDefinitionList().Find(x => x._Id == id);
            List<GameProductVo> products = PurchaseHelper.GetActualDealOfFunProducts();

            if (chosenWheel != null && products.Count > 0)
            {
                moneyPerWheelSpin = PurchaseHelper.GetCreditsValueByGameProductId(products[0]);
                moneyPerWheelSpin = (long)(moneyPerWheelSpin * chosenWheel._BaseCreditsMultiplicator);
                moneyPerWheelSpin = (long)MathHelper.RoundToSignificantDigits(moneyPerWheelSpin, 2);
            }
            else
            {
                AnalyticsWrapper.TrackException("Profilehelper" + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/" + " error: selected id: " + id + "nemam definiciu kolesa alebo produktov deal odf fun", true);
            }
            return moneyPerWheelSpin;
        }

        #endregion

        #region IN APP PURCHASE




        public static int GetCurrentPurchaseTier()
        {
            return UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
        }

        /// <summary>
        /// Counts an offer impression and counts down the impressions left before the purchase tier
        /// may drop. The tier changes only when at least IMPRESSSIONS_PURCHASE_TIER_DECREASE
        /// impressions have passed since the number stored on the last owned product and the
        /// countdown has reached 0. The countdown then restarts and the tier becomes round(tier ×
        /// PURCHASE_TIER_DECREASE_PERCENT_MAX). Mathf.RoundToInt rounds halves to even, so 7 × 0.5
        /// = 3.5 gives 4.
        /// </summary>
        public static void AddImpressionBuySomething()
        {
            UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter++;
            UserModel.Instance.UserProfileVo.ImpressionsToDecreasePurchaseTier--;

            long lastPurchaseImpressionCounter = 0;
            // With no owned products, impressions are counted from 0.
            if (UserModel.Instance.UserProfileVo.ProductsOwnedList.Count > 0)
            {
                lastPurchaseImpressionCounter = UserModel.Instance.UserProfileVo.ProductsOwnedList[UserModel.Instance.UserProfileVo.ProductsOwnedList.Count - 1].ImpressionBuySomethingNumber;
            }
            long impressionsFromLastPurchase = UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter - lastPurchaseImpressionCounter;

            if (impressionsFromLastPurchase >= AllDefinitions.InAppPurchases.IMPRESSSIONS_PURCHASE_TIER_DECREASE && UserModel.Instance.UserProfileVo.ImpressionsToDecreasePurchaseTier <= 0)
            {
                UserModel.Instance.UserProfileVo.ImpressionsToDecreasePurchaseTier = AllDefinitions.InAppPurchases.IMPRESSSIONS_PURCHASE_TIER_DECREASE;
                int decreaseBy = Mathf.RoundToInt(UserModel.Instance.UserProfileVo.PlayerPurchaseTier * AllDefinitions.InAppPurchases.PURCHASE_TIER_DECREASE_PERCENT_MAX);
                UserModel.Instance.UserProfileVo.PlayerPurchaseTier = decreaseBy;
            }

            UserModel.Instance.UserProfileVo.Save();
        }

        #endregion

        /// <summary>
        /// Logs the experience requirement for levels 0 through 1000 inclusive, 1001 lines in all.
        /// </summary>
        public static void TestLog()
        {
            for (int i = 0; i <= 1000; i++)
            {
                Debug.Log("level " + i + " exp:" + GetExperienceNeedForNextLevel(i));
            }
        }

        #region CITY PROGRESSION

        /// <summary>
        /// Derives city status only from the lifetime amount of extra currency 1 spent, placed in
        /// the city-status interval table. It returns the status, the progress toward the next
        /// interval and that next boundary.
        /// </summary>
        public static CityStatusInfo GetCityStatus()
        {
            CityStatusInfo info = new CityStatusInfo();

            double spend = GetCurrencyById(CurrencyID.EXTRA_CURRENCY_1, true);
            List<ProbabilityItem<int>> intervalsInt = AllDefinitions.Economy.GetCityStatusInterval();

            info._Status = IntervalHelper.GetBaseValue(spend, intervalsInt);
            info._Progress = IntervalHelper.GetNextIntervalPercent(spend, intervalsInt);
            info._TotalCurrencySpend = spend;
            info._RequiredCurrencyForNextCityStatus = GetCurrencyRequired(spend);

            return info;
        }

        /// <summary>
        /// Returns the next interval boundary for the amount spent, truncated to long; a 0 from
        /// GetNextInterval is returned as 1.
        /// </summary>
        static long GetCurrencyRequired(double totalCurrencySpend)
        {
            double temp = IntervalHelper.GetNextInterval(totalCurrencySpend, AllDefinitions.Economy.GetCityStatusInterval());
            if (temp == 0)
            {
                return 1;
            }
            else
            {
                return (long)temp;
            }
        }

        #endregion
    }
}

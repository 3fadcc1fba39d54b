/*
 * Holds the game's economy tuning as plain numbers and hard-coded tables: bet ladders per slot,
 * level-based intervals for shop, offers, income, deals and piggy, a per-level experience
 * override, city status thresholds, and the table that picks a win popup from a multiplier. Each
 * table getter builds its list on the first call, or when forceRegen is true. It stores the list
 * in a field and returns that same stored list on later calls, so all callers of one Economy
 * object share one instance and see each other's edits. Most getters are virtual, and Init returns
 * the object itself, so a subclass can replace tables and still be created in a chain.
 * GetBetsConfigList and GetWinPopup are the only members that choose among entries instead of
 * returning data. Both fall back to a default entry when the requested key is not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model.server.bets;
using Assets.Main.src.app.model.server.intervals;
using Assets.Main.src.app.screens.winPopup;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Main.src.app.definitions
{
    /// <summary>
    /// All tables are cached in instance fields, so two Economy objects build and keep separate
    /// copies of every list.
    /// </summary>
    public class Economy
    {

        /// <summary>
        /// These are public mutable fields rather than constants, so other code or a subclass can
        /// change them after construction.
        /// </summary>
        public float BET_PERCENT_ON_START = 0.025f;
        public float BET_RECOMEDATION = 0.05F;
        public float SUPERBET_UNLOCK_CREDIT_MULTIPLIER = 10;
        public float SUPERBET_UNLOCK_PLAYER_LEVEL = 20;

        public int LEVEL_UP_QUIET_MIN_SPINS = 6;

        #region SHOP_PROGRESS_INTERVALS

        /// <summary>
        /// Lazy caches filled by the matching getters below; they are internal, so code elsewhere
        /// in the assembly can also read or replace them directly.
        /// </summary>
        internal List<LevelProgressIntervalVo> _shopProgressIntervalList;
        internal List<LevelProgressIntervalVo> _offerProgressIntervalList;
        internal List<BetsConfigDefinitionVo> _betsConfigDefinitions;
        /// <summary>
        /// The list picked by the last GetBetsConfigList call; it also remains in place when a
        /// later lookup finds neither the requested id nor "default".
        /// </summary>
        internal List<BetsConfigVo> _currentBetsConfigList;

        internal List<LevelProgressIntervalVo> _incomeLevelUpIntervalList;
        internal List<LevelProgressIntervalVo> _incomeHourlyIntervalList;

        internal List<LevelProgressIntervalVo> _dealOfFunIntervalList;
        internal List<LevelProgressIntervalVo> _bestDealCreditsLimitIntervalList;
        internal List<LevelProgressIntervalVo> _piggyLevelIntervalList;

        /// <summary>
        /// Returns the cached shop table, rebuilding it only when the cache fails the
        /// null-or-destroyed check or forceRegen is true. A rebuild puts a new list in the field,
        /// and lists handed out earlier keep their old contents.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetShopProgressIntervals(bool forceRegen = false)
        {
            if (_shopProgressIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // First arguments ascend from 0 to 1000; the first row alone has second argument 1
                // and the rest have 25, so lookups that rely on order need new rows inserted in
                // place.
                _shopProgressIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 25000),
                    new LevelProgressIntervalVo(75, 25, 5000),
                    new LevelProgressIntervalVo(100, 25, 10000),
                    new LevelProgressIntervalVo(150, 25, 25000),
                    new LevelProgressIntervalVo(200, 25, 50000),
                    new LevelProgressIntervalVo(300, 25, 100000),
                    new LevelProgressIntervalVo(400, 25, 150000),
                    new LevelProgressIntervalVo(550, 25, 300000),
                    new LevelProgressIntervalVo(800, 25, 500000),
                    new LevelProgressIntervalVo(1000, 25, 1000000),
                };
            }

            return _shopProgressIntervalList;
        }

        /// <summary>
        /// Each value here is exactly 2.5 times the value in the same row of the shop table, e.g.
        /// 25000 becomes 62500 and 1000000 becomes 2500000. Changing one table does not update the
        /// other.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetOfferProgressIntervals(bool forceRegen = false)
        {
            if (_offerProgressIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _offerProgressIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 62500),
                    new LevelProgressIntervalVo(75, 25, 12500),
                    new LevelProgressIntervalVo(100, 25, 25000),
                    new LevelProgressIntervalVo(150, 25, 62500),
                    new LevelProgressIntervalVo(200, 25, 125000),
                    new LevelProgressIntervalVo(300, 25, 250000),
                    new LevelProgressIntervalVo(400, 25, 375000),
                    new LevelProgressIntervalVo(550, 25, 750000),
                    new LevelProgressIntervalVo(800, 25, 1250000),
                    new LevelProgressIntervalVo(1000, 25, 2500000),
                };
            }

            return _offerProgressIntervalList;
        }

        /// <summary>
        /// Picks the bet ladder for a slot id. The whole definition table is built once, regardless
        /// of which id is asked for. An id with no match falls back to the "default" ladder.
        /// </summary>
        public virtual List<BetsConfigVo> GetBetsConfigList(string slotDefinitionId, bool forceRegen = false)
        {
            // forceRegen rebuilds the definitions for every slot, not only for slotDefinitionId.
            if (_betsConfigDefinitions.IsNullOrDestroyed() || forceRegen)
            {
                _betsConfigDefinitions = new List<BetsConfigDefinitionVo>()
                {
                    new BetsConfigDefinitionVo("SlotDefSocial", new List<BetsConfigVo>()
                    {
                         new BetsConfigVo(1, 1, 40),
                        new BetsConfigVo(2, 2, 50),
                        new BetsConfigVo(3, 3, 60),
                        new BetsConfigVo(4, 4, 70),
                        new BetsConfigVo(5, 5, 80),
                        new BetsConfigVo(6, 6, 90),
                    }),
                        new BetsConfigDefinitionVo("default", new List<BetsConfigVo>()
                    {
                        new BetsConfigVo(1, 50, 50),
                        new BetsConfigVo(2, 50, 75),
                        new BetsConfigVo(3, 50, 100),
                        new BetsConfigVo(4, 50, 200),
                         new BetsConfigVo(5, 50, 300),
                         new BetsConfigVo(6, 50, 400),
                         new BetsConfigVo(7, 50, 500),
                         new BetsConfigVo(8, 50, 600),
                         new BetsConfigVo(9, 50, 800),
                         new BetsConfigVo(10, 50, 1000),
                         new BetsConfigVo(12, 50, 2000),
                         new BetsConfigVo(14, 50, 3000),
                         new BetsConfigVo(16, 50, 5000),
                         new BetsConfigVo(20, 50, 10000),
                         new BetsConfigVo(25, 50, 20000),
                         new BetsConfigVo(30, 100, 30000),
                         new BetsConfigVo(40, 100, 50000),
                         new BetsConfigVo(50, 200, 100000),
                         new BetsConfigVo(60, 300, 200000),
                         new BetsConfigVo(80, 500, 500000),
                         new BetsConfigVo(100, 1000, 1000000),
                         new BetsConfigVo(130, 2000, 2000000),
                         new BetsConfigVo(160, 3000, 5000000),
                         new BetsConfigVo(200, 5000, 10000000),
                         new BetsConfigVo(300, 10000,20000000),
                         new BetsConfigVo(400, 10000,50000000),
                        new BetsConfigVo(500, 20000,100000000),
                         new BetsConfigVo(600, 30000,200000000),
                         new BetsConfigVo(800, 50000,500000000),
                         new BetsConfigVo(1000, 100000,1000000000),
                        
                    }),
                    new BetsConfigDefinitionVo("SlotDefSizzlingJackpot", new List<BetsConfigVo>()
                    {
                        new BetsConfigVo(1, 10000, 100000),
                        new BetsConfigVo(1, 10000, 1000000)

                    }),
                    new BetsConfigDefinitionVo("SlotDefDevil", new List<BetsConfigVo>()
                    {
                        new BetsConfigVo(1, 6666, 666666),
                        new BetsConfigVo(66, 9999, 999999),
                        new BetsConfigVo(99, 66666, 6666666),
                        new BetsConfigVo(166, 99999, 9999999),
                        new BetsConfigVo(366, 666666, 66666666),
                        new BetsConfigVo(466, 999999, 99999999),
                        new BetsConfigVo(666, 6666666, 666666666)

                    }),
                    new BetsConfigDefinitionVo("SlotDefAngel", new List<BetsConfigVo>()
                    {
                        new BetsConfigVo(1, 25000, 2500000),
                        new BetsConfigVo(50, 50000, 5000000),
                        new BetsConfigVo(100, 100000, 10000000),
                        new BetsConfigVo(150, 250000, 25000000),
                        new BetsConfigVo(200, 500000, 50000000),
                        new BetsConfigVo(300, 1000000, 100000000),
                        new BetsConfigVo(400, 2500000, 250000000),
                        new BetsConfigVo(500, 5000000, 500000000),
                        new BetsConfigVo(1000, 10000000, 1000000000)

                    })
                };
            }

            // The built table has five definitions, so the else branch is reached only if the
            // internal field was emptied or replaced by other code.
            if (_betsConfigDefinitions.Count > 0)
            {
                // Any followed by First scans the list twice; if two definitions shared a SlotId,
                // the earlier one would win.
                if (_betsConfigDefinitions.Any(x => x.SlotId == slotDefinitionId))
                    _currentBetsConfigList = _betsConfigDefinitions.First(x => x.SlotId == slotDefinitionId)
                        .BetsConfigList;
                else
                {
                    // Reassigning the parameter only affects this call. Example: "SlotDefDevil"
                    // returns its 7-entry list, while an unknown id such as "x" falls through to
                    // here and returns the 30-entry "default" ladder. If "default" were absent
                    // too, the previous _currentBetsConfigList is returned, which is null before
                    // any successful lookup.
                    slotDefinitionId = "default";
                    if (_betsConfigDefinitions.Any(x => x.SlotId == slotDefinitionId))
                        _currentBetsConfigList = _betsConfigDefinitions.First(x => x.SlotId == slotDefinitionId)
                            .BetsConfigList;
                }

            }
            else
            {
                // With an empty definition table, a one-entry ladder matching the first "default"
                // row is used.
                _currentBetsConfigList = new List<BetsConfigVo>() { new BetsConfigVo(1, 50, 50) };
            }
            // Returns the shared field, so a caller that edits this list also edits what the next
            // call returns for the same slot.
            return _currentBetsConfigList;
        }


        /// <summary>
        /// First arguments ascend from 0 to 1000 and the first row's value is 0; second arguments
        /// grow in steps from 1 to 50.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetIncomeLevelUpProgressIntervals(bool forceRegen = false)
        {
            if (_incomeLevelUpIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _incomeLevelUpIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 0),
                    new LevelProgressIntervalVo(10, 1, 200),
                    new LevelProgressIntervalVo(20, 2, 1000),
                    new LevelProgressIntervalVo(44, 3, 1000),
                    new LevelProgressIntervalVo(56, 4, 5000),
                    new LevelProgressIntervalVo(60, 4, 10000),
                    new LevelProgressIntervalVo(90, 5, 10000),
                    new LevelProgressIntervalVo(190, 10, 50000),
                    new LevelProgressIntervalVo(330, 10, 100000),
                    new LevelProgressIntervalVo(450, 20, 400000),
                    new LevelProgressIntervalVo(475, 25, 600000),
                    new LevelProgressIntervalVo(600, 25, 1000000),
                    new LevelProgressIntervalVo(850, 50, 2000000),
                    new LevelProgressIntervalVo(1000, 50, 4000000),
                };
            }

            return _incomeLevelUpIntervalList;
        }

        /// <summary>
        /// First arguments run 1 to 25 with second argument 1 on every row. Values do not rise
        /// steadily, e.g. 2500 is followed by 1250, so code must not assume they are sorted.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetIncomeHourlyProgressIntervals(bool forceRegen = false)
        {
            if (_incomeHourlyIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _incomeHourlyIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(1, 1, 2500),
                    new LevelProgressIntervalVo(2, 1, 1250),
                    new LevelProgressIntervalVo(3, 1, 1250),
                    new LevelProgressIntervalVo(4, 1, 5000),
                    new LevelProgressIntervalVo(5, 1, 5000),
                    new LevelProgressIntervalVo(6, 1, 5000),
                    new LevelProgressIntervalVo(7, 1, 20000),
                    new LevelProgressIntervalVo(8, 1, 10000),
                    new LevelProgressIntervalVo(9, 1, 10000),
                    new LevelProgressIntervalVo(10, 1, 40000),
                    new LevelProgressIntervalVo(11, 1, 20000),
                    new LevelProgressIntervalVo(12, 1, 20000),
                    new LevelProgressIntervalVo(13, 1, 110000),
                    new LevelProgressIntervalVo(14, 1, 50000),
                    new LevelProgressIntervalVo(15, 1, 50000),
                    new LevelProgressIntervalVo(16, 1, 250000),
                    new LevelProgressIntervalVo(17, 1, 200000),
                    new LevelProgressIntervalVo(18, 1, 200000),
                    new LevelProgressIntervalVo(19, 1, 1000000),
                    new LevelProgressIntervalVo(20, 1, 500000),
                    new LevelProgressIntervalVo(21, 1, 500000),
                    new LevelProgressIntervalVo(22, 1, 3000000),
                    new LevelProgressIntervalVo(23, 1, 3000000),
                    new LevelProgressIntervalVo(24, 1, 6000000),
                    new LevelProgressIntervalVo(25, 1, 10000000),
                };
            }

            return _incomeHourlyIntervalList;
        }

        /// <summary>
        /// Returns a fixed fraction instead of a table, so it has no cache and cannot be
        /// overridden.
        /// </summary>
        public float GetIncomeHourlyPercBasic()
        {
            return 0.071428575f;
        }

        /// <summary>
        /// 3600 * 20 is evaluated as int and gives 72000 seconds, 20 hours, before being widened to
        /// long.
        /// </summary>
        public long GetTimeForLuckyWheelSeconds()
        {
            return 3600 * 20;
        }

        /// <summary>
        /// Same 72000 seconds as the lucky wheel timer, but returned by a separate method, so the
        /// two can be changed independently.
        /// </summary>
        public long GetShopDailyBonusSeconds()
        {
            return 3600 * 20;
        }

        /// <summary>
        /// 3600 * 24 * 3 gives 259200 seconds.
        /// </summary>
        public float GetTimeForJokerFriendFree()
        {
            return 3600f * 24f * 3f; // 3 Days
        }

        /// <summary>
        /// Each value here is exactly 5 times the value in the same row of the shop table, e.g.
        /// 5000 becomes 25000.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetDealOfFunProgressIntervals(bool forceRegen = false)
        {
            if (_dealOfFunIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _dealOfFunIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 125000),
                    new LevelProgressIntervalVo(75, 25, 25000),
                    new LevelProgressIntervalVo(100, 25, 50000),
                    new LevelProgressIntervalVo(150, 25, 125000),
                    new LevelProgressIntervalVo(200, 25, 250000),
                    new LevelProgressIntervalVo(300, 25, 500000),
                    new LevelProgressIntervalVo(400, 25, 750000),
                    new LevelProgressIntervalVo(550, 25, 1500000),
                    new LevelProgressIntervalVo(800, 25, 2500000),
                    new LevelProgressIntervalVo(1000, 25, 5000000),
                };
            }

            return _dealOfFunIntervalList;
        }

        /// <summary>
        /// Its rows are identical to the shop table, but it is built as a separate list, so edits
        /// to one never show in the other.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GeBestDealCreditsLimitIntervals(bool forceRegen = false)
        {
            if (_bestDealCreditsLimitIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _bestDealCreditsLimitIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 25000),
                    new LevelProgressIntervalVo(75, 25, 5000),
                    new LevelProgressIntervalVo(100, 25, 10000),
                    new LevelProgressIntervalVo(150, 25, 25000),
                    new LevelProgressIntervalVo(200, 25, 50000),
                    new LevelProgressIntervalVo(300, 25, 100000),
                    new LevelProgressIntervalVo(400, 25, 150000),
                    new LevelProgressIntervalVo(550, 25, 300000),
                    new LevelProgressIntervalVo(800, 25, 500000),
                    new LevelProgressIntervalVo(1000, 25, 1000000),
                };
            }

            return _bestDealCreditsLimitIntervalList;
        }

        /// <summary>
        /// Its rows are also identical to the shop table, and it is cached in its own field.
        /// </summary>
        public virtual List<LevelProgressIntervalVo> GetPiggyLevelIntervals(bool forceRegen = false)
        {
            if (_piggyLevelIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                _piggyLevelIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0, 1, 25000),
                    new LevelProgressIntervalVo(75, 25, 5000),
                    new LevelProgressIntervalVo(100, 25, 10000),
                    new LevelProgressIntervalVo(150, 25, 25000),
                    new LevelProgressIntervalVo(200, 25, 50000),
                    new LevelProgressIntervalVo(300, 25, 100000),
                    new LevelProgressIntervalVo(400, 25, 150000),
                    new LevelProgressIntervalVo(550, 25, 300000),
                    new LevelProgressIntervalVo(800, 25, 500000),
                    new LevelProgressIntervalVo(1000, 25, 1000000),
                };
            }

            return _piggyLevelIntervalList;
        }

        #endregion

        /// <summary>
        /// 1000 matches the highest first argument used in the interval tables above.
        /// </summary>
        public int MAX_PLAYER_LEVEL_DEFINED = 1000;
        public long EXP_OFFSET;
        public float EXP_BASE = 500f;
        public long EXP_POINT = 20000000;
        public long LEVEL_POINT = 100;

        /// <summary>
        /// Public, unlike the other caches, so outside code can assign it; the getter keeps an
        /// assigned list unless it fails the null-or-destroyed check or forceRegen is passed.
        /// </summary>
        public List<LevelExpDefinition> _levelExperienceNeededOverride;

        /// <summary>
        /// The override covers levels 1 to 30 only; the list has no entries for higher levels.
        /// </summary>
        public virtual List<LevelExpDefinition> GetLevelExperienceOverrideList(bool forceRegen = false)
        {
            if (_levelExperienceNeededOverride.IsNullOrDestroyed() || forceRegen)
            {
                _levelExperienceNeededOverride = new List<LevelExpDefinition>()
                {
                    new LevelExpDefinition(1, 250),
                    new LevelExpDefinition(2, 500),
                    new LevelExpDefinition(3, 1000),
                    new LevelExpDefinition(4, 1500),
                    new LevelExpDefinition(5, 2000),
                    new LevelExpDefinition(6, 3000),
                    new LevelExpDefinition(7, 6000),
                    new LevelExpDefinition(8, 10000),
                    new LevelExpDefinition(9, 15000),
                    new LevelExpDefinition(10, 20000),
                    new LevelExpDefinition(11, 25000),
                    new LevelExpDefinition(12, 30000),
                    new LevelExpDefinition(13, 50000),
                    new LevelExpDefinition(14, 100000),
                    new LevelExpDefinition(15, 150000),
                    new LevelExpDefinition(16, 160000),
                    new LevelExpDefinition(17, 170000),
                    new LevelExpDefinition(18, 190000),
                    new LevelExpDefinition(19, 250000),
                    new LevelExpDefinition(20, 260000),
                    new LevelExpDefinition(21, 280000),
                    new LevelExpDefinition(22, 320000),
                    new LevelExpDefinition(23, 420000),
                    new LevelExpDefinition(24, 440000),
                    new LevelExpDefinition(25, 470000),
                    new LevelExpDefinition(26, 520000),
                    new LevelExpDefinition(27, 580000),
                    new LevelExpDefinition(28, 650000),
                    new LevelExpDefinition(29, 750000),
                    new LevelExpDefinition(30, 800000),
                };
            }

            return _levelExperienceNeededOverride;
        }

        public long MINIMUM_COURSE = 10;

        /// <summary>
        /// No access modifier, so both caches are private and reachable only through their getters.
        /// </summary>
        List<ProbabilityItem<int>> _CityStatusList;
        List<ProbabilityItem<int>> CityStatusLayouts;

        /// <summary>
        /// Not virtual, unlike the interval getters. First arguments ascend from 0 to 500000, while
        /// second arguments count 1 to 25.
        /// </summary>
        public List<ProbabilityItem<int>> GetCityStatusInterval(bool forceRegen = false)
        {
            if (_CityStatusList.IsNullOrDestroyed() || forceRegen)
            {
                _CityStatusList = new List<ProbabilityItem<int>>()
                {
                    new ProbabilityItem<int>(0, 1),
                    new ProbabilityItem<int>(100, 2),
                    new ProbabilityItem<int>(400, 3),
                    new ProbabilityItem<int>(850, 4),
                    new ProbabilityItem<int>(1500, 5),
                    new ProbabilityItem<int>(2300, 6),
                    new ProbabilityItem<int>(3500, 7),
                    new ProbabilityItem<int>(5000, 8),
                    new ProbabilityItem<int>(7500, 9),
                    new ProbabilityItem<int>(11000, 10),
                    new ProbabilityItem<int>(15000, 11),
                    new ProbabilityItem<int>(20000, 12),
                    new ProbabilityItem<int>(28000, 13),
                    new ProbabilityItem<int>(37000, 14),
                    new ProbabilityItem<int>(48000, 15),
                    new ProbabilityItem<int>(60000, 16),
                    new ProbabilityItem<int>(75000, 17),
                    new ProbabilityItem<int>(92000, 18),
                    new ProbabilityItem<int>(114000, 19),
                    new ProbabilityItem<int>(130000, 20),
                    new ProbabilityItem<int> (158000, 21),
                    new ProbabilityItem<int> (200000, 22),
                    new ProbabilityItem<int> (275000, 23),
                    new ProbabilityItem<int>(370000, 24),
                    new ProbabilityItem<int>(500000, 25),
                };
            }

            return _CityStatusList;
        }
        /// <summary>
        /// Second arguments count 0 to 7 against first arguments 0, 4, 7 and then steps of 3 up to
        /// 22.
        /// </summary>
        public List<ProbabilityItem<int>> GetCityStatusLayoutIndex(bool forceRegen = false)
        {
            if (CityStatusLayouts.IsNullOrDestroyed() || forceRegen)
            {
                CityStatusLayouts = new List<ProbabilityItem<int>>()
                {

                    new ProbabilityItem<int>(0, 0),
                    new ProbabilityItem<int>(4, 1),
                    new ProbabilityItem<int>(7, 2),
                    new ProbabilityItem<int>(10, 3),
                    new ProbabilityItem<int>(13, 4),
                    new ProbabilityItem<int>(16, 5),
                    new ProbabilityItem<int>(19, 6),
                    new ProbabilityItem<int>(22, 7)

                };
            }

            return CityStatusLayouts;
        }

        /// <summary>
        /// Does nothing but return the same object, so new Economy().Init() gives a usable
        /// instance. An override can do its setup here and still be chained this way.
        /// </summary>
        public virtual Economy Init()
        {
            return this;
        }

        /// <summary>
        /// Built when the object is constructed rather than lazily, and has no forceRegen path;
        /// first arguments ascend from 1 to 900.
        /// </summary>
        public List<ProbabilityItem<int>> EXTRA_CURRENCY_OFFER_CURRENCY_BY_LEVEL = new List<ProbabilityItem<int>>()
        {
            new ProbabilityItem<int>(1, 3000),
            new ProbabilityItem<int>(100, 3500),
            new ProbabilityItem<int>(150, 4000 ),
            new ProbabilityItem<int>(200, 6000 ),
            new ProbabilityItem<int>(300, 10000 ),
            new ProbabilityItem<int>(400, 15000 ),
            new ProbabilityItem<int>(500, 20000 ),
            new ProbabilityItem<int>(600, 27000 ),
            new ProbabilityItem<int>(700, 35000 ),
            new ProbabilityItem<int>(800, 42000 ),
            new ProbabilityItem<int>(900, 50000 ),

        };

        /// <summary>
        /// Pairs a slot type with the table of win popup types used for it; a null Slot marks the
        /// default entry.
        /// </summary>
        public class SlotWinDialogType
        {
            public Type Slot;
            public List<ProbabilityItem<Type>> WinTypes;
            public SlotWinDialogType(Type slot, List<ProbabilityItem<Type>> winTypes)
            {
                Slot = slot;
                // A null winTypes leaves WinTypes null rather than an empty list.
                if (winTypes != null)
                    WinTypes = winTypes;
            }
        }

        /// <summary>
        /// Holds only the default entry, and it must stay first because GetWinPopup falls back to
        /// index 0. Its first row pairs 0 with a null type, and later rows pair 10, 20 and 40 with
        /// the big, mega and huge popups.
        /// </summary>
        public List<SlotWinDialogType> SlotWinDialogTypeVar = new List<SlotWinDialogType>()
        {
            new SlotWinDialogType(
                null, // DEFAULT
                new List<ProbabilityItem<Type>>()
                {
                    new ProbabilityItem<Type>(0, null),
                    new ProbabilityItem<Type>(10, typeof(BigWinPopupView)),
                    new ProbabilityItem<Type>(20, typeof( MegaWinPopupView)),
                    new ProbabilityItem<Type>(40, typeof(HugeWinPopupView))


                }
            ),

        };

        /// <summary>
        /// Chooses the popup type for a win by taking the slot's table, or the default, and passing
        /// the multiplier and that table to IntervalHelper.GetBaseValue.
        /// </summary>
        public Type GetWinPopup(Type slot, int multiplier)
        {

            // Type is compared with ==, so only an exact type matches, and a null slot matches the
            // default entry directly. An empty SlotWinDialogTypeVar would make the [0] fallback
            // throw ArgumentOutOfRangeException.
            var et = SlotWinDialogTypeVar.FirstOrDefault(ww => ww.Slot == slot) ?? SlotWinDialogTypeVar[0]; // Default

            return IntervalHelper.GetBaseValue(multiplier, et.WinTypes);
        }

        /// <summary>
        /// BigWinMultiplierMinAnalytics and MegaWinMultiplierMinAnalytics repeat the 10 and 20 from
        /// the popup table, but they are separate fields, so editing the table does not change
        /// them.
        /// </summary>
        public int FIRE_WIN_MULTIPLIER_MIN = 5;
        public int BigWinMultiplierMinAnalytics = 10;
        public int MegaWinMultiplierMinAnalytics = 20;

    }
}

/*
 * Supplies one concrete set of fixed economy tables by overriding getters of the Economy base
 * class: several tables of LevelProgressIntervalVo rows, plus a list of bet configurations grouped
 * by slot definition id. Every getter follows the same lazy-cache pattern. It builds its table
 * into an inherited field the first time it is needed, or whenever forceRegen is true, and returns
 * that same field on later calls. The bets getter differs from the others: it fills the inherited
 * definitions field and then hands the per-slot lookup to the base class. No getter depends on
 * another, so they can be called in any order.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model.server.bets;
using Assets.Main.src.app.model.server.intervals;
using System.Collections.Generic;

namespace Assets.Main.src.app.definitions
{
    /// <summary>
    /// Holds no fields of its own; every cached table lives in a field inherited from Economy, so
    /// the base class and these overrides read and write the same storage.
    /// </summary>
    public class EconomyA : Economy
    {
        /// <summary>
        /// Does no setup, so each table stays unbuilt until its getter is first called.
        /// </summary>
        public EconomyA() { }

        /// <summary>
        /// Returns the cached instance itself rather than a copy, so every caller shares one list
        /// and any change a caller makes stays visible until a forced regeneration replaces it.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetShopProgressIntervals(bool forceRegen = false)
        {
            // Rebuilds when the extension check reports the field as null or destroyed, or when
            // the caller forces it. Otherwise the existing list, including any edits made to it,
            // is kept.
            if (_shopProgressIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // Assigns a new list instead of clearing the old one, so references taken before a
                // forced rebuild keep pointing at the previous table.
                _shopProgressIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0,1,50000),
                    new LevelProgressIntervalVo(75,25, 10000),
                    new LevelProgressIntervalVo(100,25, 20000),
                    new LevelProgressIntervalVo(150,25, 50000),
                    new LevelProgressIntervalVo(200,25, 100000),
                    new LevelProgressIntervalVo(300,25, 200000),
                    new LevelProgressIntervalVo(400,25, 300000),
                    new LevelProgressIntervalVo(550,25, 600000),
                    new LevelProgressIntervalVo(800,25, 1000000),
                    new LevelProgressIntervalVo(1000,25, 2000000)
                };
            }
            // Returns the field, not a local, so the next call without forceRegen gets this same
            // object back.
            return _shopProgressIntervalList;
        }

        /// <summary>
        /// Follows the same lazy-cache rule as the shop table, but in a separate field, so
        /// regenerating one leaves the other untouched.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetOfferProgressIntervals(bool forceRegen = false)
        {
            if (_offerProgressIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // The rows are identical to the shop table row for row. They are kept as their own
                // list so each can be changed or regenerated independently.
                _offerProgressIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0,1,50000),
                    new LevelProgressIntervalVo(75,25, 10000),
                    new LevelProgressIntervalVo(100,25, 20000),
                    new LevelProgressIntervalVo(150,25, 50000),
                    new LevelProgressIntervalVo(200,25, 100000),
                    new LevelProgressIntervalVo(300,25, 200000),
                    new LevelProgressIntervalVo(400,25, 300000),
                    new LevelProgressIntervalVo(550,25, 600000),
                    new LevelProgressIntervalVo(800,25, 1000000),
                    new LevelProgressIntervalVo(1000,25, 2000000)
                };
            }
            return _offerProgressIntervalList;
        }

        /// <summary>
        /// slotDefinitionId is not read here; only the base call receives it.
        /// </summary>
        public override List<BetsConfigVo> GetBetsConfigList(string slotDefinitionId, bool forceRegen = false)
        {
            // The check applies to the whole definitions table, not to the requested slot. The
            // first call for any slot therefore builds the definitions for all five ids at once.
            if (_betsConfigDefinitions.IsNullOrDestroyed() || forceRegen)
            {
                // Each definition pairs an id string with its BetsConfigVo rows. In "default" both
                // the first and third arguments rise strictly from row to row, for example 1 to
                // 1000 and 50 to 1000000.
                _betsConfigDefinitions = new List<BetsConfigDefinitionVo>
                {
                    new BetsConfigDefinitionVo("SlotDefSocial",
                        new List<BetsConfigVo>
                        {
                            new BetsConfigVo(1, 1, 40),
                            new BetsConfigVo(2, 2, 50),
                            new BetsConfigVo(3, 3, 60),
                            new BetsConfigVo(4, 4, 70),
                            new BetsConfigVo(5, 5, 80),
                            new BetsConfigVo(6, 6, 90)
                        }
                    ),
                    new BetsConfigDefinitionVo("default",
                        new List<BetsConfigVo>
                        {
                            new BetsConfigVo(1, 50, 50),
                            new BetsConfigVo(2, 50, 100),
                            new BetsConfigVo(4, 50, 200),
                            new BetsConfigVo(6, 50, 300),
                            new BetsConfigVo(8, 50, 500),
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
                            new BetsConfigVo(300, 10000, 20000000),
                            new BetsConfigVo(400, 10000, 50000000),
                            new BetsConfigVo(500, 20000, 100000000),
                            new BetsConfigVo(600, 30000, 200000000),
                            new BetsConfigVo(800, 50000, 500000000),
                            new BetsConfigVo(1000, 100000, 1000000000)
                        }
                    ),
                    new BetsConfigDefinitionVo("SlotDefSizzlingJackpot",
                        new List<BetsConfigVo>
                        {
                            new BetsConfigVo(1, 10000, 100000),
                            new BetsConfigVo(1, 10000, 1000000)
                        }
                    ),
                    new BetsConfigDefinitionVo("SlotDefDevil",
                        new List<BetsConfigVo>
                        {
                            new BetsConfigVo(1, 6666, 666666),
                            new BetsConfigVo(66, 9999, 999999),
                            new BetsConfigVo(99, 66666, 6666666),
                            new BetsConfigVo(166, 99999, 9999999),
                            new BetsConfigVo(366, 666666, 66666666),
                            new BetsConfigVo(466, 999999, 66666666),
                            new BetsConfigVo(666, 6666666, 666666666)
                        }
                    ),
                    new BetsConfigDefinitionVo("SlotDefAngel",
                        new List<BetsConfigVo>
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
                        }
                    )
                };
            }
            // Passes false instead of forceRegen, so a caller's regeneration request is handled by
            // the rebuild above and is not forwarded to the base call, which works from the table
            // just stored.
            return base.GetBetsConfigList(slotDefinitionId, false);
        }
        /// <summary>
        /// Follows the same cache-or-rebuild rule, storing its result in the level-up income field.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetIncomeLevelUpProgressIntervals(bool forceRegen = false)
        {
            if (_incomeLevelUpIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // Unlike the shop-style tables, the first row has 0 as its third argument, and the
                // second argument grows from 1 up to 50 in later rows.
                _incomeLevelUpIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(0,1,0),
                    new LevelProgressIntervalVo(10,1, 200),
                    new LevelProgressIntervalVo(20,2, 1000),
                    new LevelProgressIntervalVo(44,3, 1000),
                    new LevelProgressIntervalVo(56,4, 5000),
                    new LevelProgressIntervalVo(60,4, 10000),
                    new LevelProgressIntervalVo(90,5, 10000),
                    new LevelProgressIntervalVo(190,10, 50000),
                    new LevelProgressIntervalVo(330,10, 100000),
                    new LevelProgressIntervalVo(450,20, 400000),
                    new LevelProgressIntervalVo(475,25, 600000),
                    new LevelProgressIntervalVo(600,25, 1000000),
                    new LevelProgressIntervalVo(850,50, 2000000),
                    new LevelProgressIntervalVo(1000,50, 4000000)
                };
            }
            return _incomeLevelUpIntervalList;
        }

        /// <summary>
        /// Follows the same cache-or-rebuild rule, storing its result in the hourly income field.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetIncomeHourlyProgressIntervals(bool forceRegen = false)
        {
            if (_incomeHourlyIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // Differs from the other tables: the first argument counts up by one from 1 to 25,
                // with no 0 row, and every second argument is 1.
                _incomeHourlyIntervalList = new List<LevelProgressIntervalVo>()
                {
                    new LevelProgressIntervalVo(1,1,2500),
                    new LevelProgressIntervalVo(2,1,1250),
                    new LevelProgressIntervalVo(3,1, 1250),
                    new LevelProgressIntervalVo(4,1, 5000),
                    new LevelProgressIntervalVo(5,1, 5000),
                    new LevelProgressIntervalVo(6,1, 5000),
                    new LevelProgressIntervalVo(7,1, 20000),
                    new LevelProgressIntervalVo(8,1, 10000),
                    new LevelProgressIntervalVo(9,1, 10000),
                    new LevelProgressIntervalVo(10,1, 40000),
                    new LevelProgressIntervalVo(11,1, 20000),
                    new LevelProgressIntervalVo(12,1, 20000),
                    new LevelProgressIntervalVo(13,1, 110000),
                    new LevelProgressIntervalVo(14,1, 50000),
                    new LevelProgressIntervalVo(15,1, 50000),
                    new LevelProgressIntervalVo(16,1, 250000),
                    new LevelProgressIntervalVo(17,1, 200000),
                    new LevelProgressIntervalVo(18,1, 200000),
                    new LevelProgressIntervalVo(19,1, 1000000),
                    new LevelProgressIntervalVo(20,1, 500000),
                    new LevelProgressIntervalVo(21,1, 500000),
                    new LevelProgressIntervalVo(22,1, 3000000),
                    new LevelProgressIntervalVo(23,1, 3000000),
                    new LevelProgressIntervalVo(24,1, 6000000),
                    new LevelProgressIntervalVo(25,1, 10000000),
                };
            }
            // The trailing comma after the last row is allowed by C# collection initializers, so
            // the list holds exactly 25 entries.
            return _incomeHourlyIntervalList;
        }

        /// <summary>
        /// Follows the same cache-or-rebuild rule, storing its result in its own field.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetDealOfFunProgressIntervals(bool forceRegen = false)
        {
            if (_dealOfFunIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // The rows repeat the shop and offer tables exactly, so changing one of the three
                // does not change the others.
                _dealOfFunIntervalList = new List<LevelProgressIntervalVo>
                {
                    new LevelProgressIntervalVo(0,1,50000),
                    new LevelProgressIntervalVo(75,25, 10000),
                    new LevelProgressIntervalVo(100,25, 20000),
                    new LevelProgressIntervalVo(150,25, 50000),
                    new LevelProgressIntervalVo(200,25, 100000),
                    new LevelProgressIntervalVo(300,25, 200000),
                    new LevelProgressIntervalVo(400,25, 300000),
                    new LevelProgressIntervalVo(550,25, 600000),
                    new LevelProgressIntervalVo(800,25, 1000000),
                    new LevelProgressIntervalVo(1000,25, 2000000)
                };
            }
            return _dealOfFunIntervalList;
        }

        /// <summary>
        /// Follows the same cache-or-rebuild rule as the other interval getters, storing its result
        /// in the best-deal field.
        /// </summary>
        public override List<LevelProgressIntervalVo> GeBestDealCreditsLimitIntervals(bool forceRegen = false)
        {
            if (_bestDealCreditsLimitIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // Each third argument is half of the matching shop row. For example, the first row
                // gives 25000 against the shop's 50000, and the last gives 1000000 against
                // 2000000. The first two arguments match the shop table.
                _bestDealCreditsLimitIntervalList = new List<LevelProgressIntervalVo>
                {
                    new LevelProgressIntervalVo(0,1,25000),
                    new LevelProgressIntervalVo(75,25, 5000),
                    new LevelProgressIntervalVo(100,25, 10000),
                    new LevelProgressIntervalVo(150,25, 25000),
                    new LevelProgressIntervalVo(200,25, 50000),
                    new LevelProgressIntervalVo(300,25, 100000),
                    new LevelProgressIntervalVo(400,25, 150000),
                    new LevelProgressIntervalVo(550,25, 300000),
                    new LevelProgressIntervalVo(800,25, 500000),
                    new LevelProgressIntervalVo(1000,25, 1000000)
                };
            }
            return _bestDealCreditsLimitIntervalList;
        }

        /// <summary>
        /// Follows the same cache-or-rebuild rule, storing its result in the piggy field.
        /// </summary>
        public override List<LevelProgressIntervalVo> GetPiggyLevelIntervals(bool forceRegen = false)
        {
            if (_piggyLevelIntervalList.IsNullOrDestroyed() || forceRegen)
            {
                // The rows match the best-deal table exactly, halved from the shop values in the
                // same way, but the list is a separate object.
                _piggyLevelIntervalList = new List<LevelProgressIntervalVo>
                {
                    new LevelProgressIntervalVo(0,1,25000),
                    new LevelProgressIntervalVo(75,25, 5000),
                    new LevelProgressIntervalVo(100,25, 10000),
                    new LevelProgressIntervalVo(150,25, 25000),
                    new LevelProgressIntervalVo(200,25, 50000),
                    new LevelProgressIntervalVo(300,25, 100000),
                    new LevelProgressIntervalVo(400,25, 150000),
                    new LevelProgressIntervalVo(550,25, 300000),
                    new LevelProgressIntervalVo(800,25, 500000),
                    new LevelProgressIntervalVo(1000,25, 1000000)
                };
            }
            // Returns the shared cached list, so later calls without forceRegen return the same
            // object.
            return _piggyLevelIntervalList;
        }
    }
}

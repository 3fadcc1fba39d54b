/*
 * Supplies a fixed catalogue of purchasable products, piggy-bank tiers and a filtered
 * special-offer list. Each list is built lazily into an inherited field and then returned as that
 * same list instance. The product and piggy lists are literal tables written here. The
 * special-offer list comes from the base class and is only trimmed afterwards. Piggy rows refer to
 * products by the PIGGY_BANK_BREAK ids that also appear in the product table, so the two tables
 * share those ids. The only state is the three cached fields, shared with the base class, which
 * later calls read back without rebuilding.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app.definitions
{
    /// <summary>
    /// Overrides three catalogue getters of InAppPurchases without adding fields of its own. Every
    /// list it returns lives in a field declared outside this class, so code in the base class that
    /// reads those fields sees whatever this class stored there.
    /// </summary>
    public class InAppPurchasesA : InAppPurchases
    {
        /// <summary>
        /// Each entry passes eight constructor arguments: an id, a second string, a category
        /// string, two numbers, a float, a zero and a trailing string. The id is unique across the
        /// table, but the second string is not: special_offer3 backs four products in different
        /// categories, and golden_wheel2 starts most tiered groups, so anything keyed on that
        /// string can match several products. The second number equals the first everywhere except
        /// the best-deal rows, the piggy rows and OFFER_BUILDING_1, where it is 1.
        /// </summary>
        public override List<GameProductVo> GetAllGameProducts()
        {
            // The table is built only when the cached field satisfies IsNullOrDestroyed, and there
            // is no forceRegen here, so once built it stays for later calls. ANGEL_BOX,
            // DEVIL_GOLD, ROULETTE and DEAL_OF_FUN repeat one eleven-tier pattern of prices 5 to
            // 300, second strings and floats (0.3 rising to 1). OFFER_SPECIAL and
            // OFFER_SPECIAL_BIG differ only by id and category, and only they fill the last
            // argument. DEVIL has nine tiers, skipping 15, with lower floats. SOCIAL uses the same
            // prices with floats above 1 from its fifth tier.
            if (_allGameProducts.IsNullOrDestroyed())
                _allGameProducts = new List<GameProductVo>
                {
                    new GameProductVo("SHOP_ITEM_1", "special_offer3", "CATEGORY_SHOP", 5, 5, 0, 0, string.Empty),
                    new GameProductVo("SHOP_ITEM_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_SHOP", 10, 10, 0.2f, 0, string.Empty),
                    new GameProductVo("SHOP_ITEM_3", "SHOP_ITEM_3", "CATEGORY_SHOP", 20, 20, 0.3f, 0, string.Empty),
                    new GameProductVo("SHOP_ITEM_4", "SHOP_ITEM_4", "CATEGORY_SHOP", 50, 50, 0.4f, 0, string.Empty),
                    new GameProductVo("SHOP_ITEM_5", "SHOP_ITEM_5", "CATEGORY_SHOP", 100, 100, 0.5f, 0, string.Empty),

                    new GameProductVo("OFFER_3OPTIONS_STARTER", "special_offer3", "CATEGORY_OFFER_3_OPTION", 5, 5, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_3OPTIONS_POPULAR", "golden_wheel6", "CATEGORY_OFFER_3_OPTION", 20, 20, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_3OPTIONS_BEST", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_3_OPTION", 50, 50, 0.8f, 0, string.Empty),

                    new GameProductVo("OFFER_BALLANCE_1", "OFFER_BALLANCE_1", "CATEGORY_OFFER_BALLANCE", 3, 3, 0.06666667f, 0, string.Empty),
                    new GameProductVo("OFFER_BALLANCE_2", "OFFER_BALLANCE_2", "CATEGORY_OFFER_BALLANCE", 15, 15, 5.6666666667f, 0, string.Empty),
                    new GameProductVo("OFFER_JOCKER_FRIEND_1", "OFFER_JOCKER_FRIEND_1", "CATEGORY_OFFER_JOCKER_FRIEND", 2, 2, 0, 0, string.Empty),


                    new GameProductVo("OFFER_ANGEL_BOX_1", "golden_wheel2", "CATEGORY_OFFER_ANGEL_BOX", 5, 5, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_ANGEL_BOX", 10, 10, 0.6f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_3", "golden_wheel5", "CATEGORY_OFFER_ANGEL_BOX", 15, 15, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_4", "golden_wheel6", "CATEGORY_OFFER_ANGEL_BOX", 20, 20, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_5", "golden_wheel7", "CATEGORY_OFFER_ANGEL_BOX", 30, 30, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_6", "golden_wheel8", "CATEGORY_OFFER_ANGEL_BOX", 40, 40, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_ANGEL_BOX", 50, 50, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_8", "special_offer9", "CATEGORY_OFFER_ANGEL_BOX", 70, 70, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_ANGEL_BOX", 100, 100, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_10", "special_offer10", "CATEGORY_OFFER_ANGEL_BOX", 200, 200, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_11", "special_offer11", "CATEGORY_OFFER_ANGEL_BOX", 300, 300, 1, 0, string.Empty),


                    new GameProductVo("OFFER_DEVIL_1", "golden_wheel2", "CATEGORY_OFFER_DEVIL", 5, 5, 0, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_DEVIL", 10, 10, 0.2f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_3", "golden_wheel6", "CATEGORY_OFFER_DEVIL", 20, 20, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_4", "golden_wheel7", "CATEGORY_OFFER_DEVIL", 30, 30, 0.4f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_5", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_DEVIL", 50, 50, 0.4f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_6", "special_offer9", "CATEGORY_OFFER_DEVIL", 70, 70, 0.5f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_7", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_DEVIL", 100, 100, 0.5f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_8", "special_offer10", "CATEGORY_OFFER_DEVIL", 200, 200, 0.5f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_9", "special_offer11", "CATEGORY_OFFER_DEVIL", 300, 300, 0.5f, 0, string.Empty),

                    new GameProductVo("OFFER_DEVIL_GOLD_1", "golden_wheel2", "CATEGORY_OFFER_DEVIL_GOLD", 5, 5, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_DEVIL_GOLD", 10, 10, 0.6f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_3", "golden_wheel5", "CATEGORY_OFFER_DEVIL_GOLD", 15, 15, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_4", "golden_wheel6", "CATEGORY_OFFER_DEVIL_GOLD", 20, 20, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_5", "golden_wheel7", "CATEGORY_OFFER_DEVIL_GOLD", 30, 30, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_6", "golden_wheel8", "CATEGORY_OFFER_DEVIL_GOLD", 40, 40, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_DEVIL_GOLD", 50, 50, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_8", "special_offer9", "CATEGORY_OFFER_DEVIL_GOLD", 70, 70, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_DEVIL_GOLD", 100, 100, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_10", "special_offer10", "CATEGORY_OFFER_DEVIL_GOLD", 200, 200, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_11", "special_offer11", "CATEGORY_OFFER_DEVIL_GOLD", 300, 300, 1, 0, string.Empty),

                    new GameProductVo("OFFER_SOCIAL_1", "golden_wheel2", "CATEGORY_OFFER_SOCIAL", 5, 5, 0.6f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_SOCIAL", 10, 10, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_3", "golden_wheel5", "CATEGORY_OFFER_SOCIAL", 15, 15, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_4", "golden_wheel6", "CATEGORY_OFFER_SOCIAL", 20, 20, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_5", "golden_wheel7", "CATEGORY_OFFER_SOCIAL", 30, 30, 1.33333333f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_6", "golden_wheel8", "CATEGORY_OFFER_SOCIAL", 40, 40, 1.25f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_SOCIAL", 50, 50, 1.3f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_8", "special_offer9", "CATEGORY_OFFER_SOCIAL", 70, 70, 1.4f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_SOCIAL", 100, 100, 1.4f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_10", "special_offer10", "CATEGORY_OFFER_SOCIAL", 200, 200, 1.4f, 0, string.Empty),
                    new GameProductVo("OFFER_SOCIAL_11", "special_offer11", "CATEGORY_OFFER_SOCIAL", 300, 300, 1.4f, 0, string.Empty),


                    new GameProductVo("OFFER_ROULETTE_1", "golden_wheel2", "CATEGORY_OFFER_ROULETTE", 5, 5, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_ROULETTE", 10, 10, 0.6f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_3", "golden_wheel5", "CATEGORY_OFFER_ROULETTE", 15, 15, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_4", "golden_wheel6", "CATEGORY_OFFER_ROULETTE", 20, 20, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_5", "golden_wheel7", "CATEGORY_OFFER_ROULETTE", 30, 30, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_6", "golden_wheel8", "CATEGORY_OFFER_ROULETTE", 40, 40, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_ROULETTE", 50, 50, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_8", "special_offer9", "CATEGORY_OFFER_ROULETTE", 70, 70, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_ROULETTE", 100, 100, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_10", "special_offer10", "CATEGORY_OFFER_ROULETTE", 200, 200, 1, 0, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_11", "special_offer11", "CATEGORY_OFFER_ROULETTE", 300, 300, 1, 0, string.Empty),

                    new GameProductVo("OFFER_SPECIAL_1", "golden_wheel2", "CATEGORY_OFFER_SPECIAL", 5, 5, 0.3f, 0, "special_offer4"),
                    new GameProductVo("OFFER_SPECIAL_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_SPECIAL", 10, 10, 0.6f, 0, "special_offer6"),
                    new GameProductVo("OFFER_SPECIAL_3", "golden_wheel5", "CATEGORY_OFFER_SPECIAL", 15, 15, 0.7f, 0, "OFFER_SPECIAL_DEAL5"),
                    new GameProductVo("OFFER_SPECIAL_4", "golden_wheel6", "CATEGORY_OFFER_SPECIAL", 20, 20, 0.7f, 0, "special_offer8"),
                    new GameProductVo("OFFER_SPECIAL_5", "golden_wheel7", "CATEGORY_OFFER_SPECIAL", 30, 30, 0.9f, 0, "SHOP_ITEM_4"),
                    new GameProductVo("OFFER_SPECIAL_6", "golden_wheel8", "CATEGORY_OFFER_SPECIAL", 40, 40, 0.9f, 0, "special_offer9"),
                    new GameProductVo("OFFER_SPECIAL_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_SPECIAL", 50, 50, 0.9f, 0, "special_offer9"),
                    new GameProductVo("OFFER_SPECIAL_8", "special_offer9", "CATEGORY_OFFER_SPECIAL", 70, 70, 1, 0, "SHOP_ITEM_5"),

                    new GameProductVo("OFFER_SPECIAL_BIG_1", "golden_wheel2", "CATEGORY_OFFER_SPECIAL_BIG", 5, 5, 0.3f, 0, "special_offer4"),
                    new GameProductVo("OFFER_SPECIAL_BIG_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_SPECIAL_BIG", 10, 10, 0.6f, 0, "special_offer6"),
                    new GameProductVo("OFFER_SPECIAL_BIG_3", "golden_wheel5", "CATEGORY_OFFER_SPECIAL_BIG", 15, 15, 0.7f, 0, "OFFER_SPECIAL_DEAL5"),
                    new GameProductVo("OFFER_SPECIAL_BIG_4", "golden_wheel6", "CATEGORY_OFFER_SPECIAL_BIG", 20, 20, 0.7f, 0, "special_offer8"),
                    new GameProductVo("OFFER_SPECIAL_BIG_5", "golden_wheel7", "CATEGORY_OFFER_SPECIAL_BIG", 30, 30, 0.9f, 0, "SHOP_ITEM_4"),
                    new GameProductVo("OFFER_SPECIAL_BIG_6", "golden_wheel8", "CATEGORY_OFFER_SPECIAL_BIG", 40, 40, 0.9f, 0, "special_offer9"),
                    new GameProductVo("OFFER_SPECIAL_BIG_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_SPECIAL_BIG", 50, 50, 0.9f, 0, "special_offer9"),
                    new GameProductVo("OFFER_SPECIAL_BIG_8", "special_offer9", "CATEGORY_OFFER_SPECIAL_BIG", 70, 70, 1, 0, "SHOP_ITEM_5"),

                    new GameProductVo("OFFER_DEAL_OF_FUN_1", "golden_wheel2", "CATEGORY_OFFER_DEAL_OF_FUN", 5, 5, 0.3f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_DEAL_OF_FUN", 10, 10, 0.6f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_3", "golden_wheel5", "CATEGORY_OFFER_DEAL_OF_FUN", 15, 15, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_4", "golden_wheel6", "CATEGORY_OFFER_DEAL_OF_FUN", 20, 20, 0.7f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_5", "golden_wheel7", "CATEGORY_OFFER_DEAL_OF_FUN", 30, 30, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_6", "golden_wheel8", "CATEGORY_OFFER_DEAL_OF_FUN", 40, 40, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_DEAL_OF_FUN", 50, 50, 0.9f, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_8", "special_offer9", "CATEGORY_OFFER_DEAL_OF_FUN", 70, 70, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_DEAL_OF_FUN", 100, 100, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_10", "special_offer10", "CATEGORY_OFFER_DEAL_OF_FUN", 200, 200, 1, 0, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_11", "special_offer11", "CATEGORY_OFFER_DEAL_OF_FUN", 300, 300, 1, 0, string.Empty),

                    new GameProductVo("OFFER_SPECIAL_DEAL1", "OFFER_SPECIAL_DEAL1", "CATEGORY_OFFER_BEST_DEAL", 5, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_BEST_DEAL", 10, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL3", "OFFER_SPECIAL_DEAL3", "CATEGORY_OFFER_BEST_DEAL", 15, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL4", "OFFER_SPECIAL_DEAL4", "CATEGORY_OFFER_BEST_DEAL", 20, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL5", "OFFER_SPECIAL_DEAL5", "CATEGORY_OFFER_BEST_DEAL", 25, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL6", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_BEST_DEAL", 50, 1, 1, 0, string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL7", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_BEST_DEAL", 100, 1, 1.1f, 0, string.Empty),

                    //PIGGY
                    new GameProductVo("PIGGY_BANK_BREAK1", "break_piggy1", "CATEGORY_PIGGY", 3, 1, 0, 0, string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK2", "break_piggy2", "CATEGORY_PIGGY", 6, 1, 0, 0, string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK3", "break_piggy3", "CATEGORY_PIGGY", 12, 1, 0, 0, string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK4", "break_piggy4", "CATEGORY_PIGGY", 24, 1, 0, 0, string.Empty),

                    //LUCKY WHEEL SPECIFIC
                    new GameProductVo("LUCKY_WHEEL_RESPIN_1", "respin_wheel", "CATEGORY_RESPIN", 1, 1, 0, 0, string.Empty),

                    //BUILDING OFFERS
                    new GameProductVo("OFFER_BUILDING_0", "special_offer1", "CATEGORY_OFFER_BUILDING", 1, 1, 0, 0, string.Empty),
                    new GameProductVo("OFFER_BUILDING_1", "special_offer3", "CATEGORY_OFFER_BUILDING", 2, 1, 0, 0, string.Empty),


                    new GameProductVo("OFFER_EXTRACURRENCY_1", "special_offer3", "CATEGORY_OFFER_GEMS", 1, 1, 0, 0, string.Empty)
                };
            // Returns the cached list itself rather than a copy, so a caller that adds or removes
            // entries changes the catalogue every later caller receives.
            return _allGameProducts;
        }

        /// <summary>
        /// Unlike GetAllGameProducts, this getter accepts forceRegen. Passing true discards any
        /// cached list and builds a new one from the same literals, which drops any changes a
        /// caller made to the old instance. Each of the four PIGGY_BANK_BREAK ids gets three rows,
        /// numbered 1, 2 and 3 by the second argument.
        /// </summary>
        public override List<PiggyDefinition> GetPiggyDefinitions(bool forceRegen = false)
        {
            // Within one id, the third and fourth arguments form back-to-back ranges, each row
            // starting where the previous one ends: PIGGY_BANK_BREAK2 runs 3 to 45, then 45 to 60,
            // then 60 to 75. For every id, the two floats shrink from row 1 to row 3; for
            // PIGGY_BANK_BREAK1, 0.75 and 0.1 fall to 0.2 and 0.01. The last integer is the same
            // for a given row number across all ids and rises from 14400 to 43200 to 86400.
            if (_piggyDefinitionsList.IsNullOrDestroyed() || forceRegen)
                _piggyDefinitionsList = new List<PiggyDefinition>
                {
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 1, 1, 15, 0.75f, 0.1f, 14400),
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 2, 15, 20, 0.3f, 0.03f, 43200),
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 3, 20, 25, 0.2f, 0.01f, 86400),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 1, 3, 45, 1, 0.15f, 14400),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 2, 45, 60, 0.4f, 0.04f, 43200),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 3, 60, 75, 0.25f, 0.015f, 86400),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 1, 5, 100, 1.5f, 0.2f, 14400),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 2, 100, 140, 0.5f, 0.05f, 43200),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 3, 140, 170, 0.3f, 0.02f, 86400),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 1, 10, 200, 2.5f, 0.3f, 14400),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 2, 200, 270, 0.7f, 0.07f, 43200),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 3, 270, 340, 0.5f,0.03f, 86400)
                };
            // The same instance is handed out until forceRegen is true or the cached field
            // satisfies IsNullOrDestroyed.
            return _piggyDefinitionsList;
        }

        /// <summary>
        /// Unlike the other two getters, this one writes no definitions of its own. It reuses the
        /// list the base implementation produces and only takes entries out of it.
        /// </summary>
        public override List<SpecialOfferDefinition> GetSpecialOfferDefinitions(bool forceRegen = false)
        {
            // The rebuild runs when the cached field satisfies IsNullOrDestroyed or forceRegen is
            // true. Otherwise the already filtered list is returned with no base call, so the
            // removal below is not repeated on cached calls.
            if (_specialOfferDefinitionsList.IsNullOrDestroyed() || forceRegen)
            {
                // True is passed whatever forceRegen was, and the base method's return value is
                // ignored. The next line works on the inherited _specialOfferDefinitionsList
                // field, so the filter only affects what the base call leaves in that field.
                // Running the removal first would filter the list before the base call runs.
                base.GetSpecialOfferDefinitions(true);
                // Drops every definition whose _SpecialOfferId is exactly bestDeal, using
                // case-sensitive ordinal string equality. If none match, RemoveAll removes nothing
                // and the list stays as the base left it.
                _specialOfferDefinitionsList.RemoveAll(i => i._SpecialOfferId == "bestDeal");
            }
            // Returns the shared field itself, so callers see, and can change, the same list that
            // later cached calls return.
            return _specialOfferDefinitionsList;
        }
    }
}

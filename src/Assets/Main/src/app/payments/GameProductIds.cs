/*
 * Holds only string constants, grouped into offer families and numbered within each family; there
 * are no methods or state. Several groups use exactly the same strings as same-named constants in
 * PurchaseProductIds: the shop items, the three-option offers, the joker-friend and balance
 * offers, and the special deals. A bare string from those groups cannot show which of the two id
 * sets it came from. Values are plain strings, so a match depends on exact spelling and case.
 */
namespace Assets.Main.src.app.payments
{
    /// <summary>
    /// Identifiers the game uses for its own products; these are separate from the store ids in
    /// PurchaseProductIds, and GameProductVo pairs one of each. Each value equals its constant name.
    /// </summary>
    public class GameProductIds
    {

        /// <summary>
        /// Five shop tiers, numbered 1 to 5. PurchaseProductIds defines the same five strings, so a
        /// shop product's game id and store id can be the identical string.
        /// </summary>
        public const string SHOP_ITEM_1 = "SHOP_ITEM_1";
        public const string SHOP_ITEM_2 = "SHOP_ITEM_2";
        public const string SHOP_ITEM_3 = "SHOP_ITEM_3";
        public const string SHOP_ITEM_4 = "SHOP_ITEM_4";
        public const string SHOP_ITEM_5 = "SHOP_ITEM_5";

        /// <summary>
        /// Three fixed options rather than a numbered series, so no index suffix reaches them. The
        /// same three strings also appear in PurchaseProductIds.
        /// </summary>
        public const string OFFER_3OPTIONS_STARTER = "OFFER_3OPTIONS_STARTER";
        public const string OFFER_3OPTIONS_POPULAR = "OFFER_3OPTIONS_POPULAR";
        public const string OFFER_3OPTIONS_BEST = "OFFER_3OPTIONS_BEST";

        /// <summary>
        /// Eleven angel box ids, 1 to 11. None of these strings occurs in PurchaseProductIds.
        /// </summary>
        public const string OFFER_ANGEL_BOX_1 = "OFFER_ANGEL_BOX_1";
        public const string OFFER_ANGEL_BOX_2 = "OFFER_ANGEL_BOX_2";
        public const string OFFER_ANGEL_BOX_3 = "OFFER_ANGEL_BOX_3";
        public const string OFFER_ANGEL_BOX_4 = "OFFER_ANGEL_BOX_4";
        public const string OFFER_ANGEL_BOX_5 = "OFFER_ANGEL_BOX_5";
        public const string OFFER_ANGEL_BOX_6 = "OFFER_ANGEL_BOX_6";
        public const string OFFER_ANGEL_BOX_7 = "OFFER_ANGEL_BOX_7";
        public const string OFFER_ANGEL_BOX_8 = "OFFER_ANGEL_BOX_8";
        public const string OFFER_ANGEL_BOX_9 = "OFFER_ANGEL_BOX_9";
        public const string OFFER_ANGEL_BOX_10 = "OFFER_ANGEL_BOX_10";
        public const string OFFER_ANGEL_BOX_11 = "OFFER_ANGEL_BOX_11";

        /// <summary>
        /// The only member of its family, yet it keeps the _1 suffix like the numbered groups.
        /// </summary>
        public const string OFFER_JOCKER_FRIEND_1 = "OFFER_JOCKER_FRIEND_1";

        /// <summary>
        /// Two balance offers, with identical strings in PurchaseProductIds.
        /// </summary>
        public const string OFFER_BALLANCE_1 = "OFFER_BALLANCE_1";
        public const string OFFER_BALLANCE_2 = "OFFER_BALLANCE_2";

        /// <summary>
        /// Eight special offers, 1 to 8. OFFER_SPECIAL_BIG and OFFER_SPECIAL_DEAL below share the
        /// OFFER_SPECIAL prefix, so a test on the start of a string would match all three families.
        /// </summary>
        public const string OFFER_SPECIAL_1 = "OFFER_SPECIAL_1";
        public const string OFFER_SPECIAL_2 = "OFFER_SPECIAL_2";
        public const string OFFER_SPECIAL_3 = "OFFER_SPECIAL_3";
        public const string OFFER_SPECIAL_4 = "OFFER_SPECIAL_4";
        public const string OFFER_SPECIAL_5 = "OFFER_SPECIAL_5";
        public const string OFFER_SPECIAL_6 = "OFFER_SPECIAL_6";
        public const string OFFER_SPECIAL_7 = "OFFER_SPECIAL_7";
        public const string OFFER_SPECIAL_8 = "OFFER_SPECIAL_8";

        /// <summary>
        /// Nine devil offers, 1 to 9, while the devil gold series below has eleven. Index 10 or 11
        /// therefore has a devil gold id but no plain devil id.
        /// </summary>
        public const string OFFER_DEVIL_1 = "OFFER_DEVIL_1";
        public const string OFFER_DEVIL_2 = "OFFER_DEVIL_2";
        public const string OFFER_DEVIL_3 = "OFFER_DEVIL_3";
        public const string OFFER_DEVIL_4 = "OFFER_DEVIL_4";
        public const string OFFER_DEVIL_5 = "OFFER_DEVIL_5";
        public const string OFFER_DEVIL_6 = "OFFER_DEVIL_6";
        public const string OFFER_DEVIL_7 = "OFFER_DEVIL_7";
        public const string OFFER_DEVIL_8 = "OFFER_DEVIL_8";
        public const string OFFER_DEVIL_9 = "OFFER_DEVIL_9";
        /// <summary>
        /// Eleven social offers, 1 to 11, listed straight after the devil group.
        /// </summary>
        public const string OFFER_SOCIAL_1 = "OFFER_SOCIAL_1";
        public const string OFFER_SOCIAL_2 = "OFFER_SOCIAL_2";
        public const string OFFER_SOCIAL_3 = "OFFER_SOCIAL_3";
        public const string OFFER_SOCIAL_4 = "OFFER_SOCIAL_4";
        public const string OFFER_SOCIAL_5 = "OFFER_SOCIAL_5";
        public const string OFFER_SOCIAL_6 = "OFFER_SOCIAL_6";
        public const string OFFER_SOCIAL_7 = "OFFER_SOCIAL_7";
        public const string OFFER_SOCIAL_8 = "OFFER_SOCIAL_8";
        public const string OFFER_SOCIAL_9 = "OFFER_SOCIAL_9";
        public const string OFFER_SOCIAL_10 = "OFFER_SOCIAL_10";
        public const string OFFER_SOCIAL_11 = "OFFER_SOCIAL_11";

        /// <summary>
        /// Eleven roulette offers, 1 to 11. PurchaseProductIds has no constant with roulette in its
        /// name.
        /// </summary>
        public const string OFFER_ROULETTE_1 = "OFFER_ROULETTE_1";
        public const string OFFER_ROULETTE_2 = "OFFER_ROULETTE_2";
        public const string OFFER_ROULETTE_3 = "OFFER_ROULETTE_3";
        public const string OFFER_ROULETTE_4 = "OFFER_ROULETTE_4";
        public const string OFFER_ROULETTE_5 = "OFFER_ROULETTE_5";
        public const string OFFER_ROULETTE_6 = "OFFER_ROULETTE_6";
        public const string OFFER_ROULETTE_7 = "OFFER_ROULETTE_7";
        public const string OFFER_ROULETTE_8 = "OFFER_ROULETTE_8";
        public const string OFFER_ROULETTE_9 = "OFFER_ROULETTE_9";
        public const string OFFER_ROULETTE_10 = "OFFER_ROULETTE_10";
        public const string OFFER_ROULETTE_11 = "OFFER_ROULETTE_11";

        /// <summary>
        /// These start with OFFER_DEVIL_, so a prefix test meant for the nine plain devil ids would
        /// also match these eleven.
        /// </summary>
        public const string OFFER_DEVIL_GOLD_1 = "OFFER_DEVIL_GOLD_1";
        public const string OFFER_DEVIL_GOLD_2 = "OFFER_DEVIL_GOLD_2";
        public const string OFFER_DEVIL_GOLD_3 = "OFFER_DEVIL_GOLD_3";
        public const string OFFER_DEVIL_GOLD_4 = "OFFER_DEVIL_GOLD_4";
        public const string OFFER_DEVIL_GOLD_5 = "OFFER_DEVIL_GOLD_5";
        public const string OFFER_DEVIL_GOLD_6 = "OFFER_DEVIL_GOLD_6";
        public const string OFFER_DEVIL_GOLD_7 = "OFFER_DEVIL_GOLD_7";
        public const string OFFER_DEVIL_GOLD_8 = "OFFER_DEVIL_GOLD_8";
        public const string OFFER_DEVIL_GOLD_9 = "OFFER_DEVIL_GOLD_9";
        public const string OFFER_DEVIL_GOLD_10 = "OFFER_DEVIL_GOLD_10";
        public const string OFFER_DEVIL_GOLD_11 = "OFFER_DEVIL_GOLD_11";


        /// <summary>
        /// Eight ids numbered like OFFER_SPECIAL_1 to 8 but with _BIG_ inserted. Because of that,
        /// the two families never share a string.
        /// </summary>
        public const string OFFER_SPECIAL_BIG_1 = "OFFER_SPECIAL_BIG_1";
        public const string OFFER_SPECIAL_BIG_2 = "OFFER_SPECIAL_BIG_2";
        public const string OFFER_SPECIAL_BIG_3 = "OFFER_SPECIAL_BIG_3";
        public const string OFFER_SPECIAL_BIG_4 = "OFFER_SPECIAL_BIG_4";
        public const string OFFER_SPECIAL_BIG_5 = "OFFER_SPECIAL_BIG_5";
        public const string OFFER_SPECIAL_BIG_6 = "OFFER_SPECIAL_BIG_6";
        public const string OFFER_SPECIAL_BIG_7 = "OFFER_SPECIAL_BIG_7";
        public const string OFFER_SPECIAL_BIG_8 = "OFFER_SPECIAL_BIG_8";

        /// <summary>
        /// Eleven deal-of-fun offers, 1 to 11.
        /// </summary>
        public const string OFFER_DEAL_OF_FUN_1 = "OFFER_DEAL_OF_FUN_1";
        public const string OFFER_DEAL_OF_FUN_2 = "OFFER_DEAL_OF_FUN_2";
        public const string OFFER_DEAL_OF_FUN_3 = "OFFER_DEAL_OF_FUN_3";
        public const string OFFER_DEAL_OF_FUN_4 = "OFFER_DEAL_OF_FUN_4";
        public const string OFFER_DEAL_OF_FUN_5 = "OFFER_DEAL_OF_FUN_5";
        public const string OFFER_DEAL_OF_FUN_6 = "OFFER_DEAL_OF_FUN_6";
        public const string OFFER_DEAL_OF_FUN_7 = "OFFER_DEAL_OF_FUN_7";
        public const string OFFER_DEAL_OF_FUN_8 = "OFFER_DEAL_OF_FUN_8";
        public const string OFFER_DEAL_OF_FUN_9 = "OFFER_DEAL_OF_FUN_9";
        public const string OFFER_DEAL_OF_FUN_10 = "OFFER_DEAL_OF_FUN_10";
        public const string OFFER_DEAL_OF_FUN_11 = "OFFER_DEAL_OF_FUN_11";

        /// <summary>
        /// Unlike most families here, the digit follows DEAL with no underscore. An id built from a
        /// prefix and an index must put the digit directly after OFFER_SPECIAL_DEAL.
        /// PurchaseProductIds defines the same seven strings.
        /// </summary>
        public const string OFFER_SPECIAL_DEAL1 = "OFFER_SPECIAL_DEAL1";
        public const string OFFER_SPECIAL_DEAL2 = "OFFER_SPECIAL_DEAL2";
        public const string OFFER_SPECIAL_DEAL3 = "OFFER_SPECIAL_DEAL3";
        public const string OFFER_SPECIAL_DEAL4 = "OFFER_SPECIAL_DEAL4";
        public const string OFFER_SPECIAL_DEAL5 = "OFFER_SPECIAL_DEAL5";
        public const string OFFER_SPECIAL_DEAL6 = "OFFER_SPECIAL_DEAL6";
        public const string OFFER_SPECIAL_DEAL7 = "OFFER_SPECIAL_DEAL7";

        /// <summary>
        /// Four ids with the digit directly after BREAK. PurchaseProductIds' BREAK_PIGGY constants
        /// hold different, lowercase strings, so the two sets never compare equal.
        /// </summary>
        public const string PIGGY_BANK_BREAK1 = "PIGGY_BANK_BREAK1";
        public const string PIGGY_BANK_BREAK2 = "PIGGY_BANK_BREAK2";
        public const string PIGGY_BANK_BREAK3 = "PIGGY_BANK_BREAK3";
        public const string PIGGY_BANK_BREAK4 = "PIGGY_BANK_BREAK4";

        /// <summary>
        /// A single respin id; PurchaseProductIds.RESPIN_WHEEL holds a different string.
        /// </summary>
        public const string LUCKY_WHEEL_RESPIN_1 = "LUCKY_WHEEL_RESPIN_1";

        /// <summary>
        /// Numbering starts at 0 here, while every other family in this class starts at 1.
        /// </summary>
        public const string OFFER_BUILDING_0 = "OFFER_BUILDING_0";
        public const string OFFER_BUILDING_1 = "OFFER_BUILDING_1";

        /// <summary>
        /// A single extra-currency id. The similarly named
        /// ProductCategoryIds.CATEGORY_OFFER_EXTRA_CURRENCY holds CATEGORY_OFFER_GEMS, not a string
        /// containing EXTRA_CURRENCY.
        /// </summary>
        public const string OFFER_EXTRACURRENCY_1 = "OFFER_EXTRACURRENCY_1";

    }
}

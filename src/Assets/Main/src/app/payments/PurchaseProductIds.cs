/*
 * Store-side purchase ids as string constants. The shop, three-option, joker-friend, balance and
 * special-deal groups reuse the exact strings of same-named GameProductIds constants. The wheel,
 * special offer, piggy, respin and building ids differ from their constant names, being lowercase
 * or carrying an extra prefix. When comparing, use the value, not the constant name.
 */
namespace Assets.Main.src.app.payments
{
    public class PurchaseProductIds
    {
        /// <summary>
        /// Identical to GameProductIds.SHOP_ITEM_1 to 5, so a shop product can carry the same
        /// string in both of its id fields.
        /// </summary>
        public const string SHOP_ITEM_1 = "SHOP_ITEM_1";
        public const string SHOP_ITEM_2 = "SHOP_ITEM_2";
        public const string SHOP_ITEM_3 = "SHOP_ITEM_3";
        public const string SHOP_ITEM_4 = "SHOP_ITEM_4";
        public const string SHOP_ITEM_5 = "SHOP_ITEM_5";

        public const string OFFER_3OPTIONS_STARTER = "OFFER_3OPTIONS_STARTER";
        public const string OFFER_3OPTIONS_POPULAR = "OFFER_3OPTIONS_POPULAR";
        public const string OFFER_3OPTIONS_BEST = "OFFER_3OPTIONS_BEST";

        public const string OFFER_JOCKER_FRIEND_1 = "OFFER_JOCKER_FRIEND_1";

        public const string OFFER_BALLANCE_1 = "OFFER_BALLANCE_1";
        public const string OFFER_BALLANCE_2 = "OFFER_BALLANCE_2";

        /// <summary>
        /// Eight ids, 1 to 8. Values are lowercase and drop the underscore before the digit, so
        /// GOLDEN_WHEEL_1 holds golden_wheel1.
        /// </summary>
        public const string GOLDEN_WHEEL_1 = "golden_wheel1";
        public const string GOLDEN_WHEEL_2 = "golden_wheel2";
        public const string GOLDEN_WHEEL_3 = "golden_wheel3";
        public const string GOLDEN_WHEEL_4 = "golden_wheel4";
        public const string GOLDEN_WHEEL_5 = "golden_wheel5";
        public const string GOLDEN_WHEEL_6 = "golden_wheel6";
        public const string GOLDEN_WHEEL_7 = "golden_wheel7";
        public const string GOLDEN_WHEEL_8 = "golden_wheel8";

        /// <summary>
        /// Eleven lowercase ids, 1 to 11, again with no underscore before the digit. The names are
        /// reversed from GameProductIds' OFFER_SPECIAL constants, and no string here equals any of
        /// them.
        /// </summary>
        public const string SPECIAL_OFFER_1 = "special_offer1";
        public const string SPECIAL_OFFER_2 = "special_offer2";
        public const string SPECIAL_OFFER_3 = "special_offer3";
        public const string SPECIAL_OFFER_4 = "special_offer4";
        public const string SPECIAL_OFFER_5 = "special_offer5";
        public const string SPECIAL_OFFER_6 = "special_offer6";
        public const string SPECIAL_OFFER_7 = "special_offer7";
        public const string SPECIAL_OFFER_8 = "special_offer8";
        public const string SPECIAL_OFFER_9 = "special_offer9";
        public const string SPECIAL_OFFER_10 = "special_offer10";
        public const string SPECIAL_OFFER_11 = "special_offer11";

        /// <summary>
        /// Four lowercase ids, distinct from the PIGGY_BANK_BREAK strings in GameProductIds.
        /// </summary>
        public const string BREAK_PIGGY_1 = "break_piggy1";
        public const string BREAK_PIGGY_2 = "break_piggy2";
        public const string BREAK_PIGGY_3 = "break_piggy3";
        public const string BREAK_PIGGY_4 = "break_piggy4";

        /// <summary>
        /// A single, unnumbered respin id, lowercase like the groups above it.
        /// </summary>
        public const string RESPIN_WHEEL = "respin_wheel";

        public const string OFFER_SPECIAL_DEAL1 = "OFFER_SPECIAL_DEAL1";
        public const string OFFER_SPECIAL_DEAL2 = "OFFER_SPECIAL_DEAL2";
        public const string OFFER_SPECIAL_DEAL3 = "OFFER_SPECIAL_DEAL3";
        public const string OFFER_SPECIAL_DEAL4 = "OFFER_SPECIAL_DEAL4";
        public const string OFFER_SPECIAL_DEAL5 = "OFFER_SPECIAL_DEAL5";
        public const string OFFER_SPECIAL_DEAL6 = "OFFER_SPECIAL_DEAL6";
        public const string OFFER_SPECIAL_DEAL7 = "OFFER_SPECIAL_DEAL7";

        /// <summary>
        /// The value carries a PURCHASE_ prefix that the constant name lacks. It equals neither
        /// GameProductIds.OFFER_BUILDING_0 nor OFFER_BUILDING_1.
        /// </summary>
        public const string OFFER_BUILDING_HOTEL = "PURCHASE_OFFER_BUILDING_HOTEL";

    }
}

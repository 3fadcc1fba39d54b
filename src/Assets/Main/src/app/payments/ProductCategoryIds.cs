/*
 * String constants naming product categories; every value starts with CATEGORY_.
 */
namespace Assets.Main.src.app.payments
{
    public class ProductCategoryIds
    {
        public const string CATEGORY_RESPIN = "CATEGORY_RESPIN";
        public const string CATEGORY_SHOP = "CATEGORY_SHOP";
        public const string CATEGORY_OFFER_3_OPTION = "CATEGORY_OFFER_3_OPTION";
        public const string CATEGORY_OFFER_BALLANCE = "CATEGORY_OFFER_BALLANCE";
        public const string CATEGORY_OFFER_SPECIAL = "CATEGORY_OFFER_SPECIAL";
        /// <summary>
        /// CATEGORY_OFFER_SPECIAL is a prefix of this value, so only an exact comparison tells the
        /// two apart.
        /// </summary>
        public const string CATEGORY_OFFER_SPECIAL_BIG = "CATEGORY_OFFER_SPECIAL_BIG";
        public const string CATEGORY_OFFER_DEAL_OF_FUN = "CATEGORY_OFFER_DEAL_OF_FUN";
        public const string CATEGORY_OFFER_BEST_DEAL = "CATEGORY_OFFER_BEST_DEAL";

        public const string CATEGORY_PIGGY = "CATEGORY_PIGGY";

        public const string CATEGORY_OFFER_JOCKER_FRIEND = "CATEGORY_OFFER_JOCKER_FRIEND";
        public const string CATEGORY_OFFER_ANGEL_BOX = "CATEGORY_OFFER_ANGEL_BOX";

        public const string CATEGORY_OFFER_DEVIL = "CATEGORY_OFFER_DEVIL";
        public const string CATEGORY_OFFER_DEVIL_GOLD = "CATEGORY_OFFER_DEVIL_GOLD";

        public const string CATEGORY_OFFER_SOCIAL = "CATEGORY_OFFER_SOCIAL";

        public const string CATEGORY_OFFER_ROULETTE = "CATEGORY_OFFER_ROULETTE";

        public const string CATEGORY_OFFER_BUILDING = "CATEGORY_OFFER_BUILDING";

        /// <summary>
        /// The value is CATEGORY_OFFER_GEMS, not the constant's name. Any stored or compared string
        /// must say GEMS. Renaming the constant leaves the value unchanged, while editing the
        /// string changes what matches.
        /// </summary>
        public const string CATEGORY_OFFER_EXTRA_CURRENCY = "CATEGORY_OFFER_GEMS";

    }
}

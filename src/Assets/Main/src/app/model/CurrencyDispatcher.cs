/*
 * Names the sources of soft-currency changes as string constants. ProfileHelper.AddSoftCurrency
 * and RefreshBetInfo receive them and forward them with the balance-change signal; SLOT_SPIN also
 * feeds the piggy bank, and SHOP_CREDITS refreshes the level engine's buttons.
 */
namespace Assets.Main.src.app.model
{
    public class CurrencyDispatcher
    {
        public const string DEFAULT = "DEFAULT";
        public const string UPDATE_VERSION = "UPDATE_VERSION";
        public const string AB_TEST_START = "AB_TEST_START";
        public const string CROSS_PROMO = "CROSS_PROMO";
        public const string BUY_BUILDING = "BUY_BUILDING";
        public const string UPGRADE_BUILDING = "UPGRADE_BUILDING";
        public const string JOKER_FRIEND = "JOKER_FRIEND";
        public const string SELL_CITY = "SELL_CITY"; 
        public const string SLOT_SPIN = "SLOT_SPIN";
        public const string SPECIAL_OFFER_MANAGER = "SPECIAL_OFFER_MANAGER";
        public const string CITY = "CITY";
        public const string SHOP_CREDITS = "SHOP_CREDITS";
        public const string DEVIL_JACKPOT = "DEVIL_JACKPOT";
        public const string WATCH_AD_MAIN_MENU = "WATCH_AD_MAIN_MENU";
    }
}

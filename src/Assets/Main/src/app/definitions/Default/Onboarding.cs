using UnityEngine;

namespace Assets.Main.src.app.definitions.Default
{
    /// <summary>
    /// Onboarding limits, thresholds and starting credits for new players. Init changes nothing and
    /// only returns the instance.
    /// </summary>
    public class Onboarding
    {
        public float GET_MOST_EXPENS_COST_EXCEEDED_LIMIT = 1.2f;

        public int START_LEVEL_TOO_MUCH_EXTRA_CURRENCY = 20;
        public int ONBOARDING_COLLECT = 25;
        public int MAX_LEVEL_SHOW_EXTRA_CURRENCY_ON_BET_CHANGE = 16;
        public float SHOW_DURATION_EXTRA_CURRENCY_INFO = 2f;
        /// <summary>
        /// Slots listed here by product id are left out of the extra currency gain info. The
        /// strings must match the slot definition names exactly.
        /// </summary>
        public readonly string[] ExtraCurrencyGainInfoExcludeSlots = new string[] { "SlotDefSizzlingJackpot", "SlotDefTigers", "SlotDefAngel", "SlotDefDevil", "SlotDefSocial" };
        public int UPGRADE_BUILDING_FROM_LEVEL = 16;
        public int AUTOSET_MAX_BET_LITMIT = 300;
        /// <summary>Po sekundach se automaticky vrací ze sbírání  hodnot do menu. Nastavuje se na hodnotu 0 pokud má probíhat sbírání hodnot a někam odejít.</summary>
        public float GO_BACK_TO_MENU_FROM_CITY_INFO_SESSIONS = 3f;
        /// <summary>Maximalní opakování obrazovky/informací sbírání hodnot na jedno spuštění. Při přechodu do dalšího screenu se nuluje.</summary>
        public float GO_BACK_TO_MENU_FROM_CITY_INFO_IMPRESSIONS_PER_SESSION = 1;
        /// <summary>
        /// START_CREDIT and WELCOME_BONUS are separate amounts of 2000 each.
        /// </summary>
        public long START_CREDIT = 2000;
        public long WELCOME_BONUS = 2000;

        public virtual Onboarding Init()
        {
            return this;
        }
    }
}

/*
 * Holds the in-app purchase setup as hard-coded tables: a product catalog, special-offer
 * definitions with their display conditions, and piggy-bank, best-deal, joker-friend, wheel and
 * free-spin tables, plus tuning fields for purchase tiers. Most getters build their table on the
 * first call, store it in a field and return that same list afterwards, and some take forceRegen
 * to build a new list. GetBestDealDefinitions and FreeSpinsCount build a new list on every call,
 * and GetLuckyWheelDefinitionList picks one of five layouts from its argument on every call.
 * Tables refer to each other by plain strings: offer conditions, best-deal rows and piggy rows
 * name product IDs or categories from the catalog, so renaming one side means changing the other
 * as well. FreeSpinsActualBet is the only method that reads other game state, choosing a slot bet
 * near a fraction of the city's daily income.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model.server.bets;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.luckyWheel;
using Assets.Main.src.app.screens.specialOffer.condition;
using Assets.Main.src.app.screens.specialOffer.popUp;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app.definitions
{
    /// <summary>
    /// The tuning fields are public mutable instance fields rather than constants, so any holder of
    /// the instance can change them at run time. The virtual getters and Init let a subclass
    /// replace whole tables.
    /// </summary>
    public class InAppPurchases
    {        
        
        public int DEFAULT_PURCHASE_TIER = 1;
        /// <summary>
        /// Declared long while the other tier counts are int, so arithmetic that mixes it with an
        /// int counter is done in long.
        /// </summary>
        public long IMPRESSSIONS_PURCHASE_TIER_DECREASE = 5;
        public int TRANSACTIONS_PURCHASE_TIER_INCREASE = 3;
        public int IMPRESSSIONS_PURCHASE_TIER_INCREASE = 10;
        public float PURCHASE_TIER_DECREASE_PERCENT_MAX = 0.69f;
        /// <summary>
        /// Each offer category has a MULTIPLIER and an ADD field as a pair. Every multiplier is
        /// 1.0f and every ADD is 0.0f, except PURCHASE_TIER_ADD_SPECIAL_OFFER_BIG, which is 1.0f,
        /// so that category is the only one whose pair differs from the rest.
        /// </summary>
        public float PURCHASE_TIER_MULTIPLIER_SHOP = 1.0f;
        public float PURCHASE_TIER_ADD_SHOP = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_3_OPTIONS_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_3_OPTIONS_OFFER = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_SPECIAL_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_SPECIAL_OFFER = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_SPECIAL_OFFER_BIG = 1.0f;
        /// <summary>
        /// This is 1.0f, unlike PURCHASE_TIER_ADD_SPECIAL_OFFER above at 0.0f, even though both
        /// offers use identical price rows in the catalog below.
        /// </summary>
        public float PURCHASE_TIER_ADD_SPECIAL_OFFER_BIG = 1.0f;
        public float PURCHASE_TIER_MULTIPLIER_DEAL_OF_FUN = 1.0f;
        public float PURCHASE_TIER_ADD_DEAL_OF_FUN = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_PIGGY = 1.0f;
        public float PURCHASE_TIER_ADD_PIGGY = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_DEVIL_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_DEVIL_OFFER = 0.0f;        
        public float PURCHASE_TIER_MULTIPLIER_SOCIAL_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_SOCIAL_OFFER = 0.0f;        
        public float PURCHASE_TIER_MULTIPLIER_ROULETTE_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_ROULETTE_OFFER = 0.0f;        
        public float PURCHASE_TIER_MULTIPLIER_DEVIL_GOLD_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_DEVIL_GOLD_OFFER = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_BUILDING_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_BUILDING_OFFER = 0.0f;
        public float PURCHASE_TIER_MULTIPLIER_EXTRA_CURRENCY_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_EXTRA_CURRENCY_OFFER = 0.0f;        
        public float PURCHASE_TIER_MULTIPLIER_ANGEL_OFFER = 1.0f;
        public float PURCHASE_TIER_ADD_ANGEL_OFFER = 0.0f;
        public float ChanceToShowCastleBuilding = 0.5f;
        /// <summary>
        /// Holds 15 entries: slot definition IDs plus a literal "default". The array is a public
        /// field, so its elements can be reassigned by any code holding the instance.
        /// </summary>
        public string[] FreeSpinsAllowedSlots = {"SlotDefDeepSea", "default",                
                                                 "SlotDefGoldRoyal",
                                                 "SlotDefChipRunner",
                                                 "SlotDefHunters",
                                                 "SlotDefJewellery",
                                                 "SlotDefJokerPlus2",
                                                 "SlotDefJokerStrong",
                                                 "SlotDefLucky",
                                                 "SlotDefMultiplay",
                                                 "SlotDefMegaJoker",
                                                 "SlotDefSizzling",
                                                 "SlotDefSizzlingClassic",
                                                 "SlotDefSpace",
                                                 "SlotDefTigers"
        };
        
        /// <summary>
        /// Catalog cache filled by GetAllGameProducts. It is internal, so code in the same assembly
        /// can replace the list directly. The getter has no forceRegen flag and builds the list
        /// only when its IsNullOrDestroyed check passes.
        /// </summary>
        internal List<GameProductVo> _allGameProducts = null;        
        /// <summary>
        /// Cache for GetWheelDealOfFunDefinitionList; it is replaced when that method is called
        /// with forceRegen set to true.
        /// </summary>
        private List<WheelDefinition> _wheelDealOfFunDefinition = null;
        /// <summary>
        /// Cache for GetSpecialOfferDefinitions. Like the catalog cache it is internal, so assembly
        /// code can swap it without going through forceRegen.
        /// </summary>
        internal List<SpecialOfferDefinition> _specialOfferDefinitionsList = null;
        /// <summary>
        /// Cache for GetJokerFriendDefinition, which has no rebuild flag.
        /// </summary>
        private JokerFriendDefinition _jokerFriedDefinition = null;
        /// <summary>
        /// Cache for GetPiggyDefinitions; it is internal like the other cached tables.
        /// </summary>
        internal List<PiggyDefinition> _piggyDefinitionsList = null;
        /// <summary>
        /// Not a true cache: GetLuckyWheelDefinitionList overwrites it on every call, so it holds
        /// only the list from the most recent call.
        /// </summary>
        private List<WheelDefinition> _luckyWheelDefinition = null;
              
                      
        /// <summary>
        /// Returns the shared list itself, not a copy, so a caller that adds, removes or edits
        /// entries changes the catalog for every later caller.
        /// </summary>
        public virtual List<GameProductVo> GetAllGameProducts()
        {
            // Built once and cached. Each product ID appears once, so a lookup by ID finds a
            // single entry.
            if (_allGameProducts.IsNullOrDestroyed())
            {
                // Rows are grouped by their third argument, the category string. The second
                // argument is reused across categories; for example, golden_wheel2 appears in
                // ANGEL_BOX_1, DEVIL_1, DEVIL_GOLD_1, SOCIAL_1, ROULETTE_1 and DEAL_OF_FUN_2, so
                // only the first argument tells rows apart. The last argument is string.Empty
                // except in the OFFER_SPECIAL and OFFER_SPECIAL_BIG groups, where it names another
                // row's second-argument value, such as SHOP_ITEM_2, special_offer4 or
                // golden_wheel8.
                _allGameProducts = new List<GameProductVo>()
                {
                    new GameProductVo("SHOP_ITEM_1", "SHOP_ITEM_1", "CATEGORY_SHOP", 1, 1, 0f, 0.00f, string.Empty),
                    new GameProductVo("SHOP_ITEM_2", "SHOP_ITEM_2", "CATEGORY_SHOP", 5, 5, 0.6f, 0.00f,string.Empty),
                    new GameProductVo("SHOP_ITEM_3", "SHOP_ITEM_3", "CATEGORY_SHOP", 20, 20, 9f, 0.00f, string.Empty),
                    new GameProductVo("SHOP_ITEM_4", "SHOP_ITEM_4", "CATEGORY_SHOP", 50, 50, 19f, 0.00f, string.Empty),
                    new GameProductVo("SHOP_ITEM_5", "SHOP_ITEM_5", "CATEGORY_SHOP", 100, 100, 9f, 0.00f, string.Empty),                    
                    
                    new GameProductVo("OFFER_3OPTIONS_STARTER","OFFER_3OPTIONS_STARTER" , "CATEGORY_OFFER_3_OPTION", 3, 3, 0.066666667f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_3OPTIONS_POPULAR", "OFFER_3OPTIONS_POPULAR", "CATEGORY_OFFER_3_OPTION", 15, 15, 5.666666500f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_3OPTIONS_BEST", "OFFER_3OPTIONS_BEST", "CATEGORY_OFFER_3_OPTION", 30, 30, 15f, 0.00f, string.Empty),

                    new GameProductVo("OFFER_BALLANCE_1","OFFER_BALLANCE_1","CATEGORY_OFFER_BALLANCE", 3, 3, 0.066666667f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_BALLANCE_2","OFFER_BALLANCE_2","CATEGORY_OFFER_BALLANCE", 15, 15, 5.666666500f,0.00f, string.Empty),

                    new GameProductVo("OFFER_JOCKER_FRIEND_1", "OFFER_JOCKER_FRIEND_1", "CATEGORY_OFFER_JOCKER_FRIEND", 2, 2, 0f, 0.00f, string.Empty),

                    new GameProductVo("OFFER_ANGEL_BOX_1", "golden_wheel2", "CATEGORY_OFFER_ANGEL_BOX", 5, 5, 3f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_2", "golden_wheel3", "CATEGORY_OFFER_ANGEL_BOX", 8, 8, 4f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_3", "golden_wheel4", "CATEGORY_OFFER_ANGEL_BOX", 12, 12, 5.666666500f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_4", "golden_wheel5", "CATEGORY_OFFER_ANGEL_BOX", 15, 15, 7f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_5", "golden_wheel6", "CATEGORY_OFFER_ANGEL_BOX", 20, 20, 9f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_6", "golden_wheel7", "CATEGORY_OFFER_ANGEL_BOX", 30, 30, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_ANGEL_BOX", 50, 50, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_8", "special_offer9", "CATEGORY_OFFER_ANGEL_BOX", 70, 70, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_ANGEL_BOX", 100, 100, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_10", "special_offer10", "CATEGORY_OFFER_ANGEL_BOX", 200, 200, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ANGEL_BOX_11", "special_offer11", "CATEGORY_OFFER_ANGEL_BOX", 300, 300, 12.333333f, 0.00f,string.Empty),

                    new GameProductVo("OFFER_DEVIL_1", "golden_wheel2", "CATEGORY_OFFER_DEVIL", 5, 5, 1.666666600f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_DEVIL", 10, 10, 2.333333300f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_3", "golden_wheel6", "CATEGORY_OFFER_DEVIL", 20, 20, 5.666666500f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_4", "golden_wheel7", "CATEGORY_OFFER_DEVIL", 30, 30, 7.888889000f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_5", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_DEVIL", 50, 50, 7.888889000f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_6", "special_offer9", "CATEGORY_OFFER_DEVIL", 70, 70, 7.888889000f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_7", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_DEVIL", 100, 100, 7.888889000f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_8", "special_offer10", "CATEGORY_OFFER_DEVIL", 200, 200, 7.888889000f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_9", "special_offer11", "CATEGORY_OFFER_DEVIL", 300, 300, 7.888889000f, 0.00f,string.Empty),

                    new GameProductVo("OFFER_DEVIL_GOLD_1", "golden_wheel2", "CATEGORY_OFFER_DEVIL_GOLD", 5, 5, 3f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_2", "golden_wheel3", "CATEGORY_OFFER_DEVIL_GOLD", 8, 8, 4f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_3", "golden_wheel4", "CATEGORY_OFFER_DEVIL_GOLD", 12, 12, 5.666666500f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_4", "golden_wheel5", "CATEGORY_OFFER_DEVIL_GOLD", 15, 15, 7f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_5", "golden_wheel6", "CATEGORY_OFFER_DEVIL_GOLD", 20, 20, 9f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_6", "golden_wheel7", "CATEGORY_OFFER_DEVIL_GOLD", 30, 30, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_DEVIL_GOLD", 50, 50, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_8", "special_offer9", "CATEGORY_OFFER_DEVIL_GOLD", 70, 70, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_DEVIL_GOLD", 100, 100, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_10", "special_offer10", "CATEGORY_OFFER_DEVIL_GOLD", 200, 200, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_DEVIL_GOLD_11", "special_offer11", "CATEGORY_OFFER_DEVIL_GOLD", 300, 300, 12.333333f, 0.00f,string.Empty),

                    new GameProductVo("OFFER_SOCIAL_1", "golden_wheel2", "CATEGORY_OFFER_SOCIAL", 5, 5, 3.8f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_2", "golden_wheel3", "CATEGORY_OFFER_SOCIAL", 8, 8, 5f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_3", "golden_wheel4", "CATEGORY_OFFER_SOCIAL", 12, 12, 7f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_4", "golden_wheel5", "CATEGORY_OFFER_SOCIAL", 15, 15, 8.6f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_5", "golden_wheel6", "CATEGORY_OFFER_SOCIAL", 20, 20, 11, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_6", "golden_wheel7", "CATEGORY_OFFER_SOCIAL", 30, 30, 15, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_SOCIAL", 50, 50, 15, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_8", "special_offer9", "CATEGORY_OFFER_SOCIAL", 70, 70, 15, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_SOCIAL", 100, 100, 15, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_10", "special_offer10", "CATEGORY_OFFER_SOCIAL", 200, 200, 15, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SOCIAL_11", "special_offer11", "CATEGORY_OFFER_SOCIAL", 300, 300, 15, 0.00f,string.Empty),


                    new GameProductVo("OFFER_ROULETTE_1", "golden_wheel2", "CATEGORY_OFFER_ROULETTE", 5, 5, 3f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_ROULETTE_2", "golden_wheel3", "CATEGORY_OFFER_ROULETTE", 8, 8, 4f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_3", "golden_wheel4", "CATEGORY_OFFER_ROULETTE", 12, 12, 5.666666500f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_4", "golden_wheel5", "CATEGORY_OFFER_ROULETTE", 15, 15, 7f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_5", "golden_wheel6", "CATEGORY_OFFER_ROULETTE", 20, 20, 9f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_6", "golden_wheel7", "CATEGORY_OFFER_ROULETTE", 30, 30, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_7", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_ROULETTE", 50, 50, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_8", "special_offer9", "CATEGORY_OFFER_ROULETTE", 70, 70, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_9", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_ROULETTE", 100, 100, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_10", "special_offer10", "CATEGORY_OFFER_ROULETTE", 200, 200, 12.333333f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_ROULETTE_11", "special_offer11", "CATEGORY_OFFER_ROULETTE", 300, 300, 12.333333f, 0.00f,string.Empty),

                    new GameProductVo("OFFER_SPECIAL_1", "special_offer1", "CATEGORY_OFFER_SPECIAL", 1, 1, 0.600000000f, 0.00f,"SHOP_ITEM_2"),
                    new GameProductVo("OFFER_SPECIAL_2", "special_offer2", "CATEGORY_OFFER_SPECIAL", 3, 3, 2.2f, 0.00f,"special_offer4"),
                    new GameProductVo("OFFER_SPECIAL_3", "special_offer3", "CATEGORY_OFFER_SPECIAL",5, 5, 3f, 0.00f,"special_offer5"),
                    new GameProductVo("OFFER_SPECIAL_4", "special_offer4", "CATEGORY_OFFER_SPECIAL", 8, 8, 4f, 0.00f,"SHOP_ITEM_3"),
                    new GameProductVo("OFFER_SPECIAL_5", "special_offer5", "CATEGORY_OFFER_SPECIAL", 12, 12, 5.666666667f,0.00f,"special_offer8"),
                    new GameProductVo("OFFER_SPECIAL_6", "special_offer6", "CATEGORY_OFFER_SPECIAL", 15, 15, 7f, 0.00f,"golden_wheel8"),
                    new GameProductVo("OFFER_SPECIAL_7", "special_offer7", "CATEGORY_OFFER_SPECIAL", 20, 20, 9f, 0.00f,"SHOP_ITEM_4"),
                    new GameProductVo("OFFER_SPECIAL_8", "special_offer8", "CATEGORY_OFFER_SPECIAL", 30, 30, 12.333333f, 0.00f,"SHOP_ITEM_5"),

                    new GameProductVo("OFFER_SPECIAL_BIG_1", "special_offer1", "CATEGORY_OFFER_SPECIAL_BIG", 1, 1, 0.600000000f, 0.00f,"SHOP_ITEM_2"),
                    new GameProductVo("OFFER_SPECIAL_BIG_2", "special_offer2", "CATEGORY_OFFER_SPECIAL_BIG", 3, 3, 2.2f, 0.00f,"special_offer4"),
                    new GameProductVo("OFFER_SPECIAL_BIG_3", "special_offer3", "CATEGORY_OFFER_SPECIAL_BIG", 5, 5, 3f, 0.00f,"special_offer5"),
                    new GameProductVo("OFFER_SPECIAL_BIG_4", "special_offer4", "CATEGORY_OFFER_SPECIAL_BIG", 8, 8, 4f, 0.00f,"SHOP_ITEM_3"),
                    new GameProductVo("OFFER_SPECIAL_BIG_5", "special_offer5", "CATEGORY_OFFER_SPECIAL_BIG", 12, 12, 5.666666667f,0.00f,"special_offer8"),
                    new GameProductVo("OFFER_SPECIAL_BIG_6", "special_offer6", "CATEGORY_OFFER_SPECIAL_BIG", 15, 15, 7f, 0.00f,"golden_wheel8"),
                    new GameProductVo("OFFER_SPECIAL_BIG_7", "special_offer7", "CATEGORY_OFFER_SPECIAL_BIG", 20, 20, 9f, 0.00f,"SHOP_ITEM_4"),
                    new GameProductVo("OFFER_SPECIAL_BIG_8", "special_offer8", "CATEGORY_OFFER_SPECIAL_BIG", 30, 30, 12.333333f, 0.00f,"SHOP_ITEM_5"),

                    new GameProductVo("OFFER_DEAL_OF_FUN_1", "golden_wheel1", "CATEGORY_OFFER_DEAL_OF_FUN", 3, 3,2.2f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_2", "golden_wheel2", "CATEGORY_OFFER_DEAL_OF_FUN", 5, 5, 3f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_3", "golden_wheel3", "CATEGORY_OFFER_DEAL_OF_FUN", 8, 8, 4f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_4", "golden_wheel4", "CATEGORY_OFFER_DEAL_OF_FUN", 12, 12, 5.666666500f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_5", "golden_wheel5", "CATEGORY_OFFER_DEAL_OF_FUN", 15, 15, 7f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_6", "golden_wheel6", "CATEGORY_OFFER_DEAL_OF_FUN", 20, 20, 9f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_7", "golden_wheel7", "CATEGORY_OFFER_DEAL_OF_FUN", 30, 30, 12.333333f, 0.00f, string.Empty),
                    new GameProductVo("OFFER_DEAL_OF_FUN_8", "golden_wheel8", "CATEGORY_OFFER_DEAL_OF_FUN", 40, 40, 14f, 0.00f, string.Empty),

                    new GameProductVo("OFFER_SPECIAL_DEAL1", "OFFER_SPECIAL_DEAL1", "CATEGORY_OFFER_BEST_DEAL", 5, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL2", "OFFER_SPECIAL_DEAL2", "CATEGORY_OFFER_BEST_DEAL", 10, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL3", "OFFER_SPECIAL_DEAL3", "CATEGORY_OFFER_BEST_DEAL", 15, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL4", "OFFER_SPECIAL_DEAL4", "CATEGORY_OFFER_BEST_DEAL", 20, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL5", "OFFER_SPECIAL_DEAL5", "CATEGORY_OFFER_BEST_DEAL", 25, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL6", "OFFER_SPECIAL_DEAL6", "CATEGORY_OFFER_BEST_DEAL", 50, 1, 1f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_SPECIAL_DEAL7", "OFFER_SPECIAL_DEAL7", "CATEGORY_OFFER_BEST_DEAL", 100, 1, 1.100000024f,0.00f,string.Empty),

                    new GameProductVo("PIGGY_BANK_BREAK1", "break_piggy1", "CATEGORY_PIGGY", 3, 1, 0f, 0.00f,string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK2", "break_piggy2", "CATEGORY_PIGGY", 6, 1, 0f, 0.00f,string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK3", "break_piggy3", "CATEGORY_PIGGY", 12, 1, 0f, 0.00f,string.Empty),
                    new GameProductVo("PIGGY_BANK_BREAK4", "break_piggy4", "CATEGORY_PIGGY", 24, 1, 0f, 0.00f,string.Empty),

                    new GameProductVo("LUCKY_WHEEL_RESPIN_1", "respin_wheel", "CATEGORY_RESPIN", 1, 1, 0f, 0.00f,string.Empty),
                    
                    new GameProductVo("OFFER_BUILDING_0", "special_offer1", "CATEGORY_OFFER_BUILDING", 1, 1, 0f, 0.00f,string.Empty),
                    new GameProductVo("OFFER_BUILDING_1", "special_offer3", "CATEGORY_OFFER_BUILDING", 5, 1, 0f, 0.00f,string.Empty),
                    
                    new GameProductVo("OFFER_EXTRACURRENCY_1", "special_offer3", "CATEGORY_OFFER_GEMS", 1, 1, 0f, 0.00f,string.Empty),
                    
                };    
            }
            
            // The OFFER_SPECIAL_BIG rows match the OFFER_SPECIAL rows field for field apart from
            // ID and category. The OFFER_SPECIAL_DEAL, PIGGY_BANK_BREAK and OFFER_JOCKER_FRIEND_1
            // IDs and the CATEGORY_OFFER_ANGEL_BOX category are also named by strings in other
            // tables in this class, so edits to them need matching edits there.
            return _allGameProducts;
        }

        /// <summary>
        /// Builds the deal-of-fun wheel table once and then returns the cached list. forceRegen
        /// assigns a new list, so a list a caller already holds stays as it was and does not see
        /// the new one.
        /// </summary>
        public List<WheelDefinition> GetWheelDealOfFunDefinitionList(bool forceRegen = false)
        {
            if (_wheelDealOfFunDefinition.IsNullOrDestroyed() || forceRegen)
            {
                // Ten rows: the first argument counts down from 10 to 1, the second is 0.1f on
                // every row, and the third rises from 0.5f to 3.2f. These rows are identical to
                // the fallback branch of GetLuckyWheelDefinitionList, so keep the two in step if
                // both wheels are meant to match.
                _wheelDealOfFunDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0.1f, 0.5f),
                    new WheelDefinition(9, 0.1f, 0.54f),
                    new WheelDefinition(8, 0.1f, 0.58f),
                    new WheelDefinition(7, 0.1f, 0.68f),
                    new WheelDefinition(6, 0.1f, 0.74f),
                    new WheelDefinition(5, 0.1f, 0.8f),
                    new WheelDefinition(4, 0.1f, 0.9f),
                    new WheelDefinition(3, 0.1f, 0.98f),
                    new WheelDefinition(2, 0.1f, 1.08f),
                    new WheelDefinition(1, 0.1f, 3.2f),
                };
            }

            return _wheelDealOfFunDefinition;
        }
        
        /// <summary>
        /// Builds the ordered list of special-offer definitions. Each one pairs a key string with
        /// its conditions and the view type to show, sometimes followed by a number, and the list
        /// keeps the order of the Add calls below. Like the other cached getters it returns the
        /// shared list, and forceRegen builds a new list rather than clearing the old one.
        /// </summary>
        public virtual List<SpecialOfferDefinition> GetSpecialOfferDefinitions(bool forceRegen = false)
        {
            if (_specialOfferDefinitionsList.IsNullOrDestroyed() || forceRegen)
            {
                // A fresh list is assigned before any Add, so a forced rebuild does not carry over
                // or duplicate the previous entries.
                _specialOfferDefinitionsList = new List<SpecialOfferDefinition>();
                // These are plain ints scoped to this block. Other group numbers in this method
                // are not tied to them; the JokerFriend entries, for example, pass a literal 2
                // instead.
                int GROUP = 1;
                int GROUP_FILE_PERCENTAGE_GROWTH = 2;
                int GROUP_FILE_CHURN = 3;
                int GROUP_FILE_BUILDING = 4;

                // The definition constructor appears here in three shapes: with one condition list
                // (as here), with a list of condition lists, and with a single ConditionBasic
                // (respinOffer and choose3).
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("bestDeal",
                    new List<Condition>
                    {
                        new ConditionBestDeal(3),
                        new ConditionBasic(int.MaxValue, GROUP)
                    },
                    typeof(BestDealView)));
                // specialOffer, specialOfferBig and dealOfFun pass the same ConditionBasic
                // arguments and the same trailing 1800. They differ only in the extra final float
                // given to ConditionBasic: none here, 0.5f for the big offer and 0.3333f for deal
                // of fun.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("specialOffer",
                    new List<List<Condition>>
                    {
                        new List<Condition> { new ConditionBasic(int.MaxValue, GROUP, 0f, 0, 43200f, GROUP)
                    }},
                    typeof(SpecialOfferView),
                    1800));

                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("specialOfferBig",
                    new List<List<Condition>>
                    {
                        new List<Condition> { new ConditionBasic(int.MaxValue, GROUP, 0f, 0, 43200f, GROUP, 0.5f)
                    }
                    },
                    typeof(SpecialOfferBigView),
                    1800));

                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("respinOffer",
                    new ConditionBasic(int.MaxValue, GROUP ),
                    typeof(LuckyWheelPopUpView)));

                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("dealOfFun",
                    new List<List<Condition>>
                    {
                        new List<Condition> {
                            new ConditionBasic(int.MaxValue, GROUP, 0f, 0, 43200f, GROUP, 0.3333f)
                        }
                    },
                    typeof(DealOfFunPopUpView), 
                    1800));

                // JokerFriend and JokerFriendFree differ in the last two ConditionJokerFriend
                // flags and in the extra ConditionProduct on the free variant. That product filter
                // string must stay equal to the catalog ID OFFER_JOCKER_FRIEND_1.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("JokerFriend", 
                    new List<Condition>
                        {
                            new ConditionJokerFriend(false, false, false),
                            new ConditionBasic(int.MaxValue, 2)
                        },
                    typeof(SpecialOfferJokerFriendView)));
                
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("JokerFriendFree",
                    new List<Condition>
                    {
                        new ConditionJokerFriend(false, true, true),
                        new ConditionBasic(int.MaxValue, 2),
                        new ConditionProduct(1, false, ConditionProduct.ConditionType.LIMIT, new FilterConditionProduct("OFFER_JOCKER_FRIEND_1", true))                        
                    },
                    typeof(JokerFriendFreeActionView)));
                
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("choose3",
                    new ConditionBasic(int.MaxValue, GROUP ),  typeof(Choose3View)));
                
                // piggyFull is the only entry that passes GROUP_FILE_CHURN to ConditionBasic.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("piggyFull",
                    new List<Condition>
                    {
                        new ConditionPiggyFull(),
                        new ConditionBasic(int.MaxValue, GROUP, 0f, 0, 600f, GROUP_FILE_CHURN)
                    },  
                    typeof(PigyFullPopupView)));
                
                // CrossPromo passes three condition lists, followed by 0f and true after the view
                // type, and it is the only entry with that trailing true. The second and third
                // lists split on the value 42 with LESS and GREAT_EQ; if that threshold changes,
                // change it in both so the split has no gap or overlap.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("CrossPromo", new List<List<Condition>>
                {
                    new List<Condition>
                    {
                        // This first list carries no ConditionPlayer, unlike the other two, and
                        // its ConditionBasic has no final float.
                        new ConditionBasic(2, GROUP, 0f),
                        new ConditionCrossPromo()
                    },
                
                    new List<Condition>
                    {
                        new ConditionBasic(2, GROUP, 0f, 0, 0f, 0, 0.4f),
                        new ConditionCrossPromo(),
                        new ConditionPlayer(42, ConditionPlayer.Compare.LESS)
                    },

                    new List<Condition>
                    {
                        new ConditionBasic(1, GROUP, 0f, 0, 0f, 0, 0.2f),
                        new ConditionCrossPromo(),
                        new ConditionPlayer(42, ConditionPlayer.Compare.GREAT_EQ)
                    }
                },  
                    typeof(CrossPromoPopupView), 
                    0f, 
                    true));
                
                // The category filter must stay equal to the catalog category
                // CATEGORY_OFFER_ANGEL_BOX, and the slot prerequisite names SlotDefAngel. Both are
                // plain strings, so a misspelling compiles but no longer matches.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("mysteryOffer",
                    new List<Condition>
                    {
                        new ConditionBasic(int.MaxValue, GROUP ),
                        new ConditionProduct(1, true, ConditionProduct.ConditionType.LIMIT, new FilterConditionCategory("CATEGORY_OFFER_ANGEL_BOX", true)),
                        new ConditionSlotDefinition( new []{"SlotDefAngel"}, ConditionSlotDefinition.ConditionType.PREREQUISITE)
                    },
                    typeof(SpecialOfferAngelBoxView) ));
                
                // devilOffer and devilOfferGold share the SlotDefDevil prerequisite and
                // ConditionBasic(3, GROUP); only devilOffer adds the 0.5f final argument.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("devilOffer",
                    new List<List<Condition>>
                    {
                        new List<Condition> {
                            new ConditionBasic(3, GROUP, 0f, 0, 0f, 0, 0.5f),
                            new ConditionSlotDefinition( new []{"SlotDefDevil"}, ConditionSlotDefinition.ConditionType.PREREQUISITE)
                        }},
                    typeof(SpecialOfferDevilView) ));
                
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("devilOfferGold",
                    new List<List<Condition>>
                    {
                        new List<Condition> {
                            new ConditionBasic(3, GROUP),
                            new ConditionSlotDefinition( new []{"SlotDefDevil"}, ConditionSlotDefinition.ConditionType.PREREQUISITE)
                        }},
                    typeof(SpecialOfferDevilGoldView) ));

                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("socialOffer",
                    new List<List<Condition>>
                    {
                        new List<Condition> {
                            new ConditionBasic(3, GROUP),
                            new ConditionSlotDefinition(new []{"SlotDefSocial"}, ConditionSlotDefinition.ConditionType.PREREQUISITE)
                        }},
                    typeof(SpecialOfferSocialView) ));

                // This is the only slot prerequisite that lists two IDs, SlotRoulette and
                // SlotRouletteLiveOps.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("rouletteOffer",
                    new List<List<Condition>>
                    {
                        new List<Condition>
                        {
                            new ConditionBasic(3, GROUP),
                            new ConditionSlotDefinition(new[]
                            {
                                "SlotRoulette",
                                "SlotRouletteLiveOps"
                            },
                                ConditionSlotDefinition.ConditionType.PREREQUISITE)
                        }
                    },
                    typeof(SpecialOfferRouletteView)));

                // buildingOffer and gemsOffer both require the city builder screen, player value
                // 17 with GREAT_EQ, and GROUP_FILE_BUILDING, and both chain
                // SetRunningScreensOverride with that same screen. Add receives the value that
                // SetRunningScreensOverride returns, so that method returns a
                // SpecialOfferDefinition.
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("buildingOffer",
                    new List<List<Condition>>
                    {
                        new List<Condition>
                        {
                            // Only buildingOffer adds the ConditionBuilding over BuildingCastle
                            // and BuildingAirport. Its final ConditionBasic argument is 0.5f,
                            // where gemsOffer passes 1f.
                            new ConditionBasic(1, GROUP, 0f, 0, 172800f, GROUP_FILE_BUILDING, 0.5f),
                            new ConditionPlayer(17, ConditionPlayer.Compare.GREAT_EQ),
                            new ConditionScreen(ConditionScreen.ConditionType.PREREQUISITE, new[] { typeof(CityBuilderScreenView) }),
                            new ConditionBuilding(ConditionBuilding.ConditionType.AnyBuildingLeftToBuild, 
                                                          new[] { "BuildingCastle", "BuildingAirport" })
                        }
                    },
                    typeof(SpecialOfferBuildingView),
                    300).SetRunningScreensOverride(new[] { typeof(CityBuilderScreenView) }));
                    
                _specialOfferDefinitionsList.Add(new SpecialOfferDefinition("gemsOffer",
                    new List<Condition>
                    {
                        new ConditionBasic(1, GROUP, 0f, 0, 172800f, GROUP_FILE_BUILDING, 1f),
                        new ConditionPlayer(17, ConditionPlayer.Compare.GREAT_EQ),
                        new ConditionScreen(ConditionScreen.ConditionType.PREREQUISITE, new[] { typeof(CityBuilderScreenView) })
                    },
                    typeof(SpecialOfferGemsView),
                    300).SetRunningScreensOverride(new[] { typeof(CityBuilderScreenView) }));
            }
            
            return _specialOfferDefinitionsList;
        }
        
        /// <summary>
        /// Creates the definition once and has no rebuild flag, so every later call returns the
        /// same instance.
        /// </summary>
        public JokerFriendDefinition GetJokerFriendDefinition()
        {
            if (_jokerFriedDefinition.IsNullOrDestroyed())
            {
                // The constant expressions evaluate to 9000f, 604800f and 129600f. The first
                // argument, 0.2, is a double while the others are floats.
                _jokerFriedDefinition = new JokerFriendDefinition(0.2, 150f * 60f, 168f * 3600f, 36f*3600f);
            }

            return _jokerFriedDefinition;
        }

        /// <summary>
        /// Builds a new list on every call, so callers may modify the result without affecting
        /// later calls.
        /// </summary>
        public List<BestDealDefinition> GetBestDealDefinitions()
        {
            // Keys are the catalog IDs OFFER_SPECIAL_DEAL1 to OFFER_SPECIAL_DEAL7, in that order.
            // Within each row the first float is below the second, and both rise from row to row.
            List<BestDealDefinition> definitions = new List<BestDealDefinition>
            {
                new BestDealDefinition("OFFER_SPECIAL_DEAL1", 30f,80f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL2", 160f,300f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL3", 400f,500f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL4", 700f,900f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL5", 1200f,1500f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL6", 2500f,4500f),
                new BestDealDefinition("OFFER_SPECIAL_DEAL7", 6000f,999999f),
            };
            return definitions;
        }

        /// <summary>
        /// Builds the piggy table once and returns the cached list afterwards. forceRegen assigns a
        /// new list in place of the old one.
        /// </summary>
        public virtual List<PiggyDefinition> GetPiggyDefinitions(bool forceRegen = false)
        {
            if (_piggyDefinitionsList.IsNullOrDestroyed() || forceRegen)
            {
                // Each catalog product from PIGGY_BANK_BREAK1 to PIGGY_BANK_BREAK4 has three rows,
                // numbered 1 to 3 in the second argument. Within a product, a row's fourth value
                // equals the next row's third (BREAK1: 1 to 20, 20 to 30, 30 to 40). The last
                // argument steps through 14400, 43200 and 86400 for every product, and both float
                // columns fall from row 1 to row 3.
                _piggyDefinitionsList = new List<PiggyDefinition>
                {
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 1, 1,   20,  0.75f,  0.10f, 4 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 2, 20,  30,  0.30f,  0.03f, 12 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK1", 3, 30,  40,  0.20f,  0.01f, 24 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 1, 3,   60,  1f,     0.15f, 4 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 2, 60,  90,  0.40f,  0.04f, 12 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK2", 3, 90,  120, 0.25f,  0.015f, 24 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 1, 10,  200, 1.5f,   0.20f, 4 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 2, 200, 300, 0.50f,  0.05f, 12 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK3", 3, 300, 400, 0.30f,  0.02f, 24 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 1, 30,  600, 2.5f,   0.30f, 4 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 2, 600, 900, 0.70f,  0.07f, 12 * 3600),
                    new PiggyDefinition("PIGGY_BANK_BREAK4", 3, 900, 1200, 0.50f, 0.03f, 24 * 3600),
                };
            }
            return _piggyDefinitionsList;
        }

        /// <summary>
        /// Returns a fresh ten-row table chosen by collectedSpin: 0, 1, 2 and 3 each select a fixed
        /// layout, and any other value, including negatives and anything from 4 up, falls to the
        /// last branch. The result also replaces the list stored in _luckyWheelDefinition.
        /// </summary>
        public List<WheelDefinition> GetLuckyWheelDefinitionList(int collectedSpin)
        {
            if (collectedSpin == 0)
            {
                // In branches 0 to 3, the second argument is 0 on every row except one row set to
                // 1. That row has first argument 1 here, then 5, 3 and 2 for collectedSpin 1, 2
                // and 3. The first and third columns are the same in all five branches.
                _luckyWheelDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0, 0.5f),
                    new WheelDefinition(9, 0, 0.54f),
                    new WheelDefinition(8, 0, 0.58f),
                    new WheelDefinition(7, 0, 0.68f),
                    new WheelDefinition(6, 0, 0.74f),
                    new WheelDefinition(5, 0, 0.8f),
                    new WheelDefinition(4, 0, 0.9f),
                    new WheelDefinition(3, 0, 0.98f),
                    new WheelDefinition(2, 0, 1.08f),
                    new WheelDefinition(1, 1, 3.2f),
                };
            }

            else if (collectedSpin == 1)
            {
                _luckyWheelDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0, 0.5f),
                    new WheelDefinition(9, 0, 0.54f),
                    new WheelDefinition(8, 0, 0.58f),
                    new WheelDefinition(7, 0, 0.68f),
                    new WheelDefinition(6, 0, 0.74f),
                    new WheelDefinition(5, 1, 0.8f),
                    new WheelDefinition(4, 0, 0.9f),
                    new WheelDefinition(3, 0, 0.98f),
                    new WheelDefinition(2, 0, 1.08f),
                    new WheelDefinition(1, 0, 3.2f),
                };
            }

            else if (collectedSpin == 2)
            {
                _luckyWheelDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0, 0.5f),
                    new WheelDefinition(9, 0, 0.54f),
                    new WheelDefinition(8, 0, 0.58f),
                    new WheelDefinition(7, 0, 0.68f),
                    new WheelDefinition(6, 0, 0.74f),
                    new WheelDefinition(5, 0, 0.8f),
                    new WheelDefinition(4, 0, 0.9f),
                    new WheelDefinition(3, 1, 0.98f),
                    new WheelDefinition(2, 0, 1.08f),
                    new WheelDefinition(1, 0, 3.2f),
                };
            }

            else if (collectedSpin == 3)
            {
                _luckyWheelDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0, 0.5f),
                    new WheelDefinition(9, 0, 0.54f),
                    new WheelDefinition(8, 0, 0.58f),
                    new WheelDefinition(7, 0, 0.68f),
                    new WheelDefinition(6, 0, 0.74f),
                    new WheelDefinition(5, 0, 0.8f),
                    new WheelDefinition(4, 0, 0.9f),
                    new WheelDefinition(3, 0, 0.98f),
                    new WheelDefinition(2, 1, 1.08f),
                    new WheelDefinition(1, 0, 3.2f),
                };
            }

            else
            {
                // Fallback layout: every row has 0.1f as its second argument instead of a single
                // 1, which matches the deal-of-fun wheel table.
                _luckyWheelDefinition = new List<WheelDefinition>
                {
                    new WheelDefinition(10, 0.1f, 0.5f),
                    new WheelDefinition(9, 0.1f, 0.54f),
                    new WheelDefinition(8, 0.1f, 0.58f),
                    new WheelDefinition(7, 0.1f, 0.68f),
                    new WheelDefinition(6, 0.1f, 0.74f),
                    new WheelDefinition(5, 0.1f, 0.8f),
                    new WheelDefinition(4, 0.1f, 0.9f),
                    new WheelDefinition(3, 0.1f, 0.98f),
                    new WheelDefinition(2, 0.1f, 1.08f),
                    new WheelDefinition(1, 0.1f, 3.2f),
                };
            }
            return _luckyWheelDefinition;
        }

        /// <summary>
        /// Returns the same instance so that creation and setup can be chained; a subclass can
        /// override it to do work before returning.
        /// </summary>
        public virtual InAppPurchases Init()
        {
            return this;
        }

        /// <summary>
        /// Builds a new list on every call. The first values go 27, 46, 70 and then rise by 24 per
        /// row up to 238, while the second values go from 10 to 100 in steps of 10; ProbabilityItem
        /// decides how each pair is used.
        /// </summary>
        public List<ProbabilityItem<int>> FreeSpinsCount()
        {
            return new List<ProbabilityItem<int>>
            {
                new ProbabilityItem<int>(27,10),
                new ProbabilityItem<int>(46,20),
                new ProbabilityItem<int>(70,30),
                new ProbabilityItem<int>(94,40),
                new ProbabilityItem<int>(118,50),
                new ProbabilityItem<int>(142,60),
                new ProbabilityItem<int>(166,70),
                new ProbabilityItem<int>(190,80),
                new ProbabilityItem<int>(214,90),
                new ProbabilityItem<int>(238,100),
            };
        }

        /// <summary>
        /// Picks, from the slot's bet list, the MaxBet closest to one twentieth of the city's daily
        /// soft-currency income.
        /// </summary>
        public long FreeSpinsActualBet(string slotId)
        {
            // The bet list comes from the economy definitions for this slot ID, and the selection
            // below needs it to hold at least one entry.
            List<BetsConfigVo> slotBets = AllDefinitions.Economy.GetBetsConfigList(slotId);

            // Income is read from the city info at call time, so repeated calls can return
            // different bets as the city changes.
            long dealyIncome = CityHelper.GetCityInfo().GetDailyInComeSoftCurrencyWithLuckyWheel();
            
            // Integer division truncates: an income of 10039 gives a target of 501, and any income
            // below 20 gives 0, which selects the MaxBet nearest zero.
            long targetNumber = dealyIncome / 20;

            // OrderBy is a stable sort, so on a tie the bet that comes first in the list wins.
            // With a target of 500 and MaxBet values 400, 600 and 700, the distances are 100, 100
            // and 200, so 400 is returned. First throws InvalidOperationException if the list is
            // empty.
            long targetedBet = slotBets.OrderBy(x => Math.Abs(x.MaxBet - targetNumber)).First().MaxBet;
            
            return targetedBet;
        }
    }
}

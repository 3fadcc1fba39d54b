/*
 * Builds a fixed, in-memory catalog of 42 consumable products and lets callers fetch one by its
 * app-side product id. The constructor fills ProductList through Init, so a new instance is
 * already populated, though callers can still change the public list directly afterwards. Each
 * entry has a base price and a store-id map that gives the same store-specific id for both Google
 * Play and the Apple App Store. GetPurchaseProductById scans the list in insertion order and
 * returns the first exact match, or null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine;

namespace Assets.Main.src.app.payments {

	[System.Serializable]
	public class PurchaseProductFactory {

		/// <summary>
		/// Holds the catalog in insertion order. Order only affects lookups when two entries share
		/// a ProductId, and none of the entries added in Init do. Because the field is public, any
		/// caller can add, remove or reorder entries after construction, and GetPurchaseProductById
		/// will see those changes.
		/// </summary>
		public List<PurchaseProductVo> ProductList = new List<PurchaseProductVo> ();

		public PurchaseProductFactory() {
			// Runs Init during construction, so callers never need a separate setup call before
			// using GetPurchaseProductById.
			Init();
		}

		/// <summary>
		/// Appends 42 entries without clearing the list first. Each product therefore appears once
		/// only because Init is private and is called just from the constructor; a second call
		/// would add every entry again, and lookups would still return the first copy.
		/// </summary>
		private void Init() {
			// Each entry pairs an app-side ProductId with store ids. The IDs collection
			// initializer calls Add(id, storeName) once per line, which maps the Google Play name
			// and the Apple App Store name to the same id. The float price literal is widened to
			// the double parameter, so 0.99f is stored as about 0.9900000095 rather than exactly
			// 0.99.
			ProductList.Add(new PurchaseProductVo(
			    "SHOP_ITEM_1", // productId
			    ProductType.Consumable, // productType
			    0.99f, // basePriceDynamic
			   new IDs() {
                    { "shop_item_1", GooglePlay.Name },
                    { "shop_item_1", AppleAppStore.Name },
                }
             ));
            // The shop items use an upper-case ProductId and its lower-case form as the store id,
            // so SHOP_ITEM_2 is sold as shop_item_2 on both stores. A lookup through
            // GetPurchaseProductById must pass the upper-case form.
            ProductList.Add(new PurchaseProductVo(
			    "SHOP_ITEM_2", // productId
			    ProductType.Consumable, // productType
			    4.99f, // basePriceDynamic
			   new IDs() {
                    { "shop_item_2", GooglePlay.Name },
                    { "shop_item_2", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "SHOP_ITEM_3", // productId
			    ProductType.Consumable, // productType
			    19.99f, // basePriceDynamic
			   new IDs() {
                    { "shop_item_3", GooglePlay.Name },
                    { "shop_item_3", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "SHOP_ITEM_4", // productId
			    ProductType.Consumable, // productType
			    49.99f, // basePriceDynamic
			   new IDs() {
                    { "shop_item_4", GooglePlay.Name },
                    { "shop_item_4", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "SHOP_ITEM_5", // productId
			    ProductType.Consumable, // productType
			    99.99f, // basePriceDynamic
			   new IDs() {
                    { "shop_item_5", GooglePlay.Name },
                    { "shop_item_5", AppleAppStore.Name },
                }
             ));
            // The three-option offers follow the same pattern: the ProductId is upper-case and the
            // store id is only its lower-case form, e.g. OFFER_3OPTIONS_STARTER becomes
            // offer_3options_starter.
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_3OPTIONS_STARTER", // productId
			    ProductType.Consumable, // productType
			    2.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_3options_starter", GooglePlay.Name },
                    { "offer_3options_starter", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_3OPTIONS_POPULAR", // productId
			    ProductType.Consumable, // productType
			    14.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_3options_popular", GooglePlay.Name },
                    { "offer_3options_popular", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_3OPTIONS_BEST", // productId
			    ProductType.Consumable, // productType
			    29.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_3options_best", GooglePlay.Name },
                    { "offer_3options_best", AppleAppStore.Name },
                }
             ));
            // Here the store id is not just the lower-case ProductId. OFFER_BALLANCE_1 also loses
            // its final underscore and becomes offer_ballance1, so converting one id to the other
            // by changing case alone would not find this entry.
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_BALLANCE_1", // productId
			    ProductType.Consumable, // productType
			    2.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_ballance1", GooglePlay.Name },
                    { "offer_ballance1", AppleAppStore.Name },
                }
             ));
            // This entry has the same shape as the one above: OFFER_BALLANCE_2 maps to
            // offer_ballance2, again without the final underscore.
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_BALLANCE_2", // productId
			    ProductType.Consumable, // productType
			    14.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_ballance2", GooglePlay.Name },
                    { "offer_ballance2", AppleAppStore.Name },
                }
             ));
            // From golden_wheel1 through respin_wheel, ProductId and store id are the same string.
            // For these products, a store id can therefore be passed to GetPurchaseProductById
            // unchanged.
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel1", // productId
			    ProductType.Consumable, // productType
			    2.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel1", GooglePlay.Name },
                    { "golden_wheel1", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel2", // productId
			    ProductType.Consumable, // productType
			    4.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel2", GooglePlay.Name },
                    { "golden_wheel2", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel3", // productId
			    ProductType.Consumable, // productType
			    7.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel3", GooglePlay.Name },
                    { "golden_wheel3", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel4", // productId
			    ProductType.Consumable, // productType
			    11.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel4", GooglePlay.Name },
                    { "golden_wheel4", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel5", // productId
			    ProductType.Consumable, // productType
			    14.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel5", GooglePlay.Name },
                    { "golden_wheel5", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel6", // productId
			    ProductType.Consumable, // productType
			    19.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel6", GooglePlay.Name },
                    { "golden_wheel6", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel7", // productId
			    ProductType.Consumable, // productType
			    29.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel7", GooglePlay.Name },
                    { "golden_wheel7", AppleAppStore.Name },
                }
             ));
            // This is the last of eight golden_wheel tiers, whose prices rise from 2.99 to 39.99
            // in list order.
            ProductList.Add(new PurchaseProductVo(
			    "golden_wheel8", // productId
			    ProductType.Consumable, // productType
			    39.99f, // basePriceDynamic
			   new IDs() {
                    { "golden_wheel8", GooglePlay.Name },
                    { "golden_wheel8", AppleAppStore.Name },
                }
             ));
			// The special offers form eleven tiers, special_offer1 to special_offer11. Their
			// prices rise from 0.99 to 299.99, and each one's ProductId is reused as its store id.
			ProductList.Add(new PurchaseProductVo(
			    "special_offer1", // productId
			    ProductType.Consumable, // productType
			    0.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer1", GooglePlay.Name },
                    { "special_offer1", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer2", // productId
			    ProductType.Consumable, // productType
			    2.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer2", GooglePlay.Name },
                    { "special_offer2", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer3", // productId
			    ProductType.Consumable, // productType
			    4.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer3", GooglePlay.Name },
                    { "special_offer3", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer4", // productId
			    ProductType.Consumable, // productType
			    7.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer4", GooglePlay.Name },
                    { "special_offer4", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer5", // productId
			    ProductType.Consumable, // productType
			    11.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer5", GooglePlay.Name },
                    { "special_offer5", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer6", // productId
			    ProductType.Consumable, // productType
			    14.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer6", GooglePlay.Name },
                    { "special_offer6", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer7", // productId
			    ProductType.Consumable, // productType
			    19.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer7", GooglePlay.Name },
                    { "special_offer7", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer8", // productId
			    ProductType.Consumable, // productType
			    29.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer8", GooglePlay.Name },
                    { "special_offer8", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer9", // productId
			    ProductType.Consumable, // productType
			    69.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer9", GooglePlay.Name },
                    { "special_offer9", AppleAppStore.Name },
                }
             ));
            // special_offer10 and special_offer11 carry the largest base prices in the catalog,
            // 199.99 and 299.99. Like every price here, they are doubles widened from float
            // literals, so they are close to those values but not exact.
            ProductList.Add(new PurchaseProductVo(
			    "special_offer10", // productId
			    ProductType.Consumable, // productType
			    199.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer10", GooglePlay.Name },
                    { "special_offer10", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "special_offer11", // productId
			    ProductType.Consumable, // productType
			    299.99f, // basePriceDynamic
			   new IDs() {
                    { "special_offer11", GooglePlay.Name },
                    { "special_offer11", AppleAppStore.Name },
                }
             ));
            // There are four break_piggy tiers, priced 2.99, 5.99, 11.99 and 23.99. Each uses its
            // ProductId as its store id on both stores.
            ProductList.Add(new PurchaseProductVo(
			    "break_piggy1", // productId
			    ProductType.Consumable, // productType
			    2.99f, // basePriceDynamic
			   new IDs() {
                    { "break_piggy1", GooglePlay.Name },
                    { "break_piggy1", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "break_piggy2", // productId
			    ProductType.Consumable, // productType
			    5.99f, // basePriceDynamic
			   new IDs() {
                    { "break_piggy2", GooglePlay.Name },
                    { "break_piggy2", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "break_piggy3", // productId
			    ProductType.Consumable, // productType
			    11.99f, // basePriceDynamic
			   new IDs() {
                    { "break_piggy3", GooglePlay.Name },
                    { "break_piggy3", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "break_piggy4", // productId
			    ProductType.Consumable, // productType
			    23.99f, // basePriceDynamic
			   new IDs() {
                    { "break_piggy4", GooglePlay.Name },
                    { "break_piggy4", AppleAppStore.Name },
                }
             ));
            // respin_wheel is the only single-tier product in the catalog. It is priced at 0.99,
            // like SHOP_ITEM_1 and special_offer1.
            ProductList.Add(new PurchaseProductVo(
			    "respin_wheel", // productId
			    ProductType.Consumable, // productType
			    0.99f, // basePriceDynamic
			   new IDs() {
                    { "respin_wheel", GooglePlay.Name },
                    { "respin_wheel", AppleAppStore.Name },
                }
             ));
            // The special deals go back to upper-case ProductIds whose store id is simply the
            // lower-case form. There are seven of them, from OFFER_SPECIAL_DEAL1 at 4.99 to
            // OFFER_SPECIAL_DEAL7 at 99.99.
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL1", // productId
			    ProductType.Consumable, // productType
			    4.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal1", GooglePlay.Name },
                    { "offer_special_deal1", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL2", // productId
			    ProductType.Consumable, // productType
			    9.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal2", GooglePlay.Name },
                    { "offer_special_deal2", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL3", // productId
			    ProductType.Consumable, // productType
			    14.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal3", GooglePlay.Name },
                    { "offer_special_deal3", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL4", // productId
			    ProductType.Consumable, // productType
			    19.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal4", GooglePlay.Name },
                    { "offer_special_deal4", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL5", // productId
			    ProductType.Consumable, // productType
			    24.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal5", GooglePlay.Name },
                    { "offer_special_deal5", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL6", // productId
			    ProductType.Consumable, // productType
			    49.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal6", GooglePlay.Name },
                    { "offer_special_deal6", AppleAppStore.Name },
                }
             ));
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_SPECIAL_DEAL7", // productId
			    ProductType.Consumable, // productType
			    99.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_special_deal7", GooglePlay.Name },
                    { "offer_special_deal7", AppleAppStore.Name },
                }
             ));
            // This store id differs from the ProductId in more than case. OFFER_JOCKER_FRIEND_1
            // maps to offer_joker_friend1, which is spelled differently and has no final
            // underscore, so only the exact ProductId string finds this entry through
            // GetPurchaseProductById.
            ProductList.Add(new PurchaseProductVo(
			    "OFFER_JOCKER_FRIEND_1", // productId
			    ProductType.Consumable, // productType
			    1.99f, // basePriceDynamic
			   new IDs() {
                    { "offer_joker_friend1", GooglePlay.Name },
                    { "offer_joker_friend1", AppleAppStore.Name },
                }
             ));
        }

		/// <summary>
		/// Scans the list from the start and stops at the first match. String == is an ordinal,
		/// case-sensitive comparison, so GetPurchaseProductById("SHOP_ITEM_1") returns the 0.99
		/// entry, while "shop_item_1" or a null argument returns null because no ProductId equals
		/// it. Callers must therefore handle a null result.
		/// </summary>
		public PurchaseProductVo GetPurchaseProductById(string productId){
			return ProductList.FirstOrDefault(x => x.ProductId == productId);
		}
	}
}

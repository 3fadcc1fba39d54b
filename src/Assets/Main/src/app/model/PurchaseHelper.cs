/*
 * Selects which in-app products to offer a player, and prices, values and grants them. Catalog
 * queries filter the AllDefinitions.InAppPurchases products by category and sort them by ascending
 * PurchaseTier. Single-offer queries then scale the profile's PlayerPurchaseTier by per-category
 * constants and pick the cheapest product at or above that target. GetCreditsValueByGameProductId
 * turns level-based interval tables into credit amounts and is used both for price display and for
 * purchase handling. ProcessValidPurchase grants currency and records the purchase in
 * ProductsOwnedList before calling RefreshPurchaseTier, which reads that list to move the player's
 * tier, with state held in the UserModel and GameModel singletons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.server.intervals;
using Assets.Main.src.app.model.user;

using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.model
{
	public class PurchaseHelper
	{
		/// <summary>
		/// Shared static signal dispatched at the very end of ProcessValidPurchase, after the
		/// caller's callback has run, so listeners see the saved profile and updated purchase tier.
		/// </summary>
		public static Signal SIGNAL_PURCHASE_SUCCESS = new Signal();
	//--------- PRODUCT ----------//

		public static GameProductVo GetGameProductById(string gameProductId) {
			// Enumerable.First throws InvalidOperationException when no product has this id, so an
			// unknown id surfaces as an exception rather than a null result.
			return AllDefinitions.InAppPurchases.GetAllGameProducts().First(x => x.GameProductId == gameProductId);
		}
		public static List<GameProductVo> GetActualShopProductList() {
			// FindAll returns a new list, so the sort below and any later trimming never reorder
			// the shared product definitions.
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_SHOP);
			
			// Ascending PurchaseTier order; List.Sort is not stable, so products sharing a tier
			// may come back in any order.
			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			// The minimum of 5 products is only reported through TrackException; the sorted list
			// is returned either way, so callers must cope with fewer entries.
			if (gameListWithoutSale.Count < 5){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: Shop prodktuov musi byt zadefinovanych aspon 5 aby to spravne fungovalo", true);
				return gameListWithoutSale;
			}
			
			return gameListWithoutSale;
		}

		/// <summary>
		/// Same filter-and-sort pattern as the shop list, with a reported minimum of 3 products.
		/// </summary>
		public static List<GameProductVo> GetActualOffer3OptionsProductList() {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_OFFER_3_OPTION);
			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			if (gameListWithoutSale.Count <3){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: Offere 3 moznosti musia byt zadefinovane aspon 3 aby to spravne fungovalo", true);
				return gameListWithoutSale;
			}
			
			return gameListWithoutSale;
		}

		/// <summary>
		/// Same pattern with a reported minimum of 2 products.
		/// </summary>
		public static List<GameProductVo> GetActualOfferBallanceProductList() {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_OFFER_BALLANCE);
			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			if (gameListWithoutSale.Count < 2){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: Ballance offre musia byt zadefinovane aspon 2 aby to spravne fungovalo", true);
				return gameListWithoutSale;
			}
			
			return gameListWithoutSale;
		}

		/// <summary>
		/// Same filter-and-sort, with no minimum check and no logging when the category is empty.
		/// </summary>
		public static List<GameProductVo> GetActualOfferJokerFriendProductList() {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_OFFER_JOCKER_FRIEND);
			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			
			return gameListWithoutSale;
		}


		/// <summary>
		/// Returns at most one product: the cheapest one in targetCategory whose tier reaches the
		/// player's scaled purchase tier. An empty category is logged and returned as an empty
		/// list.
		/// </summary>
		public static List<GameProductVo> GetActualSpecialOfferProducts (string targetCategory = ProductCategoryIds.CATEGORY_OFFER_SPECIAL) {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == targetCategory);
			
			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			
			if (gameListWithoutSale.Count <= 0){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:Offer musi byt zadefinovany aspon 1 aby to spravne fungoval", true);
				return gameListWithoutSale;
			}

			// Each offer category has its own multiplier and additive offset applied to the
			// player's tier before matching.
			float multiply;
			float add;
			switch (targetCategory) {
				case ProductCategoryIds.CATEGORY_OFFER_DEVIL:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_DEVIL_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_DEVIL_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_ROULETTE:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_ROULETTE_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_ROULETTE_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_DEVIL_GOLD:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_DEVIL_GOLD_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_DEVIL_GOLD_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_SOCIAL:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_SOCIAL_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_SOCIAL_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_ANGEL_BOX:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_ANGEL_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_ANGEL_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_BUILDING:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_BUILDING_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_BUILDING_OFFER;
					break;
				case ProductCategoryIds.CATEGORY_OFFER_EXTRA_CURRENCY:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_EXTRA_CURRENCY_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_EXTRA_CURRENCY_OFFER;
					break;
				// CATEGORY_OFFER_SPECIAL itself and any category not listed above use the
				// special-offer constants.
				default:
					multiply = AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_SPECIAL_OFFER;
					add = AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_SPECIAL_OFFER;
					break;
			}
			
			
			int playerPurchaseTier = UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
			// The cast truncates toward zero, e.g. tier 3 with multiply 1.5 and add 0.4 gives 4.9,
			// which becomes 4.
			playerPurchaseTier = (int) (playerPurchaseTier * multiply + add); 
			int indexOnTheeStep = gameListWithoutSale.Count -1 ; //by default posledny 
			// Scanning from the end down and overwriting the index leaves the lowest index whose
			// tier is at least the target. With tiers [1,3,5,8] and target 4 the result is index 2
			// (tier 5). With target 10 nothing matches and the default, the last and highest tier,
			// is kept.
			for (int i = gameListWithoutSale.Count - 1; i >= 0; i--) {
				if (gameListWithoutSale[i].PurchaseTier >= playerPurchaseTier) {
					indexOnTheeStep = i;
				}
			}
			
			// Narrows the list to the single chosen product, so the returned list holds exactly
			// one element here.
			gameListWithoutSale = gameListWithoutSale.GetRange(indexOnTheeStep, 1);
			
			
			return gameListWithoutSale;
		}

		/// <summary>
		/// Same single-product selection as GetActualSpecialOfferProducts, with fixed
		/// SPECIAL_OFFER_BIG scaling constants.
		/// </summary>
		public static List<GameProductVo> GetActualSpecialOfferBigProducts() {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_OFFER_SPECIAL_BIG);

			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			if (gameListWithoutSale.Count <= 0){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:Offer musi byt zadefinovany aspon 1 aby to spravne fungoval", true);
				return gameListWithoutSale;
			}
			
			int playerPurchaseTier = UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
			// Truncating cast as in the special-offer case; the lowest product tier at or above
			// this value wins, or the top tier if none reaches it.
			playerPurchaseTier = (int) (playerPurchaseTier * AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_SPECIAL_OFFER_BIG + AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_SPECIAL_OFFER_BIG); 
			
			int indexOnTheeStep = gameListWithoutSale.Count -1 ; //by default posledny 
			for (int i = gameListWithoutSale.Count - 1; i >= 0; i--) {
				if (gameListWithoutSale[i].PurchaseTier >= playerPurchaseTier) {
					indexOnTheeStep = i;
				}
			}


			gameListWithoutSale = gameListWithoutSale.GetRange(indexOnTheeStep, 1);


			return gameListWithoutSale;
		}

		/// <summary>
		/// Same single-product selection with the DEAL_OF_FUN scaling constants.
		/// </summary>
		public static List<GameProductVo> GetActualDealOfFunProducts() {
			List<GameProductVo> gameListWithoutSale = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_OFFER_DEAL_OF_FUN);

			gameListWithoutSale.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			if (gameListWithoutSale.Count <= 0){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:Offer musi byt zadefinovany aspon 1 aby to spravne fungoval", true);
				return gameListWithoutSale;
			}
			
			
			int playerPurchaseTier = UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
			playerPurchaseTier = (int) (playerPurchaseTier * AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_DEAL_OF_FUN + AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_DEAL_OF_FUN);
			
			int indexOnTheeStep = gameListWithoutSale.Count -1 ; //by default posledny 
			for (int i = gameListWithoutSale.Count - 1; i >= 0; i--) {
				if (gameListWithoutSale[i].PurchaseTier >= playerPurchaseTier) {
					indexOnTheeStep = i;
				}
			}
			gameListWithoutSale = gameListWithoutSale.GetRange(indexOnTheeStep, 1);

			return gameListWithoutSale;
		}

		/// <summary>
		/// Picks the best-deal product by comparing the player's highest recorded best-deal credit
		/// value against level-scaled ranges from the best-deal definitions. The result is an empty
		/// list when no range matches.
		/// </summary>
		public static List<GameProductVo> GetActualOfferBestDealProducts() {
			List<GameProductVo> gameListWithoutSale = new List<GameProductVo>();
			
			long playerConsumedCredits = UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved;
			// Base value for the player's current level from the best-deal credit limit intervals;
			// each definition scales it into its own range.
			long levelIntervalValue = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.GeBestDealCreditsLimitIntervals(false));
			List<BestDealDefinition> bestDealDefinitions = AllDefinitions.InAppPurchases.GetBestDealDefinitions();

			string gameProductSelectedId = null;
			foreach (BestDealDefinition bestDealDefinition in bestDealDefinitions) {
				// Both bounds are truncated to long and the range is inclusive at both ends. With
				// an interval value of 1000, min 0.5 and max 1.5, credits from 500 to 1500 match.
				long multiplierMin = (long) (levelIntervalValue * bestDealDefinition.MultiplierMin);
				long multiplierMax = (long) (levelIntervalValue * bestDealDefinition.MultiplierMax);
				if (playerConsumedCredits >= multiplierMin && playerConsumedCredits <= multiplierMax) {
					// There is no break, so when ranges overlap the last matching definition in
					// list order wins.
					gameProductSelectedId = bestDealDefinition.GameProductId;
				}
			}

			// A null id means no definition's range contained the player's credits.
			if (!gameProductSelectedId.IsNullOrDestroyed()) {
				GameProductVo selectedGameProduct = GetGameProductById(gameProductSelectedId);
				
				if (!selectedGameProduct.IsNullOrDestroyed()) {
					gameListWithoutSale.Add(selectedGameProduct);
				}
				else { 
					AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "selectedGameProduct.IsNullOrDestroyed() gameProductSelectedId: " + gameProductSelectedId, true);
				}
				
			}
			
			return gameListWithoutSale;
		}

		/// <summary>
		/// Returns exactly one piggy product when the category is non-empty. The choice is driven
		/// by the scaled player tier but capped at one tier above the highest piggy the player has
		/// already bought.
		/// </summary>
		public static List<GameProductVo> GetActualPiggyProducts() {
			List<GameProductVo> piggyAvailableList = AllDefinitions.InAppPurchases.GetAllGameProducts().FindAll(x => x.CategoryId == ProductCategoryIds.CATEGORY_PIGGY);
			piggyAvailableList.Sort(delegate (GameProductVo x, GameProductVo y) {
				return x.PurchaseTier.CompareTo(y.PurchaseTier);
			});
			
			if (piggyAvailableList.Count <= 0){
				AnalyticsWrapper.TrackException("Profilehelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:Piggy product  ProductCategoryIds.CATEGORY_PIGGY musi byt zadefinovany aspon 1 aby to spravne fungovalo", true);
				return piggyAvailableList;
			}
			
			int playerPurchaseTier = UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
			playerPurchaseTier = (int) (playerPurchaseTier * AllDefinitions.InAppPurchases.PURCHASE_TIER_MULTIPLIER_PIGGY + AllDefinitions.InAppPurchases.PURCHASE_TIER_ADD_PIGGY);
			
			// Starts from the lowest available piggy tier, so a player with no piggy purchases can
			// be offered at most that tier plus one.
			int playerLastTierPiggyPurchaseTier = piggyAvailableList[0].PurchaseTier;
			
			// Scans the whole purchase history for piggy purchases to find the highest piggy tier
			// bought.
			foreach (BoughtGameProductVO boughtGameProduct in UserModel.Instance.UserProfileVo.ProductsOwnedList) {
				if (boughtGameProduct.CategoryId == ProductCategoryIds.CATEGORY_PIGGY) {
					if (boughtGameProduct.PurchaseTier > playerLastTierPiggyPurchaseTier) {
						playerLastTierPiggyPurchaseTier = boughtGameProduct.PurchaseTier;
					}
				}
			}
			
			// Caps the target so piggies are offered one step at a time. With available tiers
			// [1,2,3,4], a bought piggy at tier 2 and a scaled target of 4, the target becomes 3
			// and the tier-3 product is picked.
			playerPurchaseTier = Mathf.Min(playerPurchaseTier, playerLastTierPiggyPurchaseTier + 1);
			
			
			// Same lowest-index-at-or-above-target scan as the offer methods; if the capped target
			// exceeds every tier, the top piggy is used.
			int indexOnTheeStep = piggyAvailableList.Count -1 ; //by default posledny 
			for (int i = piggyAvailableList.Count - 1; i >= 0; i--) {
				if (piggyAvailableList[i].PurchaseTier >= playerPurchaseTier) {
					//piggy je single purchase. ak neni sucasny tier maximum, kupime dalsi
					indexOnTheeStep = i;
				}
			}
			
			piggyAvailableList = piggyAvailableList.GetRange(indexOnTheeStep, 1);


			return piggyAvailableList;
		}
		
		/// <summary>
		/// Looks the product up by id first, so an unknown id throws from GetGameProductById before
		/// any value is computed.
		/// </summary>
		public static long GetCreditsValueByGameProductId(string gameProductId, bool getOnlyBaseIntervalValue = false) {
			return GetCreditsValueByGameProductId(PurchaseHelper.GetGameProductById(gameProductId), getOnlyBaseIntervalValue);
		}
		
		/// <summary>
		/// Computes the credits a product grants for the current player level. Most categories use
		/// level interval value × BaseValue × (1 + PercBonus), best deal and piggy have their own
		/// sources, and unlisted categories give 0. getOnlyBaseIntervalValue drops PercBonus and
		/// the random multipliers.
		/// </summary>
		public static long GetCreditsValueByGameProductId(GameProductVo gameProductVo, bool getOnlyBaseIntervalValue = false) {
			long multipliedValue = 0;
			int playerLevel = ProfileHelper.GetPlayerLevel();

			// A null product yields 0, which lets GetLocalizedPriceStringByGameProcutId build a
			// PriceInfo even when the product is missing.
			if (gameProductVo.IsNullOrDestroyed()) {
				return multipliedValue;
			}
			
			List<LevelProgressIntervalVo> levelProgressIntervalVoList;
			// Chooses which level-progress interval table the category's BaseValue multiplies;
			// several offer categories share the deal-of-fun table.
			switch (gameProductVo.CategoryId) {
				case ProductCategoryIds.CATEGORY_SHOP:
					levelProgressIntervalVoList = AllDefinitions.Economy.GetShopProgressIntervals(false);
					break;
				case ProductCategoryIds.CATEGORY_OFFER_SPECIAL:
				case ProductCategoryIds.CATEGORY_OFFER_DEVIL:
				case ProductCategoryIds.CATEGORY_OFFER_SOCIAL:
				case ProductCategoryIds.CATEGORY_OFFER_ROULETTE:
				case ProductCategoryIds.CATEGORY_OFFER_DEVIL_GOLD:
				case ProductCategoryIds.CATEGORY_OFFER_ANGEL_BOX:
					levelProgressIntervalVoList = AllDefinitions.Economy.GetDealOfFunProgressIntervals(false);
					break;
				case ProductCategoryIds.CATEGORY_OFFER_SPECIAL_BIG:
					levelProgressIntervalVoList = AllDefinitions.Economy.GetDealOfFunProgressIntervals(false);
					break;
				case ProductCategoryIds.CATEGORY_OFFER_3_OPTION:
					levelProgressIntervalVoList = AllDefinitions.Economy.GetOfferProgressIntervals(false);

					
					break;
				case ProductCategoryIds.CATEGORY_OFFER_BALLANCE:
					levelProgressIntervalVoList = AllDefinitions.Economy.GetOfferProgressIntervals(false);
					break;
				case ProductCategoryIds.CATEGORY_OFFER_DEAL_OF_FUN:

					levelProgressIntervalVoList = AllDefinitions.Economy.GetDealOfFunProgressIntervals(false);
					break;
				// Best-deal credits scale the player's highest recorded best-deal credits by
				// PercBonus and skip rounding and getOnlyBaseIntervalValue entirely.
				case ProductCategoryIds.CATEGORY_OFFER_BEST_DEAL:
					
					multipliedValue =  (long) (UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved * gameProductVo.PercBonus);
					return multipliedValue;		
				// Piggy credits are whatever PiggyBankHelper reports as currently in the piggy,
				// not a table value.
				case ProductCategoryIds.CATEGORY_PIGGY: 
					multipliedValue =  PiggyBankHelper.GetCreditsInPiggy(); 
					return multipliedValue;		
				// A null table falls through to the final return, so categories such as respin,
				// building, extra currency or joker friend are worth 0 credits here.
				default:
					levelProgressIntervalVoList = null;
					break;
			} 
			
			if (!levelProgressIntervalVoList.IsNullOrDestroyed()) {
				
				// Base value without PercBonus, angel or devil multipliers. For example an
				// interval value of 20000 and BaseValue 5 gives 100000 before rounding.
				if (getOnlyBaseIntervalValue) {
					multipliedValue = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(playerLevel, levelProgressIntervalVoList) * gameProductVo.BaseValue;

					multipliedValue = (long) MathHelper.RoundToSignificantDigits(multipliedValue, 3);
				} else {
					// Continuing that example with PercBonus 0.2, the value is 20000 × 5 × 1.2 =
					// 120000, truncated to long.
					multipliedValue = (long) (LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(playerLevel, levelProgressIntervalVoList) * gameProductVo.BaseValue * (1 + gameProductVo.PercBonus));
					
					// The angel-box random multiplier is rolled only while the stored value is 0
					// and then reused from GameModel state, so repeated calls show and grant the
					// same amount.
					if (gameProductVo.CategoryId == ProductCategoryIds.CATEGORY_OFFER_ANGEL_BOX) {
						if (GameModel.Instance._GameState.SpecialOfferAngelBoxCurrentRandomBonusMultiplier == 0) {
							GameModel.Instance._GameState.SpecialOfferAngelBoxCurrentRandomBonusMultiplier = UnityEngine.Random.Range(AllDefinitions.AngelSlot.ANGEL_BOX_OFFER_RANDOM_MIN_MULTIPLIER, AllDefinitions.AngelSlot.ANGEL_BOX_OFFER_RANDOM_MAX_MULTIPLIER);
						} 
						multipliedValue = (long) (multipliedValue * GameModel.Instance._GameState.SpecialOfferAngelBoxCurrentRandomBonusMultiplier);
					} 
					// The devil offer applies a fixed default multiplier and a random one picked
					// through Randomizer.RandomWithProbability, stored on first use with 0 as the
					// not-yet-rolled marker.
					if (gameProductVo.CategoryId == ProductCategoryIds.CATEGORY_OFFER_DEVIL) { 
						if (GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier == 0) {
							GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier = Randomizer.RandomWithProbability(AllDefinitions.DevilSlot.DEVIL_OFFER_RANDOM_MULTIPLIER).Value;
						}
						multipliedValue = (long) (multipliedValue * AllDefinitions.DevilSlot.DEVIL_OFFER_DEFAULT_MULTIPLIER *  GameModel.Instance._GameState.SpecialOfferDevilCurrentRandomBonusMultiplier);
					}
					
					// Rounded through MathHelper.RoundToSignificantDigits with 3 digits after
					// every multiplier has been applied, then truncated back to long.
					multipliedValue = (long) MathHelper.RoundToSignificantDigits(multipliedValue, 3);
				}
			}
			return multipliedValue;
		}
		
		public static PriceInfo GetLocalizedPriceStringByGameProcutId(string gameProductId) {
			return GetLocalizedPriceStringByGameProcutId(GetGameProductById(gameProductId));
		}
		/// <summary>
		/// Builds the display price, sale price and credit value for a product. A null product is
		/// logged and yields empty price strings with 0 credits.
		/// </summary>
		public static PriceInfo GetLocalizedPriceStringByGameProcutId(GameProductVo gameProductVo) {
			string priceString = string.Empty;
			string priceSaleString = string.Empty;

			// SaleProductId goes through the same lookup, so an empty sale id yields an empty sale
			// string.
			if (gameProductVo.IsNullOrDestroyed() == false) {
				priceString = PurchaseHelper.GetLocalizedPriceString(gameProductVo.PurchaseProductId);
				priceSaleString = PurchaseHelper.GetLocalizedPriceString(gameProductVo.SaleProductId);
			} else {
				AnalyticsWrapper.TrackException("ProfileHelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: " + gameProductVo + " - gameProduct je null ", true);
			}

			// Credit value comes from the full computation, including PercBonus and any angel or
			// devil multiplier.
			return new PriceInfo(priceString, priceSaleString, PurchaseHelper.GetCreditsValueByGameProductId(gameProductVo));
		}

		/// <summary>
		/// Returns the store's localized price when a store product is loaded on a device. In the
		/// editor, or without store data, it returns "$" plus BasePriceDynamic formatted with
		/// invariant culture. An empty id returns an empty string without any lookup.
		/// </summary>
		static string GetLocalizedPriceString(string purchaseProductId) {

			string priceString = string.Empty;
			if (purchaseProductId.Equals(string.Empty)) {
				return priceString;
			}

			PurchaseProductVo purchaseProduct = PurchaseScript.Instance.ProductFactory.GetPurchaseProductById(purchaseProductId);

			if (purchaseProduct != null) {
				// Application.isEditor forces the fallback in the editor even when store metadata
				// exists.
				if (purchaseProduct.StoreProduct != null && Application.isEditor == false) {
					priceString = purchaseProduct.StoreProduct.metadata.localizedPriceString;
				} else {
					// The "F" format with invariant culture uses two decimals and a dot, so 4.99
					// becomes "$4.99" whatever the device locale.
					priceString = "$" + purchaseProduct.BasePriceDynamic.ToString("F", CultureInfo.InvariantCulture);
				}
			} else {
				AnalyticsWrapper.TrackException("ProfileHelper/" + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error: " + purchaseProductId + " - purchaseProduct je null ", true);
			}

			return priceString;
		}

		/// <summary>
		/// Returns 0 when the purchase product is missing; an unknown game product id throws from
		/// GetGameProductById.
		/// </summary>
		public static double GetBasePriceDynamicByGameProductId(string gameProductId) {
			GameProductVo gameProduct = PurchaseHelper.GetGameProductById(gameProductId);
			double basePriceDynamic = 0;

			if (gameProduct.IsNullOrDestroyed() == false) {
				PurchaseProductVo purchaseProduct = PurchaseScript.Instance.ProductFactory.GetPurchaseProductById(gameProduct.PurchaseProductId);
				if (purchaseProduct.IsNullOrDestroyed() == false) {
					basePriceDynamic = purchaseProduct.BasePriceDynamic;
				}
			}
				
			return basePriceDynamic;
		}

		/// <summary>
		/// Value type carrying the strings a price label needs plus the raw credit amount.
		/// </summary>
		public struct PriceInfo {
			public string Price;
			public string PriceSale;
			public string CoinsValueString;
			public long CoinsValue;

			public PriceInfo(string price, string priceSale, long coinsValue) {
				this.Price = price;
				this.PriceSale = priceSale;
				this.CoinsValue = coinsValue;
				// CoinsValueString is formatted once here, so assigning CoinsValue later does not
				// update it.
				this.CoinsValueString = StringHelper.FormatCurrency(coinsValue);
			}
		}

		/// <summary>
		/// Only notifies the callback with success false; the profile is not changed.
		/// </summary>
		public static void ProcessFailedPurchase(GameProductVo gameProduct, Action<string, bool> callback = null, object customData = null) {
			if (callback != null) {
				callback(gameProduct.GameProductId, false);
			}
		}
		/// <summary>
		/// Handles a completed purchase: grants credits or extra currency by category and records a
		/// BoughtGameProductVO. It then resets the post-purchase counters, saves, tracks the
		/// payment, updates the purchase tier and finally notifies the callback and
		/// SIGNAL_PURCHASE_SUCCESS.
		/// </summary>
		public static void ProcessValidPurchase(GameProductVo gameProduct, Action<string, bool> callback = null, string purchaseToken = "") {

			// Snapshot taken before any currency is added, so analytics receives the balance as it
			// was before this purchase.
			long softCurrencyBeforePurchase 	= ProfileHelper.GetSoftCurrency();
			long extraCurrency1Purchased 		= 0L;
			long creditPurchased 				= GetCreditsValueByGameProductId(gameProduct);

		
			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_SHOP) {
				creditPurchased = GetCreditsValueByGameProductId(gameProduct);
			} 
			
			// Deal-of-fun, respin, extra-currency and building purchases grant no soft credits
			// through this path; their credit value is zeroed so no popup is shown and 0 is
			// recorded.
			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_OFFER_DEAL_OF_FUN) {
				creditPurchased = 0;		
			} 
			
			if ( gameProduct.CategoryId == ProductCategoryIds.CATEGORY_RESPIN) {
				creditPurchased  = 0;
			} 

			
			// The piggy amount is handed to BreakPiggy instead of the credit popup below, yet
			// stays in creditPurchased, so it is still recorded and passed to BrainScript.
			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_PIGGY) {
				
				PiggyBankHelper.BreakPiggy(creditPurchased);
			} 
			
			// The extra-currency amount comes from a level-based table; the popup is requested
			// before the currency is added to id 1.
			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_OFFER_EXTRA_CURRENCY) {
				creditPurchased = 0;
				extraCurrency1Purchased = IntervalHelper.GetBaseValue<int>(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.EXTRA_CURRENCY_OFFER_CURRENCY_BY_LEVEL);
				
				ScreenHolder.Instance.ShowScreen<PurchaseExtraCurrencyRewardPopupView>((popup) => {
					popup.SetParams(extraCurrency1Purchased);
				});
				
				ProfileHelper.AddCurrencyById(1, extraCurrency1Purchased); 
				
			}
			
			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_OFFER_BUILDING) {
				creditPurchased = 0;
			}
			
			// Piggy and angel-box purchases are excluded here, so only the remaining categories
			// with a positive value show the reward popup and add soft currency at this point.
			if (creditPurchased > 0 && gameProduct.CategoryId != ProductCategoryIds.CATEGORY_PIGGY && gameProduct.CategoryId != ProductCategoryIds.CATEGORY_OFFER_ANGEL_BOX) {
				ScreenHolder.Instance.ShowScreen<PurchaseRewardPopupView> ((popup) => {
					popup.SetParams(creditPurchased);
				});

				ProfileHelper.AddSoftCurrency(creditPurchased, "SHOP_CREDITS", false, 0.4f);
			} 
			
			PurchaseProductVo purchaseProductVo = PurchaseScript.Instance.ProductFactory.GetPurchaseProductById(gameProduct.PurchaseProductId);
			
			// Captures the price, tier, time, session and impression counter at purchase time;
			// RefreshPurchaseTier later compares ImpressionBuySomethingNumber against the profile
			// counter.
			BoughtGameProductVO boughtGameProduct = new BoughtGameProductVO(gameProduct.GameProductId, gameProduct.CategoryId, gameProduct.PurchaseProductId, GetBasePriceDynamicByGameProductId(gameProduct.GameProductId), gameProduct.PurchaseTier, TimeManager.Instance.GetCurrentTime(), UserModel.Instance.UserProfileVo.SessionCounter, creditPurchased, extraCurrency1Purchased, UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter);

			UserModel.Instance.UserProfileVo.ProductsOwnedList.Add(boughtGameProduct);
			
			// Both post-purchase counters are reset to their configured starting values on every
			// successful purchase.
			UserModel.Instance.UserProfileVo.ImpressionsToDecreasePurchaseTier = AllDefinitions.InAppPurchases.IMPRESSSIONS_PURCHASE_TIER_DECREASE;

			UserModel.Instance.UserProfileVo.SpinsAfterPurchaseCounter = AllDefinitions.PlayerRideOld.LOOSE_BRAIN_OFF_SPINS_AFTER_PURCHASE;
			
			// Saves before analytics and the tier refresh, so the grant and purchase record
			// persist even if a later step throws.
			UserModel.Instance.UserProfileVo.Save();
		
			AnalyticsWrapper.TrackRealPayment("GooglePlay", purchaseToken, gameProduct.PurchaseProductId, gameProduct.GameProductId, purchaseProductVo.StoreProduct.metadata.isoCurrencyCode, (double) purchaseProductVo.StoreProduct.metadata.localizedPrice, boughtGameProduct.BasePrice, softCurrencyBeforePurchase);

			
			// Piggy credits count here because creditPurchased was not zeroed for piggy.
			if (creditPurchased != 0) {
				BrainScript.Instance.TrackRealPaymentAddCredit(creditPurchased);
			}
			
			BannerControler.Instance.Refresh();
			// Must run after the purchase record is added, because the tier increase counts recent
			// entries in ProductsOwnedList, including this one.
			RefreshPurchaseTier(gameProduct);
			if (callback != null) {
				callback (gameProduct.GameProductId, true);
			}
			
			SIGNAL_PURCHASE_SUCCESS.Dispatch();

		}

		/// <summary>
		/// Moves PlayerPurchaseTier after a purchase. Buying above the current tier raises it to
		/// that tier; buying below lowers it, but not below a percentage of the old tier. Enough
		/// recent purchases at or below the old tier raise it by one. Respin purchases leave the
		/// tier untouched.
		/// </summary>
		private static void RefreshPurchaseTier(GameProductVo gameProduct) {

			if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_RESPIN) { //respin je zjavne special definovany, ked sa skupina definuje ako podmienka, najlepsie ho explicitne odobrat 
				return;
			}
			
			int playerPurchase = UserModel.Instance.UserProfileVo.PlayerPurchaseTier;
			// playerPurchase holds the tier before this purchase and is used for every comparison
			// below, even after the profile value changes.
			if (gameProduct.PurchaseTier > playerPurchase) {
				UserModel.Instance.UserProfileVo.PlayerPurchaseTier = gameProduct.PurchaseTier; //! rata sa z toho ze postupne kupuje od poslednej purchese
			}
			else if (gameProduct.PurchaseTier < playerPurchase) { //mysle sa to tak napriklad, player kupil reklamu 100tis

				// Piggy and best-deal purchases below the current tier return before the
				// recent-purchase check, so they neither lower the tier nor count toward an
				// increase through this branch.
				if (gameProduct.CategoryId == ProductCategoryIds.CATEGORY_PIGGY || gameProduct.CategoryId == ProductCategoryIds.CATEGORY_OFFER_BEST_DEAL) { //pri tomto nedavame znizeny purchaseTier , chceme ho zvysiva
					return;
				} 

				// Floor for lowering. With a tier of 10 and DECREASE_PERCENT_MAX 0.7 the floor is
				// 7, so buying tier 5 sets 7 and buying tier 8 sets 8.
				int minPurchaseTier = Mathf.RoundToInt(playerPurchase * AllDefinitions.InAppPurchases.PURCHASE_TIER_DECREASE_PERCENT_MAX);
				if (gameProduct.PurchaseTier > minPurchaseTier) { //v pripade ze moja aktualnia prchase je viac na dne ako je dole (kupil som myslim ten arkadovy respin), tak mu dam zlavu a zobrazim mu nejaku buduciu purchase offer
					UserModel.Instance.UserProfileVo.PlayerPurchaseTier = gameProduct.PurchaseTier; 
				} 
				else {
					UserModel.Instance.UserProfileVo.PlayerPurchaseTier = minPurchaseTier; 
				}
			}
			else if (gameProduct.PurchaseTier == playerPurchase) { //vsetci nesu uz su rovanjo 
				UserModel.Instance.UserProfileVo.PlayerPurchaseTier = gameProduct.PurchaseTier; 
			}
		
			
				
			// True for lower and equal purchases, false when the tier was raised, so an increase
			// and a step-up never happen from one purchase.
			if (gameProduct.PurchaseTier <= playerPurchase) { //to mna podmienka ma byt implicitna z vyssieho, ak budu vsetnky vacsie, tak tato sa uspesne provede, ak nie skonci to vysie
				
				List<BoughtGameProductVO> boughtProductsCounter = new List<BoughtGameProductVO>();
				for (int i = UserModel.Instance.UserProfileVo.ProductsOwnedList.Count - 1; i >= 0; i--) {
					// Counts owned products whose impression number lies within the window. With a
					// counter of 50 and IMPRESSSIONS_PURCHASE_TIER_INCREASE 10, purchases recorded
					// at 40 or later count.
					if (UserModel.Instance.UserProfileVo.ProductsOwnedList[i].ImpressionBuySomethingNumber >= UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter - AllDefinitions.InAppPurchases.IMPRESSSIONS_PURCHASE_TIER_INCREASE){
						boughtProductsCounter.Add(UserModel.Instance.UserProfileVo.ProductsOwnedList[i]);
					} 
				}
				// When at least TRANSACTIONS_PURCHASE_TIER_INCREASE recent purchases are found,
				// the tier rises by one, possibly right after being lowered in this same call.
				if (boughtProductsCounter.Count >= AllDefinitions.InAppPurchases.TRANSACTIONS_PURCHASE_TIER_INCREASE) {
					UserModel.Instance.UserProfileVo.PlayerPurchaseTier++;
				} 
				
				
			} 
			
			// A second save, separate from the one in ProcessValidPurchase, persists the tier
			// change.
			UserModel.Instance.UserProfileVo.Save();
			
		}
	}
}

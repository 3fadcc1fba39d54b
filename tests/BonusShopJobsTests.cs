using System;
using System.Linq;
using Assets.Main.src.app;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.luckyWheel;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.screens.shop;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.tutorial;
using Assets.Main.src.game.engines.Social;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.screens.specialOffer.popUp;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.External_Assets.Utils.time.timeManager;
using GameHost;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BonusShopJobsTests : IDisposable
	{
		public void Dispose() { EngineLoop.Reset(); }

		static UserProfileVo Profile { get { return UserModel.Instance.UserProfileVo; } }

		/// <summary>A returning player, who collects the welcome bonus that the start shows.</summary>
		internal static void StartPastTheWelcomeBonus(Action<UserProfileVo> firstSession = null)
		{
			GameBoot.StartReturningPlayer(firstSession);
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WelcomeBonusPopupView>(), 3f));
			GameBoot.Click("_Collect");
		}

		[Fact]
		public void JackpotSlotOpensThroughEntryPopupAtChosenBetWhileJackpotsGrow()
		{
			GameBoot.StartToMainMenu();
			// The jackpot slot's lobby tile opens the entry popup.
			var tile = GameBoot.Tiles().Single(t => t._SlotId == SlotsFactory.SlotDefSizzlingJackpot);
			EngineLoop.RunInput(() => tile._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<EnterToJackpotPopupView>(), 2f));

			var major = JackpotManazer.Instance.GetJackpotVO(JackpotManazer.JACKPOT_MAJOR);
			double before = major.CurrentJackpot;
			Assert.InRange(before, 72, 82);
			Program.Wait(10f);
			// Major grows (146 - 72) / 2160 per second of play.
			Assert.InRange(major.CurrentJackpot - before, 9 * 74.0 / 2160, 11 * 74.0 / 2160);
			var popup = ScreenHolder.Instance.GetScreenById<EnterToJackpotPopupView>().Screen as EnterToJackpotPopupView;
			long maxBet = AllDefinitions.Economy.GetBetsConfigList(SlotsFactory.SlotDefSizzlingJackpot)[0].MaxBet;
			// The counter shows the jackpot at the button's bet, trailing by its one-second count-up.
			double shown = JackpotManazer.Instance.GetJackpot(JackpotManazer.JACKPOT_MAJOR, SlotsFactory.SlotDefSizzlingJackpot, maxBet);
			Assert.InRange(popup.JackpotMajor._JackPotText._currentNumber, shown * 0.999, shown);

			GameBoot.Click("PlayMajorButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
			Assert.False(GameBoot.IsShown<EnterToJackpotPopupView>());
			Assert.Same(SlotsFactory.GetDefinition(SlotsFactory.SlotDefSizzlingJackpot), LevelScreenView.Instance._CurrentSlotsDefinition);
			Assert.Equal(maxBet, GameModel.Instance._GameState.CurrentSelectedBet);
		}

		[Fact]
		public void JackpotPastItsEndValueStartsAgainAndUnlistedBetsTakeTheTopMultiplier()
		{
			GameBoot.StartToMainMenu();
			var minor = JackpotManazer.Instance.GetJackpotVO(JackpotManazer.JACKPOT_MINOR);
			minor.CurrentJackpot = minor.EndJackpot - 0.01;
			Program.Wait(2f);
			Assert.InRange(minor.CurrentJackpot, 72, 82 + 0.2);
			Assert.InRange(minor.EndJackpot, 100, 146);
			// Listed: 10000 x3, 100000 x2, 1000000 x1.1; any other bet takes the largest bet's multiplier.
			Assert.Equal(2, JackpotManazer.Instance.GetMultiplier(JackpotManazer.JACKPOT_MINOR, SlotsFactory.SlotDefSizzlingJackpot, 100000));
			Assert.Equal(1.1, JackpotManazer.Instance.GetMultiplier(JackpotManazer.JACKPOT_MINOR, SlotsFactory.SlotDefSizzlingJackpot, 5000));
			Assert.Equal(1, JackpotManazer.Instance.GetMultiplier(JackpotManazer.JACKPOT_MINOR, SlotsFactory.SlotDefSizzling, 5000));
		}

		/// <summary>The hourly wheel button sits on the city screen; its button is pressed as the tutorial presses it.</summary>
		static LuckyWheelButtonScript OpenCityWheelButton()
		{
			ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
			Program.Wait(1f);
			Assert.NotNull(LuckyWheelButtonScript.Instance);
			return LuckyWheelButtonScript.Instance;
		}

		[Fact]
		public void HourlyWheelPaysTheTableRowItStopsOnAndRestartsItsTimer()
		{
			GameBoot.StartToMainMenu();
			OpenCityWheelButton();
			Assert.True(LuckyWheelButtonScript.IsReady());
			long credits = ProfileHelper.GetSoftCurrency();
			int scheduled = UTNotifications.Manager.Instance.Scheduled.Count;

			// While the wheel is ready, the paid re-spin lies in its hidden container.
			Assert.StartsWith("no active button", Program.Run("click RespinButton"));
			GameBoot.Click("SpinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LuckyWheelPopUpView>(), 2f));
			Assert.False(LuckyWheelButtonScript.IsReady());
			// The first reminder comes when the bonus is ready again, then one per gap of the list.
			Assert.Equal(scheduled + 11, UTNotifications.Manager.Instance.Scheduled.Count);
			Program.Wait(2.5f);
			GameBoot.Click("SpinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WheelWinPopUpView>(), 15f));
			// The first spin of a new player is fixed to id 1, the largest prize.
			long prize = ProfileHelper.GetIncomeCreditsLuckyWheelById(1);
			Assert.True(prize > 0);
			Assert.Equal(1, Profile.SpinCollected);

			GameBoot.Click("_Collect");
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + prize, 5f));
			Assert.False(GameBoot.IsShown<LuckyWheelPopUpView>());
			Assert.False(GameBoot.IsShown<WheelWinPopUpView>());
		}

		[Fact]
		public void PaidRespinSpinsOnlyAfterTheStoreApprovesThePurchase()
		{
			StartPastTheWelcomeBonus();
			var wheelButton = OpenCityWheelButton();
			// After the hourly spin the wheel waits for its timer and the button offers a paid respin.
			Assert.Equal(LuckyWheelButtonScript.STATE_RESPIN, wheelButton.GetState());
			long credits = ProfileHelper.GetSoftCurrency();

			GameBoot.Click("RespinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LuckyWheelPopUpView>(), 2f));
			Program.Wait(2.5f);
			GameBoot.Click("SpinButton");
			Program.Wait(10f);
			// The store declines by default: no spin, no prize, no bought product.
			Assert.False(GameBoot.IsShown<WheelWinPopUpView>());
			Assert.Equal(0, Profile.SpinCollected);
			Assert.Empty(Profile.ProductsOwnedList);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("SpinButton");
				Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WheelWinPopUpView>(), 15f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Assert.Equal("LUCKY_WHEEL_RESPIN_1", Profile.ProductsOwnedList.Single().GameProductId);
			Assert.True(TimeManager.Instance.IsRunning(LuckyWheelButtonScript.DEAL_OF_FUN_TIMER_ID));
			long prize = ProfileHelper.GetIncomeCreditsLuckyWheelById(1);
			GameBoot.Click("_Collect");
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + prize, 5f));
			Assert.False(GameBoot.IsShown<LuckyWheelPopUpView>());
		}

		[Fact]
		public void DailyShopBonusPaysOnceAndRestartsItsTimer()
		{
			GameBoot.StartToMainMenu();
			GameBoot.Click("BuyCreditsButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<ShopPopupView>(), 2f));
			Assert.True(DailyShopBonusScript.IsReady());
			long credits = ProfileHelper.GetSoftCurrency();
			long bonus = ProfileHelper.GetIncomecDailyBonussBasic();

			GameBoot.Click("CollectButton");
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + bonus, 5f));
			Assert.Equal(1, Profile.ShopBonusCollected);
			Assert.False(DailyShopBonusScript.IsReady());
			Assert.StartsWith("no active button", Program.Run("click CollectButton"));
			Assert.StartsWith("no active button", Program.Run("click CollectGiftButton"));
			Assert.InRange(DailyShopBonusScript.GetTimerFloat(), AllDefinitions.Economy.GetShopDailyBonusSeconds() - 10, AllDefinitions.Economy.GetShopDailyBonusSeconds());
		}

		[Fact]
		public void ShopSellsTheChosenCoinPackOnlyWhenTheStoreApproves()
		{
			GameBoot.StartToMainMenu();
			GameBoot.Click("BuyCreditsButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<ShopPopupView>(), 2f));
			var shop = ShopPopupView.Instance;
			long credits = ProfileHelper.GetSoftCurrency();
			GameBoot.Click("CurrencyPack2ShopItem/Button");
			string product = shop.CurrencyPack2ShopItem.GameProductId;
			Assert.Equal(PurchaseHelper.GetActualShopProductList()[1].GameProductId, product);

			GameBoot.Click("BuyButton");
			Program.Wait(1f);
			Assert.Equal(credits, ProfileHelper.GetSoftCurrency());
			Assert.Empty(Profile.ProductsOwnedList);
			Assert.True(shop.RemoveAdsInfo.activeSelf);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("BuyButton");
				Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PurchaseRewardPopupView>(), 2f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Assert.Equal(credits + PurchaseHelper.GetCreditsValueByGameProductId(product), ProfileHelper.GetSoftCurrency());
			Assert.Equal(product, Profile.ProductsOwnedList.Single().GameProductId);
			// A payer sees no ads, so the shop drops its remove-ads note.
			Assert.False(shop.RemoveAdsInfo.activeSelf);
			// The claim button waits for the reward's count-up.
			Assert.True(GameBoot.RunUntil(() => Program.FindActive("ClaimButton").GetComponent<UnityEngine.UI.Button>().interactable, 4f));
			GameBoot.Click("ClaimButton");
			Program.Wait(1f);
			Assert.False(GameBoot.IsShown<PurchaseRewardPopupView>());
			Assert.False(GameBoot.IsShown<ShopPopupView>());
		}

		[Fact]
		public void ClosingTheShopShowsOneTimedOfferAndItsGroupCooldownHoldsTheOthers()
		{
			StartPastTheWelcomeBonus();
			var offers = new[] { SpecialOfferManager.DEAL_OF_FUN, SpecialOfferManager.SPECIAL_OFFER_BIG, SpecialOfferManager.SPECIAL_OFFER };

			GameBoot.Click("BuyCreditsButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<ShopPopupView>(), 2f));
			// With this seed the deal of fun, the first offer tried, passes its one-in-three roll.
			UnityEngine.Random.InitState(4);
			GameBoot.Click("CloseButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<DealOfFunPopUpView>(), 2f));
			Assert.Equal(SpecialOfferManager.DEAL_OF_FUN, SpecialOfferManager.Instance.m_lastTimeOfferCreated);
			Assert.InRange(SpecialOfferManager.Instance.GetTimeLeftTimeOfferFloat(SpecialOfferManager.DEAL_OF_FUN), 1790, 1800);
			Assert.Equal(1, Profile.SpecialOffers.Single(o => o._SpecialOfferId == SpecialOfferManager.DEAL_OF_FUN)._Impresions);
			// The offers share one time group: while the shown one's cool-down runs no other one is made.
			Assert.All(offers.Skip(1), o => Assert.False(SpecialOfferManager.Instance.CanCreate(o)));

			// The offer is a paid wheel: the store's approval spins it, and the prize is the table row it stops on.
			long credits = ProfileHelper.GetSoftCurrency();
			Program.Wait(2f);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("SpinButton");
				Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WheelWinPopUpView>(), 15f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Assert.Equal(PurchaseHelper.GetActualDealOfFunProducts()[0].GameProductId, Profile.ProductsOwnedList.Single().GameProductId);
			GameBoot.Click("_Collect");
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + ProfileHelper.GetIncomeCreditsDealOfFunById(1), 5f));
			Assert.False(GameBoot.IsShown<DealOfFunPopUpView>());
		}

		[Fact]
		public void BoughtSpecialOfferPaysItsCoinsAndEndsItsTimer()
		{
			// From level 16 on no welcome bonus comes first, so the start offers the timed special offer.
			GameBoot.StartReturningPlayer(profile => profile.PlayerLevel = 20);
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SpecialOfferView>(), 3f));
			Assert.True(SpecialOfferManager.Instance.IsRunning(SpecialOfferManager.SPECIAL_OFFER));
			string product = PurchaseHelper.GetActualSpecialOfferProducts("CATEGORY_OFFER_SPECIAL")[0].GameProductId;
			long credits = ProfileHelper.GetSoftCurrency();
			Program.Wait(1f);

			GameBoot.Click("BuyButton");
			Program.Wait(1f);
			Assert.True(GameBoot.IsShown<SpecialOfferView>());
			Assert.True(SpecialOfferManager.Instance.IsRunning(SpecialOfferManager.SPECIAL_OFFER));
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("BuyButton");
				Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PurchaseRewardPopupView>(), 2f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Assert.Equal(credits + PurchaseHelper.GetCreditsValueByGameProductId(product), ProfileHelper.GetSoftCurrency());
			Assert.Equal(product, Profile.ProductsOwnedList.Single().GameProductId);
			// A bought timed offer does not come back.
			Assert.False(SpecialOfferManager.Instance.IsRunning(SpecialOfferManager.SPECIAL_OFFER));
		}

		[Fact]
		public void RouletteOfferAtTheTopTierChargesAndRecordsTheProductItShows()
		{
			// A player who bought at tier 200 runs out of credits at the roulette table, which offers its deal at that tier.
			StartPastTheWelcomeBonus(profile => { profile.PlayerPurchaseTier = 200; profile.ShopBonusCollected = 1; });
			EngineLoop.RunInput(() => GameBoot.Tiles().First(t => t._SlotId == "SlotRoulette")._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>() && RouletteEngine.Roulette != null, 5f), Program.Screen());
			Program.Wait(2f);
			GameBoot.Click(RouletteEngine.Roulette.betOperations.betPlaces.First(p => p.connections.SequenceEqual(new[] { 5 })).name);
			ProfileHelper.SetSoftCurrency(0);
			GameBoot.Click("spinButtonSaveMouseDown");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SpecialOfferRouletteView>(), 3f), Program.Screen());
			var shown = PurchaseHelper.GetActualSpecialOfferProducts("CATEGORY_OFFER_ROULETTE")[0];
			Program.Wait(1f);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("BuyButton");
				Assert.True(GameBoot.RunUntil(() => Profile.ProductsOwnedList.Count > 0, 2f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			var bought = Profile.ProductsOwnedList.Single();
			Assert.Equal(("special_offer10", 200), (shown.PurchaseProductId, shown.PurchaseTier));
			Assert.Equal((shown.PurchaseProductId, shown.PurchaseTier), (bought.PurchaseProductId, bought.PurchaseTier));
		}

		[Fact]
		public void WelcomeBonusIsPaidAndCountedAsFreeCreditWhenCollected()
		{
			// A returning player whose hourly wheel is not ready gets the welcome bonus at the start.
			GameBoot.StartReturningPlayer();
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WelcomeBonusPopupView>(), 3f));
			long credits = ProfileHelper.GetSoftCurrency();
			long free = Profile.PlayerRideVO.CreditFree;
			GameBoot.Click("_Collect");
			Program.Wait(0.5f);
			Assert.False(GameBoot.IsShown<WelcomeBonusPopupView>());
			Assert.Equal(1, Profile.WelcomeBonusCollected);
			Assert.Equal(free + AllDefinitions.Onboarding.WELCOME_BONUS, Profile.PlayerRideVO.CreditFree);
			Assert.Equal(credits + AllDefinitions.Onboarding.WELCOME_BONUS, ProfileHelper.GetSoftCurrency());
		}

		[Fact]
		public void ARequiredUpdateIsOfferedOnANewSessionAndTheUpdateRewardPays()
		{
			// Remote config asks for a newer version and pays 3 hours of income for an update; this player came to this version by one.
			var config = ServerConfingVO.GetDefaultConfig();
			config.UpdateRequiredVersion = SettingsConstats.APP_VERSION + 1;
			config.UpdateUrlPicture = "";
			config.UpdateReward = 3;
			GameBoot.StartReturningPlayer(profile =>
			{
				profile.PlayerLevel = 20;
				profile.UpdateCanBeRewardedVersion = SettingsConstats.APP_VERSION;
				StandInJobsTests.RemoteConfig(config);
			});
			// The next session starts with the update's reward; a later one offers the next update before any offer.
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpdateRewardScreenView>(), 3f), Program.Screen());
			long credits = ProfileHelper.GetSoftCurrency();
			Program.Wait(3f);
			GameBoot.Click("ClaimButton");
			Assert.Equal(credits + 3 * ProfileHelper.GetIncomecHourlyCreditsBasic(), ProfileHelper.GetSoftCurrency());
			GameActionListenerManager.Instance.ActionStartApplicationVirtual();
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpdateVersionPopupView>(), 3f), Program.Screen());
			Program.Wait(1f);
			GameBoot.Click("UpdateButton");
			Program.Wait(0.5f);
			Assert.False(GameBoot.IsShown<UpdateVersionPopupView>());
			// The reward waits for a start of that version.
			Assert.Equal(SettingsConstats.APP_VERSION + 1, Profile.UpdateCanBeRewardedVersion);
			Assert.False(Assets.Main.src.app.checkUpdate.UpdateMediator.Instance.TryToShowRewardFromUpdate());
		}
		[Fact]
		public void PiggyFillsFromSpinsUpToItsCapAndBreaksOnlyWhenBought()
		{
			GameBoot.StartToMainMenu();
			long floor = PiggyBankHelper.GetCreditsInPiggy();
			var piggy = PiggyBankHelper.GetCurrentPiggyDefinition();
			long cap = floor / piggy.StartCredits * piggy.CapCredits;
			// Every spin debits its bet as a SLOT_SPIN change, and a share of it goes into the piggy.
			ProfileHelper.AddSoftCurrency(-1000, CurrencyDispatcher.SLOT_SPIN);
			Assert.InRange(Profile.CreditsInPiggyBank - floor, (long)(1000 * piggy.StartPercent) - 1, (long)(1000 * piggy.StartPercent));
			for (int spins = 0; spins < 10000 && !PiggyBankHelper.IsPiggyBankFull(); spins++)
				ProfileHelper.AddSoftCurrency(-1000, CurrencyDispatcher.SLOT_SPIN);
			Assert.Equal(cap, Profile.CreditsInPiggyBank);
			ProfileHelper.AddSoftCurrency(-1000, CurrencyDispatcher.SLOT_SPIN);
			Assert.Equal(cap, Profile.CreditsInPiggyBank);
			long credits = ProfileHelper.GetSoftCurrency();

			GameBoot.Click("PigyButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PigyFullPopupView>(), 2f));
			Program.Wait(1f);
			GameBoot.Click("BuyButton");
			Program.Wait(1f);
			Assert.Equal(cap, Profile.CreditsInPiggyBank);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("BuyButton");
				Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PigyCrashView>(), 2f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Assert.Equal(credits + cap, ProfileHelper.GetSoftCurrency());
			Assert.Equal("PIGGY_BANK_BREAK1", Profile.ProductsOwnedList.Single().GameProductId);
			// The broken piggy starts again from its floor.
			Assert.Equal(floor, PiggyBankHelper.GetCreditsInPiggy());
		}

		[Fact]
		public void BoughtJokerFriendReadiesTheWheelShortensItsTimerAndAddsABonusAfterTheSpin()
		{
			StartPastTheWelcomeBonus();
			OpenCityWheelButton();
			Assert.False(LuckyWheelButtonScript.IsReady());
			var joker = AllDefinitions.InAppPurchases.GetJokerFriendDefinition();

			// Entering the city offers it.
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SpecialOfferJokerFriendView>(), 2f));
			Assert.Equal("<size=90>x</size>1.2", ((SpecialOfferJokerFriendView)ScreenHolder.Instance.GetScreenById<SpecialOfferJokerFriendView>().Screen)._MultiplierInfoText.text);
			Program.Wait(1f);
			try
			{
				UnityEngine.Purchasing.StandInStore.ApprovePurchases = true;
				GameBoot.Click("BuyButton");
				Assert.True(GameBoot.RunUntil(() => JokerFriendScript.IsJokerFriendActiveZone(), 2f));
			}
			finally { UnityEngine.Purchasing.StandInStore.ApprovePurchases = false; }
			Program.Wait(0.5f);
			Assert.False(GameBoot.IsShown<SpecialOfferJokerFriendView>());
			Assert.InRange(TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(JokerFriendScript.JOKER_FRIED_ACTIVE_TIME_ID), joker._ActiveTime - 10, joker._ActiveTime);
			Assert.True(JokerFriendScript.Instance.ActiveContainer.activeSelf);
			Assert.True(LuckyWheelButtonScript.IsReady());

			long credits = ProfileHelper.GetSoftCurrency();
			GameBoot.Click("SpinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LuckyWheelPopUpView>(), 2f));
			Assert.InRange(LuckyWheelButtonScript.GetLuckyTimerFloat(), joker._OverrideTimeForLuckyWheelSeconds - 10, joker._OverrideTimeForLuckyWheelSeconds);
			Program.Wait(2.5f);
			GameBoot.Click("SpinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WheelWinPopUpView>(), 15f));
			GameBoot.Click("_Collect");
			long bonus = (long)(ProfileHelper.GetIncomecHourlyCreditsBasic() * joker._CollectMultiplier);
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + ProfileHelper.GetIncomeCreditsLuckyWheelById(1) + bonus, 8f));
			// The active joker's button tells the same multiplier.
			GameBoot.Click("JokerActiveButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<JokerFriendInfoView>(), 2f));
			Assert.Equal("<size=90>x</size>1.2", ((JokerFriendInfoView)ScreenHolder.Instance.GetScreenById<JokerFriendInfoView>().Screen)._MultiplierInfoText.text);
		}

		[Fact]
		public void EnteringTheCityOffersTheFreeJokerFriendWhileTheServerSwitchIsOn()
		{
			var config = ServerConfingVO.GetDefaultConfig();
			config.JokerFriendFreeActivation = true;
			GameBoot.StartReturningPlayer(profile => StandInJobsTests.RemoteConfig(config));
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WelcomeBonusPopupView>(), 3f));
			GameBoot.Click("_Collect");
			Program.Wait(1f);
			GameBoot.Click("_CityButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<JokerFriendFreeActionView>(), 3f), Program.Screen());
			Program.Wait(1f);
			GameBoot.Click("ActiveButton");
			Assert.True(JokerFriendScript.IsJokerFriendActiveZone());
			Assert.Equal(1, Profile.JokerFriendFreeActivations);
			Assert.True(LuckyWheelButtonScript.IsReady());
		}

		[Fact]
		public void StoreStartsWithEveryConfiguredProductAndTakesItsPrices()
		{
			// The store's console sets the price of the third coin pack (by its Google Play id); the other products have none.
			var dir = GameBoot.NewDataDir();
			System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "store_prices.json"), "{\"shop_item_3\": {\"price\": 1.99, \"currency\": \"EUR\"}}");
			GameBoot.StartToMainMenu(dir);
			var products = PurchaseScript.Instance.ProductFactory.ProductList;
			Assert.NotEmpty(products);
			// The store answered with each product, in EUR, so the base prices are the store's own.
			Assert.True(GameBoot.RunUntil(() => products.Any(p => p.StoreProduct != null), 2f));
			Assert.All(products, p => Assert.NotNull(p.StoreProduct));
			Assert.All(products, p => Assert.Equal((double)p.StoreProduct.metadata.localizedPrice, p.BasePriceDynamic));
			GameBoot.Click("BuyCreditsButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<ShopPopupView>(), 2f));
			Assert.Equal("€1.99", ShopPopupView.Instance.CurrencyPack3ShopItem.PriceText.text);
			Assert.Equal("", ShopPopupView.Instance.CurrencyPack4ShopItem.PriceText.text);

			// A product the game does not define fails at once, as its lookup says; restoring is for Apple stores only.
			Assert.Throws<InvalidOperationException>(() => PurchaseScript.Instance.BuyProductById("NO_SUCH_PRODUCT"));
			PurchaseScript.Instance.RestorePurchases();
			Program.Wait(1f);
			Assert.Empty(Profile.ProductsOwnedList);
		}

		/// <summary>Taps the shown tutorial step's open area, as the player's finger does (OnMouseDown, then OnMouseUp).</summary>
		static void TapTutorial(string step)
		{
			Program.Wait(0.1f);
			var view = TutorialController.Instance.GetComponentsInChildren<RectView>(false).Single(v => v.name == step + "(Clone)");
			EngineLoop.SendMouseTap(view._ClickAbleArea);
			Program.Wait(0.1f);
		}

		/// <summary>Leaves the city for the lobby and comes back, as the city's slots button and the lobby's city button do.</summary>
		static void ReenterCity()
		{
			GameBoot.Click("_SlotsButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 3f));
			GameBoot.Click("_CityButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityBuilderScreenView>(), 3f));
		}

		[Fact]
		public void NewPlayerTutorialRunsFromTheLobbyToBuyingTheSheriffByTapsOnItsAreas()
		{
			GameBoot.StartToMainMenu();
			Assert.True(TutorialController.IsRunning);
			Assert.True(GameBoot.RunUntil(() => TutorialController.Instance.GetComponentsInChildren<RectView>(false).Any(), 1f));

			TapTutorial("TutorialSelectGame");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
			Assert.Equal(SlotsFactory.SlotDefRoulette, LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			Assert.True(GameBoot.RunUntil(() => TutorialController.IsRunning, 3f));
			long credits = ProfileHelper.GetSoftCurrency();

			TapTutorial("TutorialFirstSpin");
			Assert.True(Profile.TutorialFirstSpin);
			TapTutorial("TutorialFirstSpinRoulette");
			Assert.False(TutorialController.IsRunning);
			Assert.True(Profile.TutorialFirstSpinRoulette && Profile.TutorialSelectColorRoulette);
			// The tutorial puts a chip on black and spins with a brain that all but always makes it win.
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSlotsStats(SlotsFactory.SlotDefRoulette).Spins == 1, 3f));
			long bet = credits - ProfileHelper.GetSoftCurrency();
			Assert.True(bet > 0);
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + bet, 15f));

			// Back in the lobby the ready wheel leads to the city, where the tutorial spins it.
			GameBoot.Click("BackButton");
			Assert.True(GameBoot.RunUntil(() => TutorialController.IsRunning, 3f));
			TapTutorial("TutorialGoToCity");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityBuilderScreenView>(), 3f));
			TapTutorial("TutorialSpinWheel");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LuckyWheelPopUpView>(), 2f));
			Assert.False(LuckyWheelButtonScript.IsReady());
			Program.Wait(2.5f);
			GameBoot.Click("SpinButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<WheelWinPopUpView>(), 15f));
			GameBoot.Click("_Collect");
			Program.Wait(3f);

			// The destroyed bank is shown, then its infobox, then its repair.
			ReenterCity();
			TapTutorial("TutorialRepairBankScene");
			TapTutorial("TutorialRepairBankInfobox");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpgradeBuildingPopUpView>(), 2f));
			GameBoot.Click("_UpgradeBuilding");
			Assert.True(GameBoot.RunUntil(() => Program.FindActive("ContinueButton") != null, 3f));
			GameBoot.Click("ContinueButton");
			Program.Wait(1f);

			// Once the repaired bank has coins, the tutorial shows it.
			var bank = BuildingFactory.m_IncomeVo.Find(x => x.UniqId == CityHelper.GetFirstUniqId("BuildingBank"));
			TimeManager.Instance.SetExpiredIfRunning(bank.TimerUniqId);
			ReenterCity();
			TapTutorial("TutorialFirstCollectBankScene");
			Assert.True(Profile.TutorialCollectBuildingCoins);

			// The level-up to 16, which unlocks the Sheriff, leads to the shop, where the tutorial buys it and places it.
			ProfileHelper.AddExperience(Enumerable.Range(1, 15).Sum(ProfileHelper.GetExperienceNeedForNextLevel), "test");
			Assert.Equal(16, Profile.PlayerLevel);
			ScreenHolder.Instance.CloseAllPopups();
			ReenterCity();
			TapTutorial("TutorialBuyBuildingButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityShopPopUpView>(), 2f));
			TapTutorial("TutorialBuyBuildingShop");
			TapTutorial("TutorialBuyBuildingAccept");
			Assert.False(TutorialController.IsRunning);
			Assert.Contains(BuildingFactory.GetBuildingVo(), b => b.BuildingDefinitionId == "BuildingSheriff");
		}

		[Fact]
		public void SocialTournamentsStartIdleAndAreKeptWhenTheAppLosesFocus()
		{
			GameBoot.StartToMainMenu();
			var social = SocialManager.Instance();
			Assert.NotNull(social);
			Assert.True(social.IsIdle());
			Assert.NotEmpty(social.GetActiveTournaments());
			Program.Wait(3f);

			EngineLoop.SendApplicationFocus(false);
			Program.Wait(0.1f);
			var saved = Assets.External_Assets.Utils.storage.LocalStorage.Load<System.Collections.Generic.Dictionary<SocialDefinitions.ETournamentType, TournamentData>>("SocialSlotState");
			Assert.NotNull(saved);
			Assert.Contains(social.GetActiveTournaments().First(), saved.Keys);
		}
	}
}

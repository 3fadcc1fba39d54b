/*
 * Drives the started game through its service features and checks what each one visibly shows or
 * stores: ads, analytics, options, log-out, exit, service-key codes, popups, in-game toasts,
 * currency arithmetic, activity stats, pooled coin effects, texture download, the slot simulator
 * and the city export. Most tests boot with GameBoot.StartToMainMenu and then act through named
 * button clicks or dispatched input. Because popups, saves and loads happen over frames, they then
 * advance the engine with GameBoot.RunUntil or GameHost.Program.Wait. The helpers LastAd,
 * ClickThrough, OpenServiceKey and Send read ad state, open popups and submit codes, and
 * LiveOpsJobsTests reuses ClickThrough. xUnit calls Dispose after each test, so EngineLoop.Reset
 * runs between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.pool.gameObject;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ads;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.advertisment;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.coupons;
using Assets.Main.src.app.screens.exitGame;
using Assets.Main.src.app.screens.inGameNotification;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.options;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.Hunters;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The services (ads, analytics, notifications, options, log-out, exit, codes, popups, debug) and other jobs, through the started game.</summary>
	public class ServiceJobsTests : IDisposable
	{
		/// <summary>Each test is a new run of the app: listeners that destroyed objects of an earlier test left on static
		/// signals, and the SDK stand-ins' static listeners and state, are dropped, as a new process would not have them.</summary>
		public void Dispose() { EngineLoop.Reset(); }

		/// <summary>
		/// Reads the private m_AdsPriority field of an ad kind (the interstitial or the rewarded
		/// video) by reflection and returns its LastInfo. The tests read its AdProvider to see
		/// which network served the last ad; it reads "None" when nothing was shown or after a test
		/// resets it.
		/// </summary>
		static LastAdsInfo LastAd(object adKind)
		{
			return GameBoot.Field<AdsPriority>(adKind, "m_AdsPriority").LastInfo;
		}

		/// <summary>
		/// Clicks a button by its object name, then runs frames for up to 3 seconds until the given
		/// popup check holds. If the popup never shows, the assertion message is the host's screen
		/// dump, which lists what was open instead.
		/// </summary>
		internal static void ClickThrough(string button, Func<bool> shown)
		{
			GameBoot.Click(button);
			Assert.True(GameBoot.RunUntil(shown, 3f), GameHost.Program.Screen());
		}

		[Fact]
		public void AdsStartUp_ConfiguresTheNetworksAndPreloadsTheUnits()
		{
			// Capture collects the log lines written while the game boots, so the start-up line of
			// each ad network can be matched.
			string log = GameBoot.Capture(() => GameBoot.StartToMainMenu());

			Assert.Contains("[AdColony] Configure YOUR_ADCOLONY_APP_ID", log);
			Assert.Contains("[AppLovin] InitializeSdk", log);
			Assert.Contains("[GoogleMobileAds] Initialize YOUR_ADMOB_APP_ID", log);
			Assert.Contains("[UnityAds] Initialize YOUR_UNITY_ADS_GAME_ID", log);
			AdsHelper ads = AdsHelper.Instance;
			// RunUntil with a predicate that never holds simply runs the full second of frames;
			// the ad units get that time to load before IsReady is asked. The same idiom is used
			// throughout as a plain timed wait.
			GameBoot.RunUntil(() => false, 1f);
			Assert.True(ads.Interstitial.IsReady());
			Assert.NotNull(ads.Banner);

			// An interstitial that was shown is loaded again by the periodic reload.
			Assert.True(GameBoot.Field<AdsPriority>(ads.Interstitial, "m_AdsPriority").Show());
			// The first Show is served by adcolony. A second later the next Show is served by
			// unity, so the network just used is not picked again that soon. After 16 more seconds
			// of frames it serves again, which shows that the periodic reload has loaded its unit
			// back.
			Assert.Equal("adcolony", LastAd(ads.Interstitial).AdProvider);
			GameBoot.RunUntil(() => false, 1f);
			Assert.True(GameBoot.Field<AdsPriority>(ads.Interstitial, "m_AdsPriority").Show());
			Assert.Equal("unity", LastAd(ads.Interstitial).AdProvider);
			GameBoot.RunUntil(() => false, 16f);
			Assert.True(GameBoot.Field<AdsPriority>(ads.Interstitial, "m_AdsPriority").Show());
			Assert.Equal("adcolony", LastAd(ads.Interstitial).AdProvider);
		}

		[Fact]
		public void Interstitial_ShowsOnTheExitPopupForEntitledPlayersAfterItsCooldown()
		{
			GameBoot.StartToMainMenu();
			// Removes the Randomizer entry under "sanceInTimeId" before any ad checks; the Back
			// test does the same before it expects an interstitial.
			Randomizer.SanceInTimeRemove("sanceInTimeId");
			Interstitial interstitial = AdsHelper.Instance.Interstitial;
			GameBoot.RunUntil(() => false, 1f);
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);

			// A new player (level 1, in the tutorial) gets no interstitial.
			ClickThrough("ExitButton", GameBoot.IsShown<ExitGamePopupView>);
			// With the profile still at level 1 and in its first-spin tutorial, opening the exit
			// popup records no provider.
			Assert.Equal("None", LastAd(interstitial).AdProvider);

			UserProfileVo profile = UserModel.Instance.UserProfileVo;
			// Both changes are needed for the player to be entitled, the level of 30 and
			// TutorialFirstSpin marked done; the next exit popup then records adcolony.
			profile.PlayerLevel = 30;
			profile.TutorialFirstSpin = true;
			// NoButton closes the exit popup, so the next ExitButton click opens it anew and goes
			// through the placement again.
			GameBoot.Click("NoButton");
			ClickThrough("ExitButton", GameBoot.IsShown<ExitGamePopupView>);
			Assert.Equal("adcolony", LastAd(interstitial).AdProvider);

			// The exit placement waits its cool-down before the next ad.
			LastAd(interstitial).AdProvider = "None";
			GameBoot.Click("NoButton");
			ClickThrough("ExitButton", GameBoot.IsShown<ExitGamePopupView>);
			// Right after an ad, the exit placement is inside its cool-down and records nothing.
			Assert.Equal("None", LastAd(interstitial).AdProvider);
			// 41 seconds of frames take the placement past its cool-down. A direct Show at
			// POSITION_EXIT_GAME then records a provider, while the test expects Show itself to
			// return false.
			GameBoot.RunUntil(() => false, 41f);
			Assert.False(interstitial.Show("POSITION_EXIT_GAME"));
			Assert.NotEqual("None", LastAd(interstitial).AdProvider);

			// A player who owns a product never sees one.
			LastAd(interstitial).AdProvider = "None";
			// Any entry in ProductsOwnedList makes the player a payer; the dummy product's values
			// do not matter. The following 41-second wait clears the cool-down, so ownership alone
			// is what keeps AdProvider at "None".
			profile.ProductsOwnedList.Add(new BoughtGameProductVO("p", "p", "p", 0d, 0, DateTime.UtcNow, 1, 0, 0, 0));
			GameBoot.RunUntil(() => false, 41f);
			interstitial.Show("POSITION_EXIT_GAME");
			Assert.Equal("None", LastAd(interstitial).AdProvider);
		}

		[Fact]
		public void RewardedVideo_WatchAdPopupPaysCoinsAfterTheVideo()
		{
			GameBoot.StartToMainMenu();
			// Waits up to a second for the rewarded unit without asserting it; the provider check
			// below fails if the video never played.
			GameBoot.RunUntil(() => AdsHelper.Instance.RewardedVideo.IsReady(), 1f);
			long coins = ProfileHelper.GetSoftCurrency();

			// WatchAdPopupButton opens the reward offer. DoubleButton then plays the rewarded
			// video, and the purchase-reward popup that follows comes with the coins already
			// added.
			ClickThrough("WatchAdPopupButton", GameBoot.IsShown<WatchAdRewardPopup>);
			ClickThrough("DoubleButton", GameBoot.IsShown<PurchaseRewardPopupView>);

			Assert.Equal("adcolony", LastAd(AdsHelper.Instance.RewardedVideo).AdProvider);
			Assert.True(ProfileHelper.GetSoftCurrency() > coins);
		}

		[Fact]
		public void Banner_ShowsAfterItsStartDelayAndHidesForAPayer()
		{
			GameBoot.StartToMainMenu();
			Banner banner = AdsHelper.Instance.Banner;

			// The first seconds after start are banner-free.
			GameBoot.RunUntil(() => false, 15f);
			// For 15 seconds after start the banner may not show and the layout's bottom shift
			// stays 0.
			Assert.False(banner.CanShowBanner());
			Assert.Equal(0f, CanvasScalerCustom.Instance._ShiftYBottom);

			// Within the next 30 seconds the banner appears and the canvas scaler lifts the
			// layout's bottom by the banner's height, reported as 50.
			Assert.True(GameBoot.RunUntil(() => CanvasScalerCustom.Instance._ShiftYBottom > 0, 30f));
			Assert.Equal(50, banner.BannerSize());

			// After a purchase the next screen change hides it and gives the layout its bottom back.
			UserModel.Instance.UserProfileVo.ProductsOwnedList.Add(new BoughtGameProductVO("p", "p", "p", 0d, 0, DateTime.UtcNow, 1, 0, 0, 0));
			// Opening the options popup is the screen change that rechecks the banner. After it,
			// the payer's banner size is 0 and the bottom shift is back to 0.
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			Assert.Equal(0, banner.BannerSize());
			Assert.Equal(0f, CanvasScalerCustom.Instance._ShiftYBottom);
		}

		[Fact]
		public void Analytics_TracksClicksScreensAndPayments()
		{
			// Events sent before the profile is loaded carry only their own parameters.
			string log = GameBoot.Capture(() => GameBoot.StartToMainMenu());
			// The Replace drops carriage returns, so the "\n" anchors the end of the intro
			// screen's line; this proves that no player parameters follow screen_id before the
			// profile has loaded.
			Assert.Contains("[FirebaseAnalytics] screen_open screen_id=LoadGame/LoadGameIntro\n", log.Replace("\r", ""));
			// Once the profile is loaded, the same event carries the player's level and further
			// parameters after screen_id.
			Assert.Contains("[FirebaseAnalytics] screen_open screen_id=MainMenuScreen, level=1, ", log);

			log = GameBoot.Capture(() => ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>));
			// A button click logs its class and method as button_name, plus a new player's state:
			// level 1, progress 1 and 2000 starting credits.
			Assert.Contains("[FirebaseAnalytics] button_click button_name=ListaTopScript/MenuButtonClick, level=1, player_level_progress=1, player_credits=2000", log);

			// The arguments are the payment system, token, store product id, game product id,
			// currency, gross amount 1.99, base cost 1.5 and 2000 credits before the purchase.
			log = GameBoot.Capture(() => AnalyticsWrapper.TrackRealPayment("google", "token", "coins_1", "GameProductCoins1", "USD", 1.99, 1.5, 2000));
			// The Facebook and AppLovin purchase events both get the base cost of 1.5 in EUR, not
			// the gross 1.99 USD; only the Firebase event carries both amounts and the original
			// currency.
			Assert.Contains("[Facebook] LogPurchase 1.5 EUR", log);
			Assert.Contains("[AppLovin] TrackEvent iap [amount, 1.5], [currency, EUR]", log);
			Assert.Contains("[FirebaseAnalytics] real_payment payment_system=google, purchase_token=token, purchase_product_id=coins_1, game_product_id=GameProductCoins1, currency=USD, grossAmount=1.99, base_cost=1.5, player_credits_before=2000, level=1", log);
			// _LastRealPaymentData keeps the parameters of the most recent real payment, keyed by
			// the same names as the logged event.
			Assert.Equal("GameProductCoins1", AnalyticsWrapper._LastRealPaymentData["game_product_id"]);
		}

		[Fact]
		public void Options_SoundAndNotificationTogglesAreSavedAndLinksOpen()
		{
			GameBoot.StartToMainMenu();
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			// An anonymous player's options offer "Connect"; after a Facebook login the same text
			// reads "Log Out".
			Assert.Equal("Connect", GameHost.Program.FindActive("FacebookButtonText").GetComponent<Text>().text);

			// A single SoundButton click turns off both sound and music. The two seconds of frames
			// let the game state save, so the flag appears in the JSON under the PlayerPrefs key
			// "GameState".
			GameBoot.Click("SoundButton");
			GameBoot.RunUntil(() => false, 2f);
			Assert.False(GameModel.Instance._GameState.IsSoundEnabled);
			Assert.False(GameModel.Instance._GameState.IsMusicEnabled);
			Assert.Contains("\"IsSoundEnabled\":false", PlayerPrefs.GetString("GameState"));

			// The toggle is checked against whatever state it started in, so the test holds
			// whether notifications began on or off.
			bool notifications = UTNotifications.Manager.Instance.NotificationsEnabled();
			GameBoot.Click("NotifButton");
			Assert.NotEqual(notifications, UTNotifications.Manager.Instance.NotificationsEnabled());

			// The copied clipboard text ends with the user id. The terms button logs an OpenURL
			// for the privacy policy page.
			GameBoot.Click("CopyGuidButton");
			Assert.EndsWith(UserModel.Instance.UserProfileVo.UserId, AndroidNativeFunctions.Clipboard);
			Assert.Contains("[Application] OpenURL http://studio.example/privacy-policy.html", GameBoot.Capture(() => GameBoot.Click("TermsAndCoindtionButton")));

			GameBoot.Click("CloseButton");
			Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<OptionsPopupView>(), 1f));
		}

		[Fact]
		public void LogOut_SignsOutWipesLocalFilesAndStartsAnAnonymousSession()
		{
			// A fresh data directory lets the later restart run on a copy of this exact device
			// state.
			string dir = GameBoot.NewDataDir();
			GameBoot.StartToMainMenu(dir);
			GameBoot.RunUntil(() => false, 2f);
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			GameBoot.Click("FacebookButton");
			// The Facebook login completes asynchronously, so the test waits up to 20 seconds for
			// the profile to stop being anonymous.
			Assert.True(GameBoot.RunUntil(() => !UserModel.Instance.UserProfileVo.IsAnonymous, 20f), GameHost.Program.Screen());
			string facebookUser = UserModel.Instance.GetCurrentUserId();
			ProfileHelper.SetSoftCurrency(4321);
			GameBoot.RunUntil(() => false, 2f);
			Assert.Equal("Log Out", GameHost.Program.FindActive("FacebookButtonText").GetComponent<Text>().text);
			// Creating the LocalStorage directory ensures that its absence after log-out proves
			// the wipe deleted it.
			string stored = Path.Combine(Application.persistentDataPath, "LocalStorage");
			Directory.CreateDirectory(stored);

			ClickThrough("FacebookButton", GameBoot.IsShown<LogOutPopupView>);
			GameBoot.Click("YesButton");
			// Log-out ends with a new anonymous profile and the log-out popup closed. The Firebase
			// user is anonymous too, with a different id than the Facebook user.
			Assert.True(GameBoot.RunUntil(() => UserModel.Instance.UserProfileVo.IsAnonymous && !GameBoot.IsShown<LogOutPopupView>(), 20f), GameHost.Program.Screen());
			Assert.True(UserModel.Instance.FirebaseScript.User.IsAnonymous);

			Assert.False(Facebook.Unity.FB.IsLoggedIn);
			Assert.NotEqual(facebookUser, UserModel.Instance.GetCurrentUserId());
			Assert.False(Directory.Exists(stored));

			// After a restart, the Facebook login on this device gives the same user back, with its profile from the cloud.
			StandInJobsTests.Restart(StandInJobsTests.Copy(dir));
			// The restarted copy starts at the login screen. Logging in with Facebook restores the
			// same user id and the 4321 coins from the cloud profile, since the local files were
			// wiped.
			Assert.True(GameBoot.RunUntil(() => GameHost.Program.FindActive("FbLoginButton") != null, 20f), GameHost.Program.Screen());
			GameBoot.Click("FbLoginButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 60f), GameHost.Program.Screen());
			Assert.Equal(facebookUser, UserModel.Instance.GetCurrentUserId());
			Assert.Equal(4321, ProfileHelper.GetSoftCurrency());
		}

		[Fact]
		public void ExitGame_BackFromTheMenuAsksAndQuits()
		{
			// A returning player: on a first run the tutorial locks the back key.
			GameBoot.StartReturningPlayer();

			// Back closes a popup first, then asks to leave the main menu.
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			// "key escape" is the host command for the device back key.
			GameHost.Program.Run("key escape");
			Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<OptionsPopupView>(), 1f));
			GameHost.Program.Run("key escape");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<ExitGamePopupView>, 2f));

			GameBoot.Click("NoButton");
			Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<ExitGamePopupView>(), 1f));
			GameHost.Program.Run("key escape");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<ExitGamePopupView>, 2f));
			// Yes ends the host after that frame: the next command is not read.
			Console.SetIn(new StringReader("click YesButton\nscreen\n"));
			// ReadCommands reads host commands from Console.In and returns 0 once Yes quits the
			// app. The "screen" command would print CanvasMain, so its absence proves that reading
			// stopped after the quit.
			string output = GameBoot.Capture(() => Assert.Equal(0, GameHost.Program.ReadCommands()));
			Assert.Contains("[Application] Quit", output);
			Assert.DoesNotContain("CanvasMain", output);
		}

		/// <summary>
		/// Opens the options popup, then the code entry popup, and returns that popup's view from
		/// ScreenHolder so tests can read its fields.
		/// </summary>
		static ServiceKeyView OpenServiceKey()
		{
			ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			ClickThrough("InsertCodeButton", GameBoot.IsShown<ServiceKeyView>);
			return (ServiceKeyView)ScreenHolder.Instance.GetScreenById<ServiceKeyView>().Screen;
		}

		/// <summary>
		/// Types the code into the field named Inputfield (the host replies "typed"), presses
		/// SendButton, and returns MessageText right after the click. Only a message set at once is
		/// seen this way, which is why the clearme test polls instead.
		/// </summary>
		static string Send(string code)
		{
			Assert.StartsWith("typed", GameHost.Program.Run("type Inputfield " + code));
			GameBoot.Click("SendButton");
			return GameHost.Program.FindActive("MessageText").GetComponent<Text>().text;
		}

		[Fact]
		public void DebugMenu_AfterTheDebugCodeItsForcedMultiplierGivesThatWinOnTheNextSpin()
		{
			GameBoot.StartToMainMenu();
			// Before the debug code is entered, the main menu has no debug button.
			Assert.Null(GameHost.Program.FindActive("m_DebugButton"));
			OpenServiceKey();
			Send("setdebug");
			// Two CloseButton clicks close the code popup and then the options popup beneath it.
			GameBoot.Click("CloseButton");
			GameBoot.Click("CloseButton");
			GameBoot.Click("m_DebugButton");
			Assert.NotNull(GameHost.Program.FindActive("m_DebugMenu"));

			// Sizzling's data holds a win of four times the bet; the spin is set to lose unless the menu forces that win.
			var engine = GameBoot.OpenFromTile("SlotDefSizzling");
			// Forces the next outcome to Sizzling's first lose prototype, so a win of four times
			// the bet can only come from the debug menu's multiplier.
			LevelEngineBoss.Instance.WinPrototype = WinPrototypes.Instance.SlotsData["Levels/Sizzling"].LosePrototypes[0];
			GameHost.Program.Run("type m_MultiplierValue 4");
			bool ended = false;
			engine.OnSpinEnd.AddListener(() => ended = true);
			GameBoot.Click("m_MultiplierButton");
			Assert.True(GameBoot.RunUntil(() => ended, 15f));
			// With the typed multiplier of 4, the spin's total win is exactly the bet times 4, for
			// example 400 at a bet of 100.
			Assert.Equal(engine.Bet * 4, engine.TotalWin);

			// In Hunters the feature button spins to one of the level's feature outcomes, whose start window then shows.
			GameBoot.Collect(engine);
			GameBoot.Click("BackButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f));
			engine = GameBoot.OpenFromTile("SlotDefHunters");
			GameBoot.Click("m_FeatureButton");
			// Press waits up to 20 seconds for ButtonCollectSpin, which is on the feature's start
			// window, and clicks it. The Hunters engine then holds 10 feature spins.
			GameBoot.Press("ButtonCollectSpin", 20f);
			Assert.Equal(10, Assert.IsType<HuntersEngine>(engine)._featureSpins);
		}

		[Fact]
		public void LocalNotification_TheTestCodeSchedulesOneThatCanBeCancelled()
		{
			GameBoot.StartToMainMenu();
			OpenServiceKey();
			// The game numbers its daily-bonus notifications upward, so the test notification is
			// expected to take the next id and store it as the last one.
			int id = GameModel.Instance._GameState.LastNotificationDailyBonusId + 1;

			Assert.Contains("test notification sent", Send("notifme"));

			UTNotifications.ScheduledNotification scheduled = UTNotifications.Manager.Instance.Scheduled.Find(n => n.Id == id);
			Assert.Equal("Test!", scheduled.Text);
			Assert.Contains(scheduled.NotificationProfile, new[] { "default", "alert", "wheel", "coin" });
			// The notification is due a few seconds ahead; the 5 to 11 second range leaves room
			// for the frames run since scheduling.
			Assert.InRange((scheduled.TriggerAt - DateTime.Now).TotalSeconds, 5, 11);
			Assert.Equal(id, GameModel.Instance._GameState.LastNotificationDailyBonusId);
			// Cancelling by id removes it from the scheduler's list.
			NotificationWrapper.CancelNotification(id);
			Assert.DoesNotContain(UTNotifications.Manager.Instance.Scheduled, n => n.Id == id);
		}

		[Fact]
		public void ServiceKey_CheatCodesChangeTheProfile()
		{
			GameBoot.StartToMainMenu();
			OpenServiceKey();

			Assert.Contains("Set Level 12", Send("setlevel 12"));
			Assert.Equal(12, UserModel.Instance.UserProfileVo.PlayerLevel);
			Assert.Contains("Set Coins 5000", Send("setcoins 5000"));
			Assert.Equal(5000, ProfileHelper.GetSoftCurrency());
			double extra = ProfileHelper.GetCurrencyById(CurrencyID.EXTRA_CURRENCY_1);
			// setcurrencies adds its value to the coins and to the extra currency: 5000 + 100 =
			// 5100, and extra goes up by 100.
			Send("setcurrencies 100");
			Assert.Equal(5100, ProfileHelper.GetSoftCurrency());
			Assert.Equal(extra + 100, ProfileHelper.GetCurrencyById(CurrencyID.EXTRA_CURRENCY_1));
			Assert.Contains("No Ads", Send("adfree"));
			// adfree disables the banner at once, besides its message.
			Assert.False(Banner.IsBannerEnabled());
			Assert.Contains("Debug mode = True", Send("setdebug"));
			Assert.True(GameModel.Instance.IsDebugMode());
			Assert.Contains("Test Group: " + UserModel.Instance.UserProfileVo.TestGroup, Send("showtestgroup"));

			// "codes" lays out one button per code that fills the field.
			Send("codes");
			// The first spawned code button fills the input with "setlevel", the first listed
			// code, without sending it.
			GameBoot.Click("_PrefabButton(Clone)");
			Assert.Equal("setlevel", GameHost.Program.FindActive("Inputfield").GetComponent<InputField>().text);
		}

		[Fact]
		public void ServiceKey_ALevelSetByTheCheatIsKeptAfterARestart()
		{
			GameBoot.StartToMainMenu();
			OpenServiceKey();
			// The profile's earlier changes are saved first: the level is the only change left.
			GameHost.Program.Wait(2f);
			Send("setlevel 7");
			// The second wait lets the cheat's level save before Restart reloads the profile.
			GameHost.Program.Wait(2f);
			GameBoot.Restart();
			Assert.Equal(7, UserModel.Instance.UserProfileVo.PlayerLevel);
		}

		[Fact]
		public void ServiceKey_ServerRepliesAreRedeemed()
		{
			GameBoot.StartToMainMenu();
			ServiceKeyView view = OpenServiceKey();
			// DecodeResponse is private and takes a Base64 string of UTF-8 JSON. Invoking it
			// inside RunInput feeds it a reply as though the server had sent one.
			MethodInfo decode = typeof(ServiceKeyView).GetMethod("DecodeResponse", BindingFlags.Instance | BindingFlags.NonPublic);
			Action<string> reply = json => EngineLoop.RunInput(() => decode.Invoke(view, new object[] { Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)) }));

			// A failed status shows the reason in red and leaves the code popup open.
			reply("{\"status\":\"failed\",\"reason\":\"KEY EXPIRED\"}");
			Assert.Equal("<color=#FF0000FF>fail: KEY EXPIRED</color>", view.MessageText.text);
			Assert.True(GameBoot.IsShown<ServiceKeyView>());

			long coins = ProfileHelper.GetSoftCurrency();
			// A success reply applies each item of its result: addGold adds 3000 coins, noAds adds
			// the AdsFreeServiceKey product, and setLevel sets level 7.
			reply("{\"status\":\"success\",\"key\":\"K\",\"result\":[{\"type\":\"addGold\",\"value\":\"3000\"},{\"type\":\"noAds\",\"value\":\"1\"},{\"type\":\"setLevel\",\"value\":\"7\"}]}");
			Assert.Equal(coins + 3000, ProfileHelper.GetSoftCurrency());
			Assert.Contains(UserModel.Instance.UserProfileVo.ProductsOwnedList, p => p.GameProductId == "AdsFreeServiceKey");
			Assert.Equal(7, UserModel.Instance.UserProfileVo.PlayerLevel);
			// The coupon closes the code popup once, whatever its item count: the options it was opened from are back.
			Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<ServiceKeyView>() && GameBoot.IsShown<OptionsPopupView>(), 1f));
		}

		[Fact]
		public void Popups_CreditsNeedLevelAndNoAdsCloseBackToTheMenu()
		{
			GameBoot.StartToMainMenu();
			ClickThrough("_CreditsButton", GameBoot.IsShown<CreditsPopupView>);
			GameBoot.Click("CloseButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 1f));

			// The locked tile of the lobby names the level it needs.
			SlotGameItem tile = ScreenHolder.Instance.GetComponentsInChildren<SlotGameItem>(false).First(t => t._TittleText.text == "SIZZLING");
			// A level-1 player finds the SIZZLING tile locked, and the need-level popup names
			// level 6.
			EngineLoop.RunInput(() => tile._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<NeedLevelPopupView>, 2f), GameHost.Program.Screen());
			Assert.Equal("6", GameHost.Program.FindActive("LevelText").GetComponent<Text>().text);
			GameBoot.Click("ContinueButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 1f));

			// The no-ads popup is opened directly, since no button in the lobby opens it here.
			ScreenHolder.Instance.ShowScreen<NoAdsPopupView>();
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<NoAdsPopupView>, 1f));
			GameBoot.Click("OkButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 1f));
		}

		[Fact]
		public void InGameToast_AJackpotWinIsQueuedAndShownOnTheSlotScreenOnly()
		{
			GameBoot.StartToMainMenu();
			NotificationManager manager = NotificationManager.Instance();
			var opened = new List<NotificationVo>();
			// Every opened notice is recorded, so the test can check when the queued one opens.
			manager.ON_NOTIFICATION_OPENED.AddListener(opened.Add);

			// Won while the lobby shows: it waits in the queue.
			JackpotManazer.Instance.JackpotWin(JackpotManazer.JACKPOT_MINOR);
			// Two seconds in the lobby pass without the notice opening, because its allowed
			// screens do not include the lobby.
			GameBoot.RunUntil(() => false, 2f);
			Assert.Empty(opened);

			// Opening the roulette table brings up the level screen, where the queued notice opens
			// within five seconds.
			SlotGameItem tile = ScreenHolder.Instance.GetComponentsInChildren<SlotGameItem>(false).First(t => t._SlotId == "SlotRoulette");
			EngineLoop.RunInput(() => tile._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(() => opened.Count == 1, 5f), GameHost.Program.Screen());

			GameObject toast = opened[0].TargetGo;
			// The toast is parented to the ScreenHolder root, not to the level screen.
			Assert.Same(ScreenHolder.Instance.transform, toast.transform.parent);
			// The toast's text names the local player, followed by " win:".
			Assert.Contains(toast.GetComponentsInChildren<Text>(true), t => t.text == OponentsHelper.Instance().GetPlayerName() + " win:");
			Assert.True(opened[0].IsActive);
			// Its clip runs for a few seconds before the toast goes.
			GameHost.Program.Wait(1.5f);
			Assert.True(toast != null && toast.activeInHierarchy);
		}

		[Fact]
		public void InGameToast_OnlyAQueuedNoticeMarkedToKeepIsSavedAndReloadedAsPending()
		{
			GameBoot.StartToMainMenu();
			NotificationManager manager = NotificationManager.Instance();
			var kept = new NotificationVo.JackpotNotificationVo { JackpotID = JackpotManazer.JACKPOT_GRAND, WinBase = 5000000, IsActive = true };
			// The trailing arguments set a stay time of 8 seconds and mark the notice to be kept.
			// The second notice, queued without that mark, is never saved.
			manager.QueueNotification(kept, new List<string> { "Levels/Devil" }, new List<Type> { typeof(LevelScreenView) }, 8, 1, true);
			manager.QueueNotification(new NotificationVo.JackpotNotificationVo { JackpotID = JackpotManazer.JACKPOT_MINOR }, new List<string>(), new List<Type> { typeof(LevelScreenView) });
			// Queuing clears the kept notice's IsActive, even though it was created active.
			Assert.False(kept.IsActive);

			// Only the kept notice is written under "NotificationsId", with its stay time and
			// allowed screens intact.
			var saved = Assert.Single(LocalStorage.Load<List<NotificationVo>>("NotificationsId"));
			var loaded = Assert.IsType<NotificationVo.JackpotNotificationVo>(saved);
			Assert.Equal(JackpotManazer.JACKPOT_GRAND, loaded.JackpotID);
			Assert.Equal(8, loaded.StayTime);
			Assert.Equal(new[] { typeof(LevelScreenView) }, loaded.AllowedScreens);

			// What was active when saved is pending again when the queue is loaded at the next start.
			loaded.IsActive = true;
			// The saved entry is rewritten as active and the private Load is invoked through
			// reflection. The reloaded entry comes back inactive, that is, pending.
			LocalStorage.Save(new List<NotificationVo> { loaded }, "NotificationsId");
			typeof(NotificationManager).GetMethod("Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
			Assert.False(Assert.Single(GameBoot.Field<List<NotificationVo>>(manager, "notificationList")).IsActive);
		}

		[Fact]
		public void CurrencyApi_APriceIsCheckedThenPaidFromEveryCurrencyOfTheProfile()
		{
			GameBoot.StartToMainMenu();
			ProfileHelper.SetSoftCurrency(1000);
			// Adding the difference from the current amount sets the extra currency to exactly 50.
			ProfileHelper.AddCurrencyById(CurrencyID.EXTRA_CURRENCY_1, 50 - ProfileHelper.GetCurrencyById(CurrencyID.EXTRA_CURRENCY_1));
			var price = new List<Currency> { new Currency(CurrencyID.CURRENCY_COINS, 600), new Currency(CurrencyID.EXTRA_CURRENCY_1, 20) };

			// The price is 600 coins and 20 extra. Buying leaves 1000 − 600 = 400 coins and 50 −
			// 20 = 30 extra, and a second purchase fails because 400 is less than 600.
			Assert.True(price.CanBuy());
			price.Buy();
			Assert.Equal(400, ProfileHelper.GetSoftCurrency());
			Assert.Equal(30, ProfileHelper.GetCurrencyById(CurrencyID.EXTRA_CURRENCY_1));
			Assert.False(price.CanBuy());

			// CurrencyAdd merges entries by id: 600 + 600 = 1200 coins, with the extra still at
			// 20. Halving gives 600 and 10, and a currency absent from the list reads 0.
			var doubled = price.CurrencyAdd(new List<Currency> { new Currency(CurrencyID.CURRENCY_COINS, 600) }).CurrencyMultiply(0.5);
			Assert.Equal(600, doubled.CurrencyGetValue(CurrencyID.CURRENCY_COINS));
			Assert.Equal(10, doubled.CurrencyGetValue(CurrencyID.EXTRA_CURRENCY_1));
			Assert.Equal(0, doubled.CurrencyGetValue(CurrencyID.EXTRA_CURRENCY_2));
		}

		[Fact]
		public void RideHelper_CountsActiveAndMissedDays()
		{
			var stats = new ActivityStatsVO();
			long day = 86400, start = 1600000000;

			// The first activity counts day one.
			stats.UpdatePlayerActivity(start);
			Assert.Equal(1, stats.DaysActive);
			stats.UpdatePlayerActivity(start + 3 * day + 60);
			// The two later calls fall on the same day, three days on, and count it once: the
			// history becomes 1, 0, 0, 1.
			stats.UpdatePlayerActivity(start + 3 * day + 3600);

			Assert.Equal(new uint[] { 1, 0, 0, 1 }, stats.DaysActivityHistory);
			Assert.Equal(2, stats.DaysActive);
			Assert.Equal(2, stats.DaysNonActive);
			Assert.Equal(3, stats.DaysSinceFirstSession);
			Assert.Equal(2, stats.RetentionDelay);
			// PlayerActivity is 2 active days out of the 4 days in the history, which is 0.5.
			Assert.Equal(0.5, stats.PlayerActivity, 3);
			Assert.Equal(1 / 3.0, stats.PlayerActivityLastWeek, 3);
		}

		[Fact]
		public void EffectHelper_CreditsAtOnceAndCountsTheTopBarUpAsPooledCoinsLand()
		{
			GameBoot.StartToMainMenu();
			ListaTopScript top = ScreenHolder.Instance.GetListTop();
			long before = ProfileHelper.GetSoftCurrency();
			GameBoot.RunUntil(() => false, 1f);

			// AddSoftCurrencyAnimated credits the profile at once, while the top bar's counter
			// still shows the old total. The counter only reaches the new total as the flying
			// coins land.
			EngineLoop.RunInput(() => EffectHelper.Instance.AddSoftCurrencyAnimated(1000, Vector3.zero, top.GetCoinPosition()));
			Assert.Equal(before + 1000, ProfileHelper.GetSoftCurrency());
			Assert.Equal(before, top._VirtualCurrencyText._currentNumber);

			Assert.True(GameBoot.RunUntil(() => top._VirtualCurrencyText._currentNumber == before + 1000, 5f));
			// The coins that flew are back in the pool, hidden.
			var pooled = GameHost.Program.FindActive("ObjectPoolGo").GetComponentsInChildren<PoolableItemGO>(true);
			Assert.NotEmpty(pooled);
			Assert.All(pooled, c => Assert.False(c.gameObject.activeSelf));
		}

		[Fact]
		public void ExternalTexture_IsDownloadedOnceAndSizesTheImage()
		{
			// This test does not boot the game, so it resets the engine loop itself first.
			EngineLoop.Reset();
			// Binding to port 0 lets the OS choose a free port. The listener is stopped right away
			// so that HttpListener can take that port.
			var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			var server = new System.Net.HttpListener();
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			int requests = 0;
			byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 12, 0, 0, 0, 8, 8, 6, 0, 0, 0 };
			// BeginGetContext is armed once and Serve does not re-arm it, so the server answers a
			// single request; the count of 1 at the end relies on the second picture being served
			// from the cache.
			server.BeginGetContext(Serve, null);
			void Serve(IAsyncResult result)
			{
				var context = server.EndGetContext(result);
				// Serve runs on the listener's thread and counts each request before it writes the
				// fixed bytes.
				requests++;
				context.Response.OutputStream.Write(png, 0, png.Length);
				context.Response.Close();
			}
			try
			{
				string url = "http://127.0.0.1:" + port + "/promo.png";
				// As a prefab holds it: the address set before the object is enabled.
				var holder = new GameObject("picture", typeof(RectTransform), typeof(Image));
				// The object is disabled while its URL is set, as a prefab holds it, so that
				// enabling it starts the download.
				holder.SetActive(false);
				var picture = holder.AddComponent<LoadExternalTexture>();
				picture.URL = url;
				holder.SetActive(true);
				// The download completes off the frame loop, so frames run with short sleeps until
				// the sprite is set, for at most 500 frames.
				for (int i = 0; i < 500 && picture.GetComponent<Image>().sprite == null; i++)
				{
					EngineLoop.RunFrame(GameHost.Program.FRAME);
					System.Threading.Thread.Sleep(10);
				}
				// The image's size delta is set from the downloaded texture.
				Assert.Equal(new Vector2(12, 8), picture.GetComponent<RectTransform>().sizeDelta);

				var again = new GameObject("again", typeof(RectTransform), typeof(Image));
				again.SetActive(false);
				// A second, inactive loader given the same URL gets the very same sprite object,
				// and the server still counts only one request.
				again.AddComponent<LoadExternalTexture>().SetTextureAsych(url);
				Assert.Same(picture.GetComponent<Image>().sprite, again.GetComponent<Image>().sprite);
				Assert.Equal(1, requests);
			}
			finally { server.Close(); }
		}

		[Fact]
		public void SlotSimulator_PlaysARideWithoutReelsAndSavesItsLog()
		{
			GameBoot.StartToMainMenu();
			LevelScreenView.Instance._CurrentSlotsDefinition = SlotsFactory.GetDefinition("SlotDefSizzling");
			WinPrototypes.Instance.InitWinData("Levels/Sizzling");
			var data = WinPrototypes.Instance.SlotsData["Levels/Sizzling"];
			// One losing prototype is enough, since only the pay lines of the log are checked.
			data.LosePrototypes = new List<WinPrototypeVo> { new WinPrototypeVo { SymbolTypes = { 1, 2, 3 } } };
			// One prototype for each multiplier that the slot's win expectations can ask for.
			var multipliers = data.WinExpectations.SelectMany(w => w.MultiplierChanceList).Select(c => c.Multiplier).Distinct().ToList();
			// A prototype for each multiplier that Sizzling's expectations can draw means the
			// simulator always finds an outcome; a multiplier of 0 is marked as no win.
			data.WinPrototypes = multipliers.ConvertAll(m => new WinPrototypeVo { IsWin = m > 0, BetWinMultiplier = m, SymbolTypes = { 7, 7, 7 } });

			var simulator = SlotLogTest.Instace;
			simulator.PlayerRideVo = new PlayerRideVO();
			// With PercentBet off, the bet stays at 100 credits instead of following the credit
			// total.
			simulator.PercentBet = false;
			simulator.Bet = 100;
			simulator._StartCredit = 10000;
			simulator.MaxSpins = 40;
			// A player past the onboarding levels, whose first spins the brain would stage.
			UserModel.Instance.UserProfileVo.PlayerLevel = 50;
			simulator.RunTest();

			string old = Directory.GetCurrentDirectory(), dir = GameBoot.NewDataDir();
			try
			{
				Directory.SetCurrentDirectory(dir);
				// SaveLog writes GameplayLog.txt to the current directory, so the test switches to
				// a fresh one and switches back in the finally block.
				simulator.SaveLog();
			}
			finally { Directory.SetCurrentDirectory(old); }

			// One line a spin: spin, level, credit before, bet, win, credit after, ride limits, experience, level, level-up reward.
			string[] lines = File.ReadAllLines(Path.Combine(dir, "GameplayLog.txt"));
			// The simulator runs at most 40 spins and can stop earlier, so the line count is
			// checked only within a range.
			Assert.InRange(lines.Length, 2, 42);
			Assert.StartsWith("1 1 10000 100 ", lines[0]);
			foreach (string line in lines)
			{
				// Each field is parsed as an invariant-culture double and truncated, so values
				// with fractions still compare as whole credits.
				long[] v = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => (long)double.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				// The win field is 0 or one of the multipliers times the 100-credit bet.
				Assert.Contains(v[4], multipliers.ConvertAll(m => (long)(m * 100)).Append(0));
				// Credit after equals credit before, minus the bet, plus the win, plus the
				// level-up reward. For example, 10000 − 100 + 400 + 0 = 10300.
				Assert.Equal(v[2] - v[3] + v[4] + v[11], v[5]);
			}
			Assert.True(AnalyticsWrapper.TrackToInfinario);
		}

		[Fact]
		public void CityDevButtons_ClearLoadAndExportTheDefaultCity()
		{
			GameBoot.StartToMainMenu();
			GameBoot.Click("_CityButton");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<CityBuilderScreenView>, 5f), GameHost.Program.Screen());
			GameHost.Program.Wait(1f);
			int buildings = UserModel.Instance.UserProfileVo.CityBuilderState._BuildingVOs.Count;
			Assert.True(buildings > 0);

			// _Clear empties the buildings of the profile's city, and _Load brings back the same
			// number from the default city.
			GameBoot.Click("_Clear");
			Assert.Empty(UserModel.Instance.UserProfileVo.CityBuilderState._BuildingVOs);
			GameBoot.Click("_Load");
			Assert.Equal(buildings, UserModel.Instance.UserProfileVo.CityBuilderState._BuildingVOs.Count);

			// The export is the embedded default city's text form: JSON with single quotes.
			string old = Directory.GetCurrentDirectory(), dir = GameBoot.NewDataDir();
			try
			{
				Directory.SetCurrentDirectory(dir);
				// _Export writes ExportCity_Buildings.txt and ExportCity_Timers.txt to the current
				// directory, which is switched to a fresh one only for this click.
				GameBoot.Click("_Export");
			}
			finally { Directory.SetCurrentDirectory(old); }
			string exported = File.ReadAllText(Path.Combine(dir, "ExportCity_Buildings.txt")).Trim();
			// The export uses single quotes instead of double quotes; Newtonsoft.Json still reads
			// it as the storage type with the same building count.
			Assert.DoesNotContain("\"", exported);
			var city = Newtonsoft.Json.JsonConvert.DeserializeObject<Assets.Main.src.app.specialOffer.CityBuilderStorageVO>(exported);
			Assert.Equal(buildings, city._BuildingVOs.Count);
			var timers = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Assets.External_Assets.Utils.time.timeManager.TimerInfoVO>>(File.ReadAllText(Path.Combine(dir, "ExportCity_Timers.txt")));
			Assert.NotNull(timers);
		}

		[Fact]
		public void ServiceKey_ClearMeResetsTheProfileLocallyAndOnTheServerThenQuits()
		{
			GameBoot.StartToMainMenu();
			ServiceKeyView view = OpenServiceKey();
			Send("setcoins 5000");
			GameBoot.RunUntil(() => false, 2f);
			// The two seconds of frames let the profile save, so the 5000 coins appear in
			// PlayerPrefs before clearme runs.
			Assert.Contains("\"SoftCurrency\":5000", PlayerPrefs.GetString("UserProfileVo"));
			string user = UserModel.Instance.UserProfileVo.UserId;

			string log = GameBoot.Capture(() =>
			{
				Send("clearme");
				// clearme hides the send button at once, then reports its two steps as they
				// finish, so the message is polled rather than read straight after the click.
				Assert.False(view.SendButton.gameObject.activeSelf);
				Assert.True(GameBoot.RunUntil(() => view.MessageText.text.Contains("2/2 Completed"), 2f));
			});
			Assert.Contains("[Application] Quit", log);
			Assert.False(PlayerPrefs.HasKey("UserProfileVo"));
			// The reset keeps the same user id but drops the saved profile, so the coins are no
			// longer 5000.
			Assert.Equal(user, UserModel.Instance.UserProfileVo.UserId);
			Assert.NotEqual(5000, ProfileHelper.GetSoftCurrency());
			Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "LocalStorage")));
			var server = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference("users").Child(user).GetValueAsync();
			Assert.True(GameBoot.RunUntil(() => server.IsCompleted, 1f));
			// The trailing comma stops a shorter value from matching a longer number on the
			// server, whose copy of the user now holds the reset coins.
			Assert.Contains("\"SoftCurrency\":" + ProfileHelper.GetSoftCurrency() + ",", server.Result.GetRawJsonValue());
		}

		[Fact]
		public void Back_FromATableGoesToTheLobbyWithAnInterstitial()
		{
			GameBoot.StartToMainMenu();
			Randomizer.SanceInTimeRemove("sanceInTimeId");
			// Level 30 and a finished first-spin tutorial entitle the player to an interstitial,
			// the same as in the exit-popup test.
			UserModel.Instance.UserProfileVo.PlayerLevel = 30;
			UserModel.Instance.UserProfileVo.TutorialFirstSpin = true;
			SlotGameItem tile = ScreenHolder.Instance.GetComponentsInChildren<SlotGameItem>(false).First(t => t._SlotId == "SlotRoulette");
			EngineLoop.RunInput(() => tile._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<LevelScreenView>, 5f), GameHost.Program.Screen());
			GameHost.Program.Wait(2f);

			GameBoot.Click("BackButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 3f), GameHost.Program.Screen());
			// Leaving the roulette table with BackButton shows an interstitial on the way to the
			// lobby.
			Assert.Equal("adcolony", LastAd(AdsHelper.Instance.Interstitial).AdProvider);
		}
	}
}

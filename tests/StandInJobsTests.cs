using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Main.src.app;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.coupons;
using Assets.Main.src.app.screens.options;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.specialOffer;
using GameHost;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Jobs that the outside services' stand-ins let a player reach: the device's identity, Remote Config,
	/// installed apps, the notifications switch and the coupon server.</summary>
	public class StandInJobsTests : IDisposable
	{
		public void Dispose() { EngineLoop.Reset(); }

		/// <summary>A copy of the data folder DIR with the files that KEPT names (all when none), as the stand-ins take a new folder for a new run.</summary>
		internal static string Copy(string dir, params string[] kept)
		{
			string again = GameBoot.NewDataDir();
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				string name = Path.GetRelativePath(dir, file);
				if (kept.Length > 0 && !kept.Contains(name)) continue;
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(again, name)));
				File.Copy(file, Path.Combine(again, name));
			}
			return again;
		}

		/// <summary>A new run of the app on DIR, up to its first screen.</summary>
		internal static void Restart(string dir)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			EngineLoop.Reset();
			GameBoot.ClearDeadStatics();
			Program.CreateScene();
		}

		/// <summary>Publishes CONFIG as the server config in the remote-config file of the data folder in use.</summary>
		internal static void RemoteConfig(ServerConfingVO config)
		{
			var file = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "remote_config.json");
			File.WriteAllText(file, new JObject { ["server_config"] = JObject.FromObject(config) }.ToString());
		}

		[Fact]
		public void Reinstall_TheDeviceIdRecoversTheCloudProfile()
		{
			string dir = GameBoot.NewDataDir();
			GameBoot.StartToMainMenu(dir);
			ProfileHelper.SetSoftCurrency(4321);
			Program.Wait(2f);
			string user = UserModel.Instance.GetCurrentUserId();

			// The app's files and PlayerPrefs go with the app; the device keeps its id, and the cloud its data.
			GameBoot.StartToMainMenu(Copy(dir, "device-id.txt", "firebase_db.json"));
			Assert.NotEqual(user, UserModel.Instance.GetCurrentUserId());
			Assert.Equal(4321, ProfileHelper.GetSoftCurrency());
		}

		[Fact]
		public void CrossPromo_TheRewardPaysOnceThePromotedAppIsInstalled()
		{
			var config = ServerConfingVO.GetDefaultConfig();
			config.CrossPromoEnabled = true;
			config.CrossPromoItems.ForEach(item => item.UrlPicture = string.Empty);
			GameBoot.StartReturningPlayer(profile => { profile.PlayerLevel = 20; RemoteConfig(config); });
			// The prefab's picture holder carries no address of its own (the component's default would be fetched on enable).
			Resources.Load<CrossPromoPopupView>(ScreenHolder.GetPathId<CrossPromoPopupView>())._LoadExternalTexture.URL = string.Empty;
			for (int shown = 0; shown < 2; shown++)
			{
				Assert.True(SpecialOfferManager.Instance.CreateShowFirstOfferIfPossible(0, SpecialOfferManager.CROSS_PROMO));
				Assert.True(GameBoot.RunUntil(GameBoot.IsShown<CrossPromoPopupView>, 2f), Program.Screen());
				if (shown == 0) GameBoot.Click("Later");
				Assert.Equal(shown == 0, GameBoot.RunUntil(() => !GameBoot.IsShown<CrossPromoPopupView>(), 1f));
			}
			var promoted = config.CrossPromoItems.OrderBy(item => item.Priority).First();
			Assert.Contains("details?id=" + promoted.PackageName, GameBoot.Capture(() => GameBoot.Click("Install")));
			long credits = ProfileHelper.GetSoftCurrency();

			// Back from the store without the app, then with it.
			Program.Run("focus off");
			Program.Run("focus on");
			Program.Wait(3f);
			Assert.Equal(credits, ProfileHelper.GetSoftCurrency());
			File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "installed_apps.txt"), promoted.PackageName + "\n");
			Program.Run("focus off");
			Program.Run("focus on");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<PurchaseRewardPopupView>, 3f), Program.Screen());
			Assert.Equal(credits + promoted.Reward * ProfileHelper.GetIncomecHourlyCreditsBasic(), ProfileHelper.GetSoftCurrency());
		}

		[Fact]
		public void Notifications_SwitchedOffInOptionsScheduleNothing()
		{
			GameBoot.StartToMainMenu();
			GameBoot.Click("MenuButton");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<OptionsPopupView>, 3f));
			GameBoot.Click("NotifButton");
			GameBoot.Click("InsertCodeButton");
			Assert.True(GameBoot.RunUntil(GameBoot.IsShown<ServiceKeyView>, 3f));
			int scheduled = UTNotifications.Manager.Instance.Scheduled.Count;

			Program.Run("type Inputfield notifme");
			GameBoot.Click("SendButton");
			Assert.Equal(scheduled, UTNotifications.Manager.Instance.Scheduled.Count);
		}

		[Fact]
		public void Coupon_RedeemedThroughTheStandInServerAddsItsGoldKeptAfterARestart()
		{
			string dir = GameBoot.NewDataDir(), coupons = Path.Combine(GameBoot.NewDataDir(), "coupons.json");
			File.WriteAllText(coupons, "{\"GOLD5000\": {\"result\": [{\"type\": \"addGold\", \"value\": \"5000\"}]}}");
			string server = Path.Combine(Path.GetDirectoryName(typeof(StandInJobsTests).Assembly.Location), "CouponServer.dll");
			using (var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" \"" + coupons + "\" 0") { RedirectStandardOutput = true, UseShellExecute = false }))
			{
				try
				{
					string proxy = Regex.Match(process.StandardOutput.ReadLine(), "http://[^/]+").Value;
					string first = StartTests.RunHost(dir, proxy, "wait 10", "click MenuButton", "wait 1", "click InsertCodeButton", "wait 1",
						"click SendButton", "wait 1", "screen", "type Inputfield NOPE", "click SendButton", "wait 1", "screen", "type Inputfield GOLD5000", "click SendButton", "wait 3");
					Assert.Contains("fail: INPUT EMPTY", first);
					Assert.Contains("fail: KEY INVALID", first);

					StartTests.RunHost(dir, proxy, "wait 5", "click GuestButton", "wait 5");
					var profile = JObject.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(dir, "playerprefs.json")))["UserProfileVo"]);
					Assert.Equal(2, (int)profile["SessionCounter"]);
					Assert.Equal(2000 + 5000, (long)profile["SoftCurrency"]);
				}
				finally { process.Kill(); }
			}
		}
	}
}

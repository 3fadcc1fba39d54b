using System;
using System.Linq;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.exitGame;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.options;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.screens.winPopup;
using Assets.Main.src.game.engines.Social;
using GameHost;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LiveOpsJobsTests : IDisposable
	{
		public void Dispose() { EngineLoop.Reset(); }

		static GameStateVO State { get { return GameModel.Instance._GameState; } }

		/// <summary>Sets the game's clock to UTC, as a server time sync does, and runs until the event ending before it has been replaced.</summary>
		internal static void SetClock(DateTime utc)
		{
			TimeManager.Instance.SynchServerTime(utc);
			Assert.True(GameBoot.RunUntil(() => LiveOpsController.Instance.End > utc, 2f));
		}

		internal static SlotGameItem LiveOpsTile()
		{
			return Assert.Single(GameBoot.Tiles(), t => t.GetComponent<LiveOpsGameItem>() != null);
		}

		[Fact]
		public void TheEventInForceHasItsTileInTheLobbyAndTheTileOpensItsSlot()
		{
			GameBoot.StartToMainMenu();
			// The schedule runs Devil, Angel and Social for 72 hours each from 6 September 2018, 8:00.
			SetClock(new DateTime(2040, 1, 8, 12, 0, 0));
			Assert.Equal("SlotDefDevil", State.LiveOps.SlotID);
			Assert.Equal(new DateTime(2040, 1, 11, 8, 0, 0), LiveOpsController.Instance.End);
			Assert.Equal(new DateTime(2040, 1, 8, 8, 0, 0), LiveOpsController.Instance.Start);
			var tile = LiveOpsTile();
			Assert.Equal("SlotDefDevil", tile._SlotId);
			Assert.Equal("Devil slot", tile._TittleText.text);
			Assert.Equal(new Vector3(-200f, 0f, 0f), tile.transform.localPosition);
			Assert.Equal(LiveOpsState.Seen, State.LiveOps.State);

			EngineLoop.RunInput(() => tile._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
			Assert.Equal("SlotDefDevil", LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
			Assert.Equal(LiveOpsState.Played, State.LiveOps.State);
		}

		[Fact]
		public void TheEventsStartPopupComesWithTheOffersAndItsButtonOpensTheEventsSlot()
		{
			GameBoot.StartReturningPlayer();
			// An event whose popup's button opens its slot (the Social event's opens the tournament selection); its popup is asked for on
			// the next frame, and the jump in time readies the hourly wheel again.
			SetClock(JackpotLiveOpsSlotsTests.Angel);
			Program.Wait(0.1f);
			TimeManager.Instance.CreateTimer("LuckySpinTimerId", 3600);
			string slotID = State.LiveOps.SlotID;
			Type popup = LiveOpsController.Instance.EventStartPopupID;
			Assert.NotNull(popup);
			// The offers show it when the player, holding a day of the city's income, comes back to the lobby.
			ProfileHelper.AddSoftCurrency(1000);
			Program.Wait(3f);
			ScreenHolder.Instance.CloseAllPopups();
			GameBoot.Click("_CityButton");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityBuilderScreenView>(), 5f));
			GameBoot.Click("_SlotsButton");
			Assert.True(GameBoot.RunUntil(() => ScreenHolder.Instance._openedPopups.Any(p => p.Screen != null && p.Screen.GetType() == popup && p.Screen.gameObject.activeInHierarchy), 5f), Program.Screen());
			Assert.Null(LiveOpsController.Instance.EventStartPopupID);
			Program.Wait(1f);
			GameBoot.Click("m_Button");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
			Assert.Equal(slotID, LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
		}

		[Fact]
		public void ProgressCountsInTheEventsSlotAndAtItsEndTheNextEventComesAndTheSlotGetsTheEndPopup()
		{
			GameBoot.StartToMainMenu();
			SetClock(new DateTime(2040, 1, 10, 12, 0, 0));
			var profile = UserModel.Instance.UserProfileVo;
			// A hit on the devil outside its slot is not the event's progress.
			profile.DevilHPCurrent--;
			Program.Wait(1f);
			Assert.Equal(0f, State.LiveOps.Progress);
			EngineLoop.RunInput(() => LiveOpsTile()._PlayButton.CLICK.Dispatch());
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
			Program.Wait(1f);
			Assert.Equal(1f / AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX, State.LiveOps.Progress);

			// 20 hours on, the Devil event is over: the Angel event starts and the open Devil slot ends.
			EngineLoop.RunFrame(20 * 3600f);
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LiveOpsEndPopup>(), 5f));
			Assert.Equal("SlotDefAngel", State.LiveOps.SlotID);
			Assert.Equal(new DateTime(2040, 1, 14, 8, 0, 0), LiveOpsController.Instance.End);
			Assert.Equal(0f, State.LiveOps.Progress);
			Assert.Equal(AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX, profile.DevilHPCurrent);
			GameBoot.Click("m_Button");
			Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f));
			Assert.Equal("SlotDefAngel", LiveOpsTile()._SlotId);
		}

		[Fact]
		public void TheRemindersAreScheduledAheadOfTheEventsEnd()
		{
			GameBoot.StartToMainMenu();
			SetClock(new DateTime(2040, 1, 3, 12, 0, 0));
			// The reminders are renewed every two minutes; the Angel event ends on 5 January at 8:00, in 44 hours.
			EngineLoop.RunFrame(120f);
			Program.Wait(0.1f);
			var scheduled = UTNotifications.Manager.Instance.Scheduled;
			foreach (var (id, hours, text) in new[] {
				(LiveOpsController.NOTIFICATION_24H_ID, 20, "Only one day left to finish Heaven slot!Come and play now!"),
				(LiveOpsController.NOTIFICATION_14H_ID, 30, "Last chance to enjoy Heaven slot! Play now!"),
				(LiveOpsController.NOTIFICATION_2H_ID, 42, "Last chance to enjoy Heaven slot! Play now!"),
				(LiveOpsController.NOTIFICATION_START, 44, "New Event is here! Play now!") })
			{
				var reminder = Assert.Single(scheduled, n => n.Id == id);
				Assert.Equal(text, reminder.Text);
				Assert.InRange((reminder.TriggerAt - DateTime.Now).TotalSeconds, hours * 3600 - 130, hours * 3600 - 110);
			}
		}

		[Fact]
		public void TheTournamentPaysItsPrizeAndTheNextStartsWithinTheSocialEvent()
		{
			GameBoot.StartToMainMenu();
			// 20 minutes before the Social event ends, on 8 January at 8:00.
			SetClock(new DateTime(2040, 1, 8, 7, 40, 0));
			Assert.Equal("SlotDefSocial", LiveOpsTile()._SlotId);
			var social = SocialManager.Instance();
			var junior = SocialDefinitions.ETournamentType.JUNIOR;
			string timer = social.GetTargetTimerId(junior);
			// The player joined the junior tournament and topped it, as the Social slot's spins count.
			social.AddPlayerBet(10000);
			social.AddPlayerValue(1000000000);
			// One second is left, as the slot's ticks record it.
			TimeManager.Instance.CreateTimer(timer, 1f);
			social.GetTournaments()[junior].SetRemainingTime(1f);
			long credits = ProfileHelper.GetSoftCurrency();

			Assert.True(RunWall(() => GameBoot.IsShown<SocialWinPopupView>(), 15f), Program.Screen());
			long prize = social.GetJackpotForPlayer(social.GetTournaments()[junior], social.GetTournaments()[junior].players.Find(p => p.IsRealPlayer()));
			Assert.True(prize > 0);
			GameBoot.Click("CloseListButton");
			Assert.True(GameBoot.RunUntil(() => Program.FindActive("CollectButton") != null, 6f));
			GameBoot.Click("CollectButton");
			Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits + prize, 5f));

			// The next junior tournament runs until 30 seconds before the event's end.
			Assert.True(RunWall(() => TimeManager.Instance.IsRunning(timer), 15f));
			Assert.InRange((TimeManager.Instance.GetTimerInfo(timer)._ExpirateDateTime - new DateTime(2040, 1, 8, 7, 59, 30)).TotalSeconds, -5, 5);
		}

		[Fact]
		public void ARenewedTournamentsBackgroundUpdateStartsItsPlayersFromTheFirstStep()
		{
			GameBoot.StartToMainMenu();
			var social = RenewTheJuniorTournament();
			var junior = SocialDefinitions.ETournamentType.JUNIOR;
			// The selection's background tick simulates what has elapsed of the new tournament: nothing yet.
			social.UpdateTournament(junior, true);
			Assert.All(social.GetTournaments()[junior].players, p => Assert.InRange(p.GetStep(), 0, 1));
		}

		[Fact]
		public void AfterALogOutTheNextTournamentStillStarts()
		{
			GameBoot.StartToMainMenu();
			GameBoot.RunUntil(() => false, 2f);
			ServiceJobsTests.ClickThrough("MenuButton", GameBoot.IsShown<OptionsPopupView>);
			GameBoot.Click("FacebookButton");
			Assert.True(GameBoot.RunUntil(() => !UserModel.Instance.UserProfileVo.IsAnonymous, 20f), Program.Screen());
			GameBoot.RunUntil(() => false, 2f);
			ServiceJobsTests.ClickThrough("FacebookButton", GameBoot.IsShown<LogOutPopupView>);
			GameBoot.Click("YesButton");
			Assert.True(GameBoot.RunUntil(() => UserModel.Instance.UserProfileVo.IsAnonymous && !GameBoot.IsShown<LogOutPopupView>(), 20f), Program.Screen());

			// The anonymous session's profile has no tournament history yet.
			RenewTheJuniorTournament();
		}

		/// <summary>Ends the junior tournament two days before the Social event's end, so the one the game renews runs its whole length.</summary>
		static SocialManager RenewTheJuniorTournament()
		{
			SetClock(new DateTime(2040, 1, 6, 8, 0, 0));
			var social = SocialManager.Instance();
			var junior = SocialDefinitions.ETournamentType.JUNIOR;
			TimeManager.Instance.RemoveTimer(social.GetTargetTimerId(junior));
			social.ResetIfFinishedAndClaimed(junior, false);
			Assert.True(TimeManager.Instance.IsRunning(social.GetTargetTimerId(junior)));
			return social;
		}

		/// <summary>Runs frames of game time in step with the wall clock, which the tournaments' ticks follow.</summary>
		internal static bool RunWall(Func<bool> condition, float seconds)
		{
			for (var t = 0f; t < seconds; t += 0.1f)
			{
				if (condition()) return true;
				System.Threading.Thread.Sleep(100);
				Program.Wait(0.1f);
			}
			return condition();
		}
	}
}

/*
 * Plays the game end to end from the lobby: saving the profile and game state to PlayerPrefs and
 * the cloud database, the remote config, blocking while offline, sessions across a loss of focus,
 * the lobby's tiles and the Sizzling slot's spins, wins, autoplay and bets. Time passes only
 * through Program.Wait, EngineLoop.RunFrame and GameBoot.RunUntil. Player actions go in through
 * EngineLoop.RunInput, GameBoot.Click or console commands given to Program.Run. Most tests begin
 * with GameBoot.StartToMainMenu, and the Sizzling tests share OpenSizzling, Press and Shown,
 * forcing each spin's outcome through LevelEngineBoss before pressing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.checkUpdate;
using Assets.Main.src.app.loadGame;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.options;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.utils;
using Assets.Main.src.app;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.sizzling;
using Assets.Main.src.game;
using Firebase.Database;
using GameHost;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Saving, remote config, connectivity, focus, the lobby and the shared slot flow.</summary>
    public class LobbyJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit calls this after every test. It puts reachability back to the LAN value, which one
        /// test sets to NotReachable, and resets EngineLoop for the next test.
        /// </summary>
        public void Dispose()
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EngineLoop.Reset();
        }

        /// <summary>
        /// Reads the raw JSON stored at a database path. The continuation sets json and then done,
        /// and RunUntil drives frames for up to one second until done is true; if the read hasn't
        /// finished by then, the result is null.
        /// </summary>
        static string Cloud(string path)
        {
            string json = null;
            var done = false;
            FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().ContinueWith(t => { json = t.Result.GetRawJsonValue(); done = true; });
            GameBoot.RunUntil(() => done, 1f);
            return json;
        }

        [Fact]
        public void ProfileChangesAreSavedLocallyAndToTheCloudEachSecond()
        {
            GameBoot.StartToMainMenu();
            // Each 1.1 s wait spans just over one second, long enough for one of the once-a-second
            // saves the test checks for.
            Program.Wait(1.1f);
            // The expected balance is taken before the add, so it is the old balance plus 777.
            var coins = ProfileHelper.GetSoftCurrency() + 777;
            ProfileHelper.AddSoftCurrency(777);
            GameModel.Instance._GameState.DoubleUpCounter = 5;
            GameModel.Instance.Save();
            Program.Wait(1.1f);

            var local = JObject.Parse(PlayerPrefs.GetString("UserProfileVo"));
            var cloud = JObject.Parse(Cloud("users/" + UserModel.Instance.GetCurrentUserId()));
            Assert.Equal(coins, (long)local["SoftCurrency"]);
            Assert.Equal(coins, (long)cloud["SoftCurrency"]);
            // The cloud copy carries the in-memory profile's version, so it holds the latest save
            // and not an older one.
            Assert.Equal(UserModel.Instance.UserProfileVo.Version, (long)cloud["Version"]);
            Assert.Equal(5, (int)JObject.Parse(PlayerPrefs.GetString("GameState"))["DoubleUpCounter"]);
        }

        [Fact]
        public void AChangeWithoutAVersionBumpIsNotSaved()
        {
            GameBoot.StartToMainMenu();
            Program.Wait(1.1f);
            // Writing the field directly leaves the profile's version as it was, so two seconds
            // later the stored profile still has the old balance. After SaveProfile the new
            // balance is stored within 1.1 s.
            UserModel.Instance.UserProfileVo.SoftCurrency = 123456;
            Program.Wait(2f);
            Assert.NotEqual(123456, (long)JObject.Parse(PlayerPrefs.GetString("UserProfileVo"))["SoftCurrency"]);
            UserModel.Instance.SaveProfile();
            Program.Wait(1.1f);
            Assert.Equal(123456, (long)JObject.Parse(PlayerPrefs.GetString("UserProfileVo"))["SoftCurrency"]);
        }

        [Fact]
        public void RemoteConfigGivesTheBuiltInConfigAndSignalsEachFetch()
        {
            GameBoot.StartToMainMenu();
            // Serialising both configs compares every field at once. After start-up the current
            // config equals the built-in default.
            var expected = JsonConvert.SerializeObject(ServerConfingVO.GetDefaultConfig());
            Assert.Equal(expected, JsonConvert.SerializeObject(ServerModel.Instance.CurrentServerConfig));
            var changed = 0;
            ServerModel.Instance.SignalServerConfigChanged.AddListener(() => changed++);
            // The fetch starts as player input, and RunUntil gives it up to one second to signal.
            // Exactly one signal comes, the config stays the default, and the default asks for no
            // update window.
            EngineLoop.RunInput(() => UserModel.Instance.FirebaseScript.FetchData());
            GameBoot.RunUntil(() => changed > 0, 1f);
            Assert.Equal(1, changed);
            Assert.Equal(expected, JsonConvert.SerializeObject(ServerModel.Instance.CurrentServerConfig));
            Assert.False(UpdateMediator.Instance.TryToShowUpdateVersionWindow());
        }

        [Fact]
        public void AServerConfigReplacesTheDefaultsWholeAndABrokenOneKeepsThem()
        {
            GameBoot.StartToMainMenu();
            var model = ServerModel.Instance;
            var changed = 0;
            model.SignalServerConfigChanged.AddListener(() => changed++);
            // A config is taken whole and not merged with the defaults, so a field it lacks, such
            // as ServerAdsConfig, becomes null. Its required version of 100000 makes the update
            // window show.
            model.UpdateConfig("{\"Version\":99,\"UpdateRequiredVersion\":100000}");
            Assert.Equal(99, model.CurrentServerConfig.Version);
            Assert.Null(model.CurrentServerConfig.ServerAdsConfig);
            Assert.True(UpdateMediator.Instance.TryToShowUpdateVersionWindow());
            // Unparseable JSON brings back the built-in defaults rather than keeping the previous
            // config. It still signals, so two changes are counted.
            model.UpdateConfig("{broken");
            Assert.Equal(JsonConvert.SerializeObject(ServerConfingVO.GetDefaultConfig()), JsonConvert.SerializeObject(model.CurrentServerConfig));
            Assert.Equal(2, changed);
        }

        [Fact]
        public void OfflineForTenSecondsBlocksTheGameUntilTheNetworkComesBack()
        {
            GameBoot.StartToMainMenu();
            Program.Run("net off");
            Assert.True(GameBoot.RunUntil(() => !InternetChecker.Instance.IsInternetAvailable, 2.5f));
            // Ten seconds offline: after detection (at most 2.5 s) plus 8 s, the blocking popup is
            // still absent, and it must then appear within 5 s.
            Program.Wait(8f);
            Assert.False(GameBoot.IsShown<AllwaysOnlinePopupView>());
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<AllwaysOnlinePopupView>(), 5f));
            GameBoot.Click("TryAgainButton");

            Program.Run("net on");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<AllwaysOnlinePopupView>(), 3f));
            // Once the network is back the popup goes and the main menu is still showing.
            Assert.True(GameBoot.IsShown<MainMenuScreenView>());

            // A popup that the blocking popup hid beneath it is shown again.
            GameBoot.Click("MenuButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<OptionsPopupView>(), 3f));
            Program.Run("net off");
            // The 15 s limit covers the detection delay plus the ten offline seconds before the
            // popup shows above the options popup.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<AllwaysOnlinePopupView>(), 15f));
            Program.Run("net on");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<AllwaysOnlinePopupView>(), 3f));
            Assert.True(GameBoot.IsShown<OptionsPopupView>());
        }

        [Fact]
        public void StartingOfflineShowsTheLoginScreenAndGoesOnWhenOnline()
        {
            // A fresh data directory means no stored profile, and the network is off before the
            // scene is created. The game therefore stops on the login screen without initialising
            // the profile, and restoring reachability lets it go on to the main menu.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", GameBoot.NewDataDir());
            EngineLoop.Reset();
            Application.internetReachability = NetworkReachability.NotReachable;
            Program.CreateScene();
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LoadGameLoginScript>(), 10f));
            Assert.False(MainContextBootstrap.Instance._isProfileInitialized);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 20f));
        }

        /// <summary>Sends the app to the background for SECONDS (one long frame, as a device resumes) and gives the
        /// session length that the next screen's analytics event reports.</summary>
        static int SessionSecondsAfterBeingAway(float seconds)
        {
            // The focus-lost timer must be running before the time away passes. The captured log
            // then covers regaining focus, 2.5 s, opening the credits popup and 0.5 s more.
            Program.Run("focus off");
            Assert.True(TimeManager.Instance.IsRunning("ApplicationFocusLostTimerId"));
            EngineLoop.RunFrame(seconds);
            var log = GameBoot.Capture(() =>
            {
                Program.Run("focus on");
                Program.Wait(2.5f);
                EngineLoop.RunInput(() => ScreenHolder.Instance.ShowScreen<CreditsPopupView>());
                Program.Wait(0.5f);
            });
            // The pattern takes session_duration from the screen_open event whose screen_id
            // contains Credits. On a miss, the assert prints the whole captured log.
            var match = Regex.Match(log.ToString(), @"screen_open screen_id=\S*Credits\S*,.* session_duration=(\d+)");
            Assert.True(match.Success, log.ToString());
            return int.Parse(match.Groups[1].Value);
        }

        [Fact]
        public void ComingBackAfterTenMinutesStartsAVirtualSession()
        {
            GameBoot.StartToMainMenu();
            // 610 s is past ten minutes, so a new session starts. Its length is only the seconds
            // since focus came back (2.5 + 0.5 s of waits, with room up to 4), and the focus-lost
            // timer has expired.
            Assert.InRange(SessionSecondsAfterBeingAway(610f), 0, 4);
            Assert.True(TimeManager.Instance.IsExpired("ApplicationFocusLostTimerId"));
        }

        [Fact]
        public void ComingBackWithinTenMinutesKeepsTheSession()
        {
            GameBoot.StartToMainMenu();
            // 300 s is within ten minutes, so the session goes on. Its length includes the 300 s
            // away plus the time before, which keeps it under 400, and the timer is still running.
            Assert.InRange(SessionSecondsAfterBeingAway(300f), 300, 400);
            Assert.True(TimeManager.Instance.IsRunning("ApplicationFocusLostTimerId"));
        }

        [Fact]
        public void TheLobbyDrawsATileForEachSlotAndLocksThoseAboveThePlayersLevel()
        {
            GameBoot.StartToMainMenu();
            // Live-ops tiles are left out, and the remaining tiles must match the 16 classic
            // definitions one for one, in the same order.
            var tiles = Tiles().Where(t => t.GetComponent<LiveOpsGameItem>() == null).ToList();
            // The classic slots have tiles of their own; the live-ops slots come through the live-ops tile.
            var classic = SlotsFactory.GetDefinitions().Where(d => d._Category == ESlotCategory.Classic).ToList();
            Assert.Equal(16, classic.Count);
            Assert.Equal(classic.Select(d => d._SlotId), tiles.Select(t => t._SlotId));
            Assert.Equal(classic.Select(d => d._Tittle), tiles.Select(t => t._TittleText.text));
            Assert.Equal(classic.Select(d => d._LevelNeed.ToString()), tiles.Select(t => t._NeedLevelText.text));
            // The lock badge shows only where the needed level is above 1, which is the level a
            // fresh player has, as the level bar's text confirms.
            Assert.Equal(classic.Select(d => d._LevelNeed > 1), tiles.Select(t => t._NeedLevel.activeSelf));
            Assert.Equal("1", ListaTopScript.Instace.LevelBarScrip.LevelText.text);
        }

        /// <summary>Sizzling's shipped outcome that pays MULTIPLIER bets (0: a loss).</summary>
        static WinPrototypeVo Sizzling(float multiplier) { return ClassicSlotsTests.Shipped(Prefabs.LevelSizzling, multiplier); }

        static List<SlotGameItem> Tiles() { return GameBoot.Tiles(); }

        /// <summary>Starts the game, gives the player level 6 and opens Sizzling from its lobby tile.</summary>
        static SizzlingEngine OpenSizzling(long extraCredits = 0)
        {
            GameBoot.StartToMainMenu();
            // The level is set straight on the profile. At the starting level the Sizzling tile
            // opens the need-level popup instead, as the locked-slot test shows.
            UserModel.Instance.UserProfileVo.PlayerLevel = 6;
            ProfileHelper.AddSoftCurrency(extraCredits);
            // The tile is pressed by dispatching its play button's CLICK signal inside RunInput,
            // as player input.
            EngineLoop.RunInput(() => Tiles().First(t => t._SlotId == "SlotDefSizzling")._PlayButton.CLICK.Dispatch());
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 3f));
            Program.Wait(0.5f);
            return (SizzlingEngine)LevelScreenView.Instance.CurrentLevelEngine;
        }

        /// <summary>
        /// Lists the visible symbols reel by reel. Item 0 of each reel is skipped and the next
        /// three are taken, giving 15 types in the same column-by-column order as a
        /// WinPrototypeVo's SymbolTypes, so the two compare directly.
        /// </summary>
        static List<int> Shown(SizzlingEngine engine)
        {
            return new[] { engine.Valec1, engine.Valec2, engine.Valec3, engine.Valec4, engine.Valec5 }
                .SelectMany(v => v._valecItems.Skip(1).Take(3).Select(i => i._type)).ToList();
        }

        [Fact]
        public void OpeningSizzlingFromTheLobbyShowsItsReelsAtTheLastBet()
        {
            // Standard error is redirected while the slot opens so that any logged exception can
            // be found. The finally block puts it back even if opening throws.
            var errors = new System.IO.StringWriter();
            var stderr = Console.Error;
            Console.SetError(errors);
            SizzlingEngine engine;
            try { engine = OpenSizzling(); }
            finally { Console.SetError(stderr); }
            Assert.DoesNotContain("Exception", errors.ToString());
            // One bottom bar: the one that the level screen gives the engine.
            Assert.Single(Program.Screen().Split('\n'), line => line.Trim() == "SpinButton [button]");
            // The reels start on one of the level's losses.
            Assert.Contains(WinPrototypes.Instance.SlotsData[Prefabs.LevelSizzling].LosePrototypes, loss => loss.SymbolTypes.SequenceEqual(Shown(engine)));
            // Opening counts once in the slot's stats, and the engine starts at the bet stored in
            // the game state, which the bottom bar shows formatted.
            Assert.Equal(1, ProfileHelper.GetSlotsStats("SlotDefSizzling").OpenGame);
            Assert.Equal(engine.Bet, GameModel.Instance._GameState.CurrentSelectedBet);
            Assert.Equal(StringHelper.FormatCurrency(engine.Bet), engine.ListaBot.BetText.text);
        }

        [Fact]
        public void ALockedSlotAsksForItsLevelInstead()
        {
            GameBoot.StartToMainMenu();
            EngineLoop.RunInput(() => Tiles().First(t => t._SlotId == "SlotDefSizzling")._PlayButton.CLICK.Dispatch());
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<NeedLevelPopupView>(), 2f));
            // No engine is loaded when the level check turns the player away.
            Assert.Null(LevelScreenView.Instance.CurrentLevelEngine);
        }

        /// <summary>
        /// Presses spin through the CLICK signal of the spin button's SaveMouseDown, as input. The
        /// same press collects a pending win instead of spinning, as the win test shows.
        /// </summary>
        static void Press(SizzlingEngine engine)
        {
            EngineLoop.RunInput(() => engine.ListaBot.SpinButtonScript.GetComponent<SaveMouseDown>().CLICK.Dispatch());
        }

        [Fact]
        public void ASpinTakesTheBetAddsExperienceFillsThePiggyAndStopsOnTheChosenOutcome()
        {
            var engine = OpenSizzling();
            var coins = ProfileHelper.GetSoftCurrency();
            var experience = UserModel.Instance.UserProfileVo.ExperienceTotal;
            var piggy = PiggyBankHelper.GetCreditsInPiggy();
            var ended = 0;
            engine.OnSpinEnd.AddListener(() => ended++);
            // The next spin's outcome is forced through LevelEngineBoss; Sizzling(0) is a losing
            // one.
            LevelEngineBoss.Instance.WinPrototype = Sizzling(0);
            Press(engine);
            // The bet leaves the balance at the press, before the reels stop.
            Assert.Equal(coins - engine.Bet, ProfileHelper.GetSoftCurrency());
            Assert.True(GameBoot.RunUntil(() => ended == 1, 5f));
            Assert.Equal(Sizzling(0).SymbolTypes, Shown(engine));
            Assert.True(UserModel.Instance.UserProfileVo.ExperienceTotal > experience);
            Assert.True(PiggyBankHelper.GetCreditsInPiggy() > piggy);
            Assert.Equal(1, ProfileHelper.GetSlotsStats("SlotDefSizzling").Spins);
            // A loss pays nothing, so the balance ends where the press left it.
            Assert.Equal(coins - engine.Bet, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void AWinningLineIsCountedShownAndPaidOnCollect()
        {
            var engine = OpenSizzling();
            var coins = ProfileHelper.GetSoftCurrency();
            var ended = 0;
            engine.OnSpinEnd.AddListener(() => ended++);
            // The level's outcome of 4 bets: three cherries on the middle row (line 0).
            LevelEngineBoss.Instance.WinPrototype = Sizzling(4);
            Press(engine);
            Assert.True(GameBoot.RunUntil(() => ended == 1, 6f));
            var line = Assert.Single(engine._vyherneKombinacie);
            Assert.Equal(0, line._lineNumber);
            Assert.Equal(SizzlingSymbols.Ceresna, line._symbolType);
            // Positions are (reel, row), so these are the first three reels on row 1.
            Assert.Equal(new[] { new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(2, 1) }, line._winningPositions);
            Assert.Equal(4 * engine.Bet, engine.TotalWin);
            Assert.Equal(4 * engine.Bet, engine.CurrentWin);
            Program.Wait(0.5f);
            Assert.Equal("$" + (4 * engine.Bet).ToString("N0"), engine.ListaBot.WinText.Text.text);
            // The win isn't paid yet: until the player presses again, the balance stays at coins
            // minus the bet.
            Assert.Equal(coins - engine.Bet, ProfileHelper.GetSoftCurrency());

            // This press collects rather than spins. With coins C and bet B the balance goes from
            // C − B to C − B + 4B = C + 3B, the current win drops to 0 and the engine is idle.
            Press(engine);
            Program.Wait(1.5f);
            Assert.Equal(coins + 3 * engine.Bet, ProfileHelper.GetSoftCurrency());
            Assert.Equal(0, engine.CurrentWin);
            Assert.False(engine.IsBusy());
        }

        [Fact]
        public void ScattersPayAnywhereBeforeTheLinesAndALinePaysItsLongestRun()
        {
            OpenSizzling();
            var data = WinPrototypes.Instance.SlotsData["Levels/Sizzling"];
            var wins = new List<WinLineVo>();
            // WinCounter is set to the slot's reel size before CalculateWin runs.
            WinCounter.Init(data.SlotStettings.Size);
            // Reels read column by column, three rows each: three scatters (9) and four sevens on the middle row.
            WinCounter.CalculateWin(new WinPrototypeVo { SymbolTypes = { 9, 7, 1, 2, 7, 9, 1, 7, 3, 9, 7, 6, 1, 2, 3 } }, LevelEngine.Instance.Lines, data.SymbolPayTables, wins);
            Assert.Equal(2, wins.Count);
            Assert.Equal(new[] { -1, 0 }, wins.Select(w => w._lineNumber));
            Assert.Equal(new[] { new Vector2Int(0, 0), new Vector2Int(1, 2), new Vector2Int(3, 0) }, wins[0]._winningPositions);
            Assert.Equal(2f, wins[0]._betWinMultiplier);
            Assert.Equal(4, wins[1]._winningPositions.Count);
            Assert.Equal(200f, wins[1]._betWinMultiplier);
        }

        [Fact]
        public void HoldingSpinPlaysOnUntilThePlayerPressesAgain()
        {
            var engine = OpenSizzling();
            var coins = ProfileHelper.GetSoftCurrency();
            LevelEngineBoss.Instance.WinPrototype = Sizzling(0);
            // The hold command presses the spin button with argument 2 and answers with text
            // starting "held". A held press turns autospin on, and the later click turns it off.
            Assert.StartsWith("held", Program.Run("hold ListaBot(Clone)/SpinButtonScript/SpinButton 2"));
            Assert.True(engine.IsAutoSpin);
            Program.Wait(5f);
            var spins = ProfileHelper.GetSlotsStats("SlotDefSizzling").Spins;
            Assert.True(spins >= 2, "spins: " + spins);
            GameBoot.Click("ListaBot(Clone)/SpinButtonScript");
            Assert.False(engine.IsAutoSpin);
            Program.Wait(4f);
            // A spin already running when autospin stops may still finish, so at most one more is
            // counted. Every spin was a loss, so the balance fell by one bet per spin.
            Assert.InRange(ProfileHelper.GetSlotsStats("SlotDefSizzling").Spins, spins, spins + 1);
            Assert.Equal(coins - ProfileHelper.GetSlotsStats("SlotDefSizzling").Spins * engine.Bet, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void AutoplayStopsWhenTheCreditsNoLongerCoverTheBet()
        {
            var engine = OpenSizzling();
            // With 2B + 1 credits, two losing spins leave 1 credit, less than the bet, so autoplay
            // stops after exactly two spins.
            ProfileHelper.SetSoftCurrency(2 * engine.Bet + 1);
            LevelEngineBoss.Instance.WinPrototype = Sizzling(0);
            EngineLoop.RunInput(() => engine.StartAutoSpin());
            Assert.True(GameBoot.RunUntil(() => !engine.IsAutoSpin, 12f));
            Assert.Equal(2, ProfileHelper.GetSlotsStats("SlotDefSizzling").Spins);
            Assert.Equal(1, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void BetButtonsStepThroughTheBetListAndTheChoiceIsStored()
        {
            var engine = OpenSizzling();
            var bets = ProfileHelper.BetInfo.BetListAll;
            var first = engine.Bet;
            // Plus steps to the next entry of the full bet list, and just over a second later the
            // choice is found saved in the game state.
            GameBoot.Click("ListaBot(Clone)/BetPlusButton/BlusBetBonusButton");
            Assert.Equal(bets[bets.IndexOf(first) + 1], engine.Bet);
            Assert.Equal(StringHelper.FormatCurrency(engine.Bet), engine.ListaBot.BetText.text);
            Program.Wait(1.1f);
            Assert.Equal(engine.Bet, (long)JObject.Parse(PlayerPrefs.GetString("GameState"))["CurrentSelectedBet"]);
            GameBoot.Click("ListaBot(Clone)/BetMinusButton");
            Assert.Equal(first, engine.Bet);
        }

        [Fact]
        public void BetsWrapAroundAtBothEndsAndMaxBetTakesTheLevelsTopBet()
        {
            var engine = OpenSizzling();
            var info = ProfileHelper.BetInfo;
            Assert.Equal(info.MinBet, engine.Bet);
            // The first open starts at the lowest bet. Minus wraps from there to MaxSuperBet and
            // plus wraps back to MinBet, while SetMaxBet takes MaxBet, not MaxSuperBet, and stores
            // it as the selected bet.
            EngineLoop.RunInput(() => engine.BetMinusButtonClick());
            Assert.Equal(info.MaxSuperBet, engine.Bet);
            EngineLoop.RunInput(() => engine.BetPlusButtonClick());
            Assert.Equal(info.MinBet, engine.Bet);
            EngineLoop.RunInput(() => engine.SetMaxBet());
            Assert.Equal(info.MaxBet, engine.Bet);
            Assert.Equal(info.MaxBet, GameModel.Instance._GameState.CurrentSelectedBet);
        }

        [Fact]
        public void TheFirstOpenBetsTheLevelBetNearestToAShareOfTheCreditsTheHigherOnATie()
        {
            // 10000 credits x 0.025 = 250, as far from 200 as from 300.
            var engine = OpenSizzling(8000);
            // The tie at 250 is settled upward to 300, and after this automatic choice the game
            // state's auto-set flag is off.
            Assert.Equal(300, engine.Bet);
            Assert.False(GameModel.Instance._GameState.CanAutoSetbetOnStart);
        }
    }
}

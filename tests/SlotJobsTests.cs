/*
 * Plays whole slot sessions through the game host and checks credits, popups and profile state as
 * a player would meet them. Most tests boot to the main menu, open a slot and force the next
 * outcome through LevelEngineBoss.Instance.WinPrototype before pressing spin. They then advance
 * game time with Program.Wait or GameBoot.RunUntil and click buttons by name. Spin, Collect,
 * OpenSizzling and OpenGamble hold the shared steps. The credit checks follow one rule: credits
 * before the spin, minus the bet, plus what was collected. Outside free or feature spins,
 * Sizzling's bet is 50 throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.screens.doubleWinCardsPopup;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.rateUsPopup;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.winPopup;
using Assets.Main.src.game.engines;
using Assets.Main.src.game.engines.multiplay81;
using Assets.Main.src.game.engines.chipRunner;
using Assets.Main.src.game.engines.lucky;
using Assets.Main.src.game.engines.sizzlingJackpot;
using Assets.Main.src.app.screens.jackpot.popups;
using Assets.Main.src.app;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.sizzling;
using GameHost;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SlotJobsTests : IDisposable
    {
        /// <summary>
        /// Reset after each test, so one test's engine state never reaches the next.
        /// </summary>
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>Reels read column by column, three symbols each; the middle row is line 0.</summary>
        static WinPrototypeVo Reels(params int[] symbols) { return new WinPrototypeVo { SymbolTypes = symbols.ToList() }; }

        /// <summary>Sizzling's shipped outcome that pays MULTIPLIER bets (0: a loss).</summary>
        static WinPrototypeVo Sizzling(float multiplier) { return ClassicSlotsTests.Shipped(Prefabs.LevelSizzling, multiplier); }

        /// <summary>Starts the game and opens Sizzling from the lobby's catalogue as SlotGameItem.OpenSlot does.</summary>
        static SizzlingEngine OpenSizzling(bool start = true)
        {
            // Pass false when the caller has already booted, for example through
            // StartPastTheWelcomeBonus, so that state is not replaced.
            if (start) GameBoot.StartToMainMenu();
            ProfileHelper.LastLevelUpInfo = new LevelUpVo(); // a session's level-up state, as a new process has it
            EngineLoop.RunInput(() => SlotGameItem.OpenSlot("SlotDefSizzling"));
            // Gives the level screen up to 5 seconds of game time to appear, otherwise the test
            // fails here.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>(), 5f));
            // IsType both asserts the engine type and returns it cast, so callers get a
            // SizzlingEngine.
            return Assert.IsType<SizzlingEngine>(LevelScreenView.Instance.CurrentLevelEngine);
        }

        /// <summary>Runs until the spin's reels have stopped and its win, if any, is being shown.</summary>
        static void Spin(LevelEngine engine, WinPrototypeVo outcome, float seconds = 2.5f)
        {
            // The outcome is set before the click, so the spin that the click starts uses it
            // instead of a random draw.
            LevelEngineBoss.Instance.WinPrototype = outcome;
            EngineLoop.RunInput(engine.SpinButtonClick);
            // Callers pass a longer wait when the win's display must also have started.
            Program.Wait(seconds);
        }

        /// <summary>A press of spin while a win waits collects it, as the player does.</summary>
        static void Collect(LevelEngine engine)
        {
            // Presses spin up to 8 times, giving each press 2 seconds to free the engine. A single
            // win can need several presses, one to stop the counting and one to take the popup.
            for (int i = 0; i < 8 && engine.IsBusy(); i++)
            {
                EngineLoop.RunInput(engine.SpinButtonClick);
                GameBoot.RunUntil(() => !engine.IsBusy(), 2f);
            }
            // Still busy after 8 presses means the win could not be collected, so the test fails.
            Assert.False(engine.IsBusy());
        }

        [Fact]
        public void Multiplay81PaysEveryWayAcrossTheFourReelsWithJokersDoubling()
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(SlotsFactory.SlotDefMultiplay);
            long credits = ProfileHelper.GetSoftCurrency();
            // The level's outcome of 4 bets: grapes on reels 1 and 3 and a joker on reel 2, one way of three: 2 x bet, doubled by the joker.
            Spin(engine, ClassicSlotsTests.Shipped(Prefabs.LevelMultiplay81, 4));
            // Checked before collecting; TotalWinMultiplier holds the spin's multiplier of the
            // bet.
            Assert.Equal(4f, engine.TotalWinMultiplier);
            Collect(engine);
            // Worked through: with a bet of 50, the balance ends 50 lower for the stake and 200
            // higher for the win, a net gain of 150.
            Assert.Equal(credits - engine.Bet + engine.Bet * 4, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void ChipRunnerChipsOnTheMiddleLineStartTheWheelWhosePrizeIsAddedToTheWin()
        {
            GameBoot.StartToMainMenu();
            var engine = (ChipRunnerEngine)GameBoot.OpenFromTile(SlotsFactory.SlotDefChipRunner);
            long credits = ProfileHelper.GetSoftCurrency();
            // The game's debug switch asks the level's data for its feature outcome: three chips on the middle line pay 2 x bet and start the wheel.
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelFeatureHru);
            // Four seconds cover the reels stopping and the wheel becoming ready.
            Program.Wait(4f);
            Assert.Equal(2f, engine.TotalWinMultiplier);
            // Every reel's item at index 2 must be of type 8 or 9.
            Assert.All(engine.Cylinders(), reel => Assert.Contains(reel._valecItems[2]._type, new[] { 8, 9 }));
            ClassicSlotsTests.PlayTheWheel(engine);
            // The prize is what the wheel added on top of the 2 x bet line win. For example, at
            // bet 50 a CurrentWin of 600 leaves a prize of 500, which is 10 x bet.
            long prize = engine.CurrentWin - engine.Bet * 2;
            // The prize must be one of these multiples of the bet.
            Assert.Contains(prize / engine.Bet, new long[] { 5, 10, 15, 20, 30, 40 });
            Collect(engine);
            Assert.Equal(credits - engine.Bet + engine.Bet * 2 + prize, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void LuckyScattersGiveTenFeatureSpinsThatCostNothingAndEndInTheFinalWinWindow()
        {
            GameBoot.StartToMainMenu();
            var engine = Assert.IsType<LuckyEngine>(GameBoot.OpenFromTile(SlotsFactory.SlotDefLucky));
            long credits = ProfileHelper.GetSoftCurrency();
            // The debug switch takes the level's feature outcome (-1, flagged 1002): three scatters (10) and no line, ten feature spins.
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelFeatureHru);
            Program.Wait(4f);
            // The scatter outcome must have granted exactly ten feature spins.
            Assert.Equal(10, engine._featureSpins);
            // Only the triggering spin's stake has been taken, and nothing has been paid yet.
            Assert.Equal(credits - engine.Bet, ProfileHelper.GetSoftCurrency());
            // This press opens the feature window, and its ButtonCollectSpin starts the feature
            // spins.
            EngineLoop.RunInput(engine.SpinButtonClick);
            Assert.True(GameBoot.RunUntil(() => engine.LuckyFeautureGamesWindowsScript.ButtonCollectSpin.IsInteractable(), 3f));
            GameBoot.Click("ButtonCollectSpin");
            // Up to 60 seconds, pressing spin whenever the button accepts input, until the feature
            // spin counter reaches 0.
            for (int i = 0; i < 60 && engine._featureSpins > 0; i++)
            {
                Program.Wait(1f);
                if (engine.ListaBot.SpinButtonScript.SpinButton.IsInteractable()) EngineLoop.RunInput(engine.SpinButtonClick);
            }
            Assert.Equal(0, engine._featureSpins);
            Assert.True(GameBoot.RunUntil(() => engine.LuckyFeautureGamesWindowsScript.ButtonCollectWin.IsInteractable(), 12f));
            // The balance is unchanged after all ten spins: they took no stake, and their wins are
            // held until the final window is collected.
            Assert.Equal(credits - engine.Bet, ProfileHelper.GetSoftCurrency());
            long win = engine.CurrentWin;
            Assert.True(win > 0);
            GameBoot.Click("ButtonCollectWin");
            Collect(engine);
            Assert.Equal(credits - engine.Bet + win, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void SizzlingJackpotWheelPrizeOfFreeSpinsIsPlayedAtTheWonBetWithoutCharge()
        {
            GameBoot.StartToMainMenu();
            // Extra credits, so the high bets of the jackpot slot can be paid.
            ProfileHelper.AddSoftCurrency(100000, "SHOP"); // the jackpot slot's bets start high
            var engine = JackpotLiveOpsSlotsTests.OpenSizzlingJackpot();
            long credits = ProfileHelper.GetSoftCurrency();
            // The level's shipped 2x outcome: three cherries on a V line.
            Spin(engine, engine.SlotData.WinPrototypes.Single(p => p.BetWinMultiplier == 2), 4f);
            Assert.Equal(engine.Bet * 2, engine.TotalWin);
            Collect(engine);
            Assert.Equal(credits - engine.Bet + engine.Bet * 2, ProfileHelper.GetSoftCurrency());
            // The high bet's experience brings a level-up, whose popup the player closes first.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelUpPopupView>(), 2f));
            GameBoot.Click("CloseButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<LevelUpPopupView>(), 4f));

            // A jackpot symbol with a full counter opens the wheel, as TryShowJackpot does.
            EngineLoop.RunInput(() => ScreenHolder.Instance.ShowScreen<JackpotMinorWheelPopUpView>(popup => popup.SetParams(engine.Bet, "SlotDefSizzlingJackpot")));
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<JackpotMinorWheelPopUpView>(), 2f));
            // One second for the popup to fill in its wheel items before they are read.
            Program.Wait(1f);
            var wheel = (JackpotMinorWheelPopUpView)ScreenHolder.Instance.GetScreenById<JackpotMinorWheelPopUpView>().Screen;
            // The wheel shows exactly one item for each tutorial minor definition, and each item
            // has text.
            Assert.Equal(AllDefinitions.JackpotSlot.GetJackpotMinorDefinitionListTutorial().Count, wheel._JackpotItemOnWheel.Length);
            Assert.All(wheel._JackpotItemOnWheel, item => Assert.NotEmpty(item._InfoText.text));
            GameBoot.Click("JackpotMinorWheelPopUp(Clone)/SpinButton");
            // The first minor wheel is the tutorial one: it always lands on 35 or 45 free games.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<JackpotFreeGanesWinPopUpView>(), 45f));
            Program.Wait(3f);
            GameBoot.Click("_Collect");
            var profile = UserModel.Instance.UserProfileVo;
            // The collected free games are stored on the profile, along with the bet they are
            // played at.
            Assert.Contains(profile.SizzlingJackpotFreeSpins, new[] { 35, 45 });
            Assert.Equal(engine.Bet, profile.SizzlingJackpotFreeSpinsBet);
            credits = ProfileHelper.GetSoftCurrency();
            int spins = profile.SizzlingJackpotFreeSpins;
            // ToList takes copies of the symbol lists, so any later change to the shipped lists
            // would show up in the comparison at the end.
            var shipped = engine.SlotData.WinPrototypes.Concat(engine.SlotData.LosePrototypes).Select(p => p.SymbolTypes.ToList()).ToList();
            // Up to 40 seconds, until three free games have been played.
            for (int i = 0; i < 40 && profile.SizzlingJackpotFreeSpins > spins - 3; i++)
            {
                Program.Wait(1f);
                // Free games draw their own outcomes; a big win's popup is collected as the player does.
                if (Program.FindActive("CollectButton") != null) GameBoot.Click("CollectButton");
                else if (engine.ListaBot.SpinButtonScript.SpinButton.IsInteractable()) EngineLoop.RunInput(engine.SpinButtonClick);
            }
            // Exactly three free games were used, one for each spin press that went through.
            Assert.Equal(spins - 3, profile.SizzlingJackpotFreeSpins);
            Assert.True(ProfileHelper.GetSoftCurrency() >= credits); // no stake is taken; wins and quiet level-ups only add
            // The free games turn reels 2 and 4 the other way on a copy: the level's outcomes stay as shipped.
            Assert.Equal(shipped, engine.SlotData.WinPrototypes.Concat(engine.SlotData.LosePrototypes).Select(p => p.SymbolTypes));
        }

        [Fact]
        public void BigWinPopupDoubledByAVideoPaysTheRoundedDoubleOnCollect()
        {
            var engine = OpenSizzling();
            // Raised to level 2 so the popup offers its video doubling.
            UserModel.Instance.UserProfileVo.PlayerLevel = 2; // videos are offered above level 1
            long credits = ProfileHelper.GetSoftCurrency();
            // A 10x outcome, 500 at bet 50, which brings up the big-win popup.
            Spin(engine, Sizzling(10), 1.8f);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<BigWinPopupView>(), 3f));
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("DoubleButton") != null, 10f));
            // 10 x 50 = 500, doubled by 1.2 and kept to two significant digits.
            Assert.Contains("DoubleButtonText \"600\"", Program.Screen());
            GameBoot.Click("DoubleButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<BigWinPopupView>(), 3f));
            // Both the total and the current win take the doubled, rounded amount.
            Assert.Equal(600, engine.TotalWin);
            Assert.Equal(600, engine.CurrentWin);
            Collect(engine);
            // Net gain of 550: the 50 stake is taken and 600 is paid.
            Assert.Equal(credits - 50 + 600, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void WinPopupFollowsTheMultiplierAndALevelOnePlayerGetsNoVideo()
        {
            // Pins the popup thresholds for Sizzling. 9 gets no popup and 19 a big win, so the
            // big-win start is at 19 or below. 20 gets a mega win and 40 a huge win.
            Assert.Null(AllDefinitions.Economy.GetWinPopup(typeof(SizzlingEngine), 9));
            Assert.Equal(typeof(BigWinPopupView), AllDefinitions.Economy.GetWinPopup(typeof(SizzlingEngine), 19));
            Assert.Equal(typeof(MegaWinPopupView), AllDefinitions.Economy.GetWinPopup(typeof(SizzlingEngine), 20));
            Assert.Equal(typeof(HugeWinPopupView), AllDefinitions.Economy.GetWinPopup(typeof(SizzlingEngine), 40));

            var engine = OpenSizzling();
            long credits = ProfileHelper.GetSoftCurrency();
            // 200 x bet, the huge-win popup; at level 1 it offers only Collect.
            Spin(engine, Sizzling(200), 1.8f);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<HugeWinPopupView>(), 3f));
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("CollectButton") != null, 12f));
            // A level 1 player gets only Collect, so no double button is shown.
            Assert.Null(Program.FindActive("DoubleButton"));
            GameBoot.Click("CollectButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<HugeWinPopupView>(), 3f));
            Collect(engine);
            // 50 x 200 = 10,000 is paid, a net gain of 9,950.
            Assert.Equal(credits - 50 + 50 * 200, ProfileHelper.GetSoftCurrency());
        }

        /// <summary>Opens the gamble on the win shown and waits until its first card is dealt.</summary>
        static DoubleWinCardsPopup OpenGamble()
        {
            // Clicks the risk button by its path in the screen hierarchy.
            GameBoot.Click("RiskButton/RiskButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<DoubleWinCardsPopup>(), 2f));
            var popup = ScreenHolder.Instance.GetScreenById<DoubleWinCardsPopup>().Screen as DoubleWinCardsPopup;
            // Guessing before a card is dealt would test nothing, so this waits until the first
            // card blinks.
            Assert.True(GameBoot.RunUntil(() => popup.CardsList[0]._isBlinking, 3f)); // the first card is dealt
            return popup;
        }

        [Fact]
        public void GambleOnRedDoublesTheWinWhenTheCardIsRedAndLosesItOtherwise()
        {
            var engine = OpenSizzling();
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(1), 4f);
            Assert.Equal(50, engine.CurrentWin);
            var popup = OpenGamble();
            // The counter is read first, so the assert below can check that one guess adds exactly
            // one.
            int counter = GameModel.Instance._GameState.DoubleUpCounter;
            GameBoot.Click("RedButton");
            Program.Wait(1f);
            // The card is drawn at random. Any type up to RED2 counts as red, and the expected
            // payout branches on it.
            bool red = popup.CardsList[0]._cardType <= CardItemScript.RED2;
            Assert.Equal(counter + 1, GameModel.Instance._GameState.DoubleUpCounter);
            // After a right guess, Collect has to be pressed to leave; after a wrong guess, the
            // popup closes by itself.
            if (red) GameBoot.Click("CollectButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<DoubleWinCardsPopup>(), 4f));
            // Closing the game collects what is left of the win, as DoubleUpComplete does.
            Assert.True(GameBoot.RunUntil(() => !engine.IsBusy(), 3f));
            // A red card pays the doubled 100, a net gain of 50. Otherwise the whole 50 win is
            // lost with the stake.
            Assert.Equal(credits - 50 + (red ? 100 : 0), ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void BackPressedWhileTheTakenGambleClosesPaysTheDoubledWinOnce()
        {
            // A returning player, past the first-spin tutorial that holds the back key.
            BonusShopJobsTests.StartPastTheWelcomeBonus();
            // The game is already booted past the welcome bonus, so OpenSizzling must not boot
            // again.
            var engine = OpenSizzling(false);
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(1), 4f);
            Assert.Equal(50, engine.CurrentWin);
            var popup = OpenGamble();
            LevelEngineBoss.Instance.RISK_ALWAYS_WIN = true; // the simulator's switch: every guess is right
            GameBoot.Click("RedButton");
            Program.Wait(1f);
            // The player takes the doubled win with the back key and presses it again while the popup slides away.
            Program.Run("key escape");
            Program.Run("key escape");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<DoubleWinCardsPopup>(), 4f));
            Assert.True(GameBoot.RunUntil(() => !engine.IsBusy(), 3f));
            // Three more seconds, so a second payout would have time to show up in the balance.
            Program.Wait(3f);
            // Paid exactly once: net gain 50. A double payment would show a gain of 150.
            Assert.Equal(credits - 50 + 100, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void GambleLadderDoublesFiveTimesAndItsTopRungIsRoundedUp()
        {
            var engine = OpenSizzling();
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(1), 4f);
            GameBoot.Click("RiskButton/RiskButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<DoubleWinCardsPopup>(), 2f));
            var popup = ScreenHolder.Instance.GetScreenById<DoubleWinCardsPopup>().Screen as DoubleWinCardsPopup;
            // 50 doubled four times, then the fifth rung 1,600 x 1.3 rounded to thousands.
            Assert.Equal(new[] { "$100", "$200", "$400", "$800", "$2,000" }, popup.WinItemList.Select(i => i.CoinsText.text));
            LevelEngineBoss.Instance.RISK_ALWAYS_WIN = true; // the simulator's switch: every guess is right
            for (int i = 0; i < 5; i++)
            {
                // Copied to a local, so each lambda captures its own card index rather than the
                // loop variable.
                int card = i;
                Assert.True(GameBoot.RunUntil(() => popup.CardsList[card]._isBlinking, 3f)); // the next card is dealt
                // With every guess right, five presses climb the whole ladder.
                GameBoot.Click("BlackButton");
            }
            // After the top rung, the popup closes by itself and pays out.
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<DoubleWinCardsPopup>(), 10f));
            Assert.True(GameBoot.RunUntil(() => !engine.IsBusy(), 3f));
            // Net gain of 1,950: the 50 stake is taken and the top rung of 2,000 is paid.
            Assert.Equal(credits - 50 + 2000, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void FreeSpinsCostNothingAddUpTheirWinsAndEndWithTheRewardPopup()
        {
            var engine = OpenSizzling();
            // Two free spins at bet 50 are granted before the first spin.
            ProfileHelper.FreeSpinsAdd("SlotDefSizzling", 2, 50, true);
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(1), 4f);
            // The spin used one of the two free spins.
            Assert.Equal(1, ProfileHelper.GetSlotsStats("SlotDefSizzling").FreeSpins);
            Collect(engine);
            // No stake was taken, so the balance rises by the full 50 win.
            Assert.Equal(credits + 50, ProfileHelper.GetSoftCurrency());
            // A losing spin that uses the last free spin.
            Spin(engine, Sizzling(0));
            Assert.False(ProfileHelper.FreeSpinsHasAny("SlotDefSizzling"));
            Assert.Equal(credits + 50, ProfileHelper.GetSoftCurrency());
            // The running total keeps the earlier 50 win after the spins run out, and the reward
            // popup shows it.
            Assert.Equal(50, ProfileHelper.FreeSpinsGetTotalWin("SlotDefSizzling"));
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<FreeSpinsRewardPopupView>(), 2f));
            // The claim button takes a moment to become usable.
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("ClaimButton").GetComponent<UnityEngine.UI.Button>().IsInteractable(), 4f));
            GameBoot.Click("ClaimButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<FreeSpinsRewardPopupView>(), 2f));
        }

        [Fact]
        public void FreeSpinsAddKeepsTheRunningTotalUntilTheSpinsAreUsedUp()
        {
            GameBoot.StartToMainMenu();
            ProfileHelper.FreeSpinsAdd("SlotDefSizzling", 1, 20, true);
            ProfileHelper.FreeSpinsAddWin("SlotDefSizzling", 70);
            ProfileHelper.FreeSpinsAdd("SlotDefSizzling", 3, 20, true);
            // Adding spins while some remain keeps the total of 70 that has built up so far.
            Assert.Equal(70, ProfileHelper.FreeSpinsGetTotalWin("SlotDefSizzling"));
            ProfileHelper.FreeSpinsAdd("SlotDefSizzling", -9, 20, false);
            // Taking away 9 from 4 spins leaves 0, not a negative count.
            Assert.Equal(0, ProfileHelper.GetSlotsStats("SlotDefSizzling").FreeSpins);
            ProfileHelper.FreeSpinsAdd("SlotDefSizzling", 1, 30, true);
            // Adding spins once the count is 0 starts over: the total returns to 0 and the bet
            // becomes the new 30.
            Assert.Equal(0, ProfileHelper.FreeSpinsGetTotalWin("SlotDefSizzling"));
            Assert.Equal(30, ProfileHelper.GetSlotsStats("SlotDefSizzling").FreeSpinBet);
        }

        [Fact]
        public void PaytableFromTheLobbyShowsPaysAtTheLevelsMaxBetAndInTheSlotAtItsBet()
        {
            GameBoot.StartToMainMenu();
            // The true argument also finds tiles on inactive objects, so the Sizzling tile is
            // found even when it is not showing.
            var tile = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<SlotGameItem>(true)).First(t => t._SlotId == "SlotDefSizzling");
            EngineLoop.RunInput(tile._MoreInfoButton.CLICK.Dispatch);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PayTablePopupView>(), 2f));
            var table = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<PayTableSizzling>()).Single();
            // The max bet that player level 1 allows for Sizzling.
            long maxBet = ProfileHelper.GetMaxBetByPlayerLevel(1, "SlotDefSizzling");
            // From the lobby, the Sedma3 row shows 1000 x the max bet. For example, a max bet of
            // 100 shows as $100,000.
            Assert.Equal(string.Format("${0:#,##0}", maxBet * 1000), table.Sedma3.CoinsText.text);
            GameBoot.Click("BackButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<PayTablePopupView>(), 2f));

            var engine = OpenSizzling(false);
            GameBoot.Click("ListaBot(Clone)/InfoButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<PayTablePopupView>(), 2f));
            table = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<PayTableSizzling>()).Single();
            // Inside the slot, the Citron1 row uses the current bet: at 50 it shows $200.
            Assert.Equal(string.Format("${0:#,##0}", engine.Bet * 4), table.Citron1.CoinsText.text);
        }

        [Fact]
        public void LevelUpAfterASpinShowsThePopupAndPaysTheReward()
        {
            var engine = OpenSizzling();
            var profile = UserModel.Instance.UserProfileVo;
            // One experience point short of level 2, so the spin's experience brings the level-up.
            profile.ExperienceCurrentLevel = ProfileHelper.GetExperienceNeedForNextLevel(1) - 1;
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(0));
            Assert.Equal(2, profile.PlayerLevel);
            long reward = ProfileHelper.LastLevelUpInfo.LevelUpReward;
            Assert.True(reward > 0);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelUpPopupView>(), 2f));
            GameBoot.Click("CloseButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<LevelUpPopupView>(), 4f));
            // The reward arrives after the popup closes, so this polls until the balance equals
            // the stake taken plus the reward.
            Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits - 50 + reward, 4f));
            // Level 2 is also saved under the key FACEBOOK_LOGIN_SKIP_LEVEL_ID.
            Assert.Equal(2, LocalStorage.Load<int>(AllDefinitions.FACEBOOK_LOGIN_SKIP_LEVEL_ID));
        }

        [Fact]
        public void LevelUpDoubledByAVideoPaysTwiceTheRewardAndRaisesTheBetToTheNewMax()
        {
            var engine = OpenSizzling();
            UserModel.Instance.UserProfileVo.ExperienceCurrentLevel = ProfileHelper.GetExperienceNeedForNextLevel(1) - 1;
            long credits = ProfileHelper.GetSoftCurrency();
            Spin(engine, Sizzling(0));
            long reward = ProfileHelper.LastLevelUpInfo.LevelUpReward;
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("DoubleButton") != null, 2f));
            GameBoot.Click("DoubleButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<LevelUpPopupView>(), 4f));
            Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetSoftCurrency() == credits - 50 + 2 * reward, 4f));
            // After the level-up, the bet is raised to the new level's max bet.
            Assert.Equal(ProfileHelper.BetInfo.MaxBet, engine.Bet);
        }

        [Fact]
        public void RateUsComesAfterAWinOnceFourMinutesHavePassedAndRatingIsCounted()
        {
            var engine = OpenSizzling();
            Spin(engine, Sizzling(1), 4f);
            Collect(engine);
            Assert.False(GameBoot.IsShown<RateUsPopupView>());
            // 25 frames of 10 seconds each, 250 seconds in total, which passes the four-minute
            // gap.
            for (int i = 0; i < 25; i++) EngineLoop.RunFrame(10f);

            Spin(engine, Sizzling(1), 4f);
            Collect(engine);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<RateUsPopupView>(), 2f));
            // The click's output is captured to check that a store page is opened through OpenURL.
            var output = GameBoot.Capture(() => GameBoot.Click("RateButton"));
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.slots", output.ToString());
            Assert.Equal(1, UserModel.Instance.UserProfileVo.RateUsDialogRated);
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<RateUsPopupView>(), 2f));
            // Once the player has rated, the dialog can no longer be shown.
            Assert.False(RateUsMediator.Instance.CanRateUse());
        }

        [Fact]
        public void RateUsLaterCountsAShowAndWaitsFiveMinutes()
        {
            GameBoot.StartToMainMenu();
            // Runs 250 seconds, so the dialog is allowed to show.
            for (int i = 0; i < 25; i++) EngineLoop.RunFrame(10f);
            EngineLoop.RunInput(() => Assert.True(RateUsMediator.Instance.TryShowRateDialog()));
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<RateUsPopupView>(), 2f));
            GameBoot.Click("LaterButton");
            Assert.Equal(1, UserModel.Instance.UserProfileVo.RateUsDialogShowCount);
            Assert.False(RateUsMediator.Instance.CanRateUse());
            // 31 frames of 10 seconds each, 310 seconds in total, which passes the five-minute
            // wait after Later.
            for (int i = 0; i < 31; i++) EngineLoop.RunFrame(10f);
            Assert.True(RateUsMediator.Instance.CanRateUse());
        }
    }

    static class EngineExtensions
    {
        /// <summary>
        /// Reads the engine's Cylinders field by name through GameBoot.Field, so the tests can see
        /// each reel's items.
        /// </summary>
        public static List<ValecScript> Cylinders(this LevelEngine engine)
        {
            return GameBoot.Field<List<ValecScript>>(engine, "Cylinders");
        }
    }
}

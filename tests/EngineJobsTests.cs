using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.miniGames.kosiky;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines;
using Assets.Main.src.game.engines.angel;
using Assets.Main.src.game.engines.deepSea;
using Assets.Main.src.game.engines.devil;
using Assets.Main.src.game.engines.goldRoyal;
using Assets.Main.src.game.engines.jewellery;
using Assets.Main.src.game.engines.jokerStrong;
using Assets.Main.src.game.engines.megaJoker;
using Assets.Main.src.game.engines.tigers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GameBoot;

namespace Tests
{
    public class EngineJobsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        [Fact]
        public void JokerStrongJokerInTheCentreRunsTheFeatureGameAndPaysItsWin()
        {
            GameBoot.StartToMainMenu();
            var engine = Assert.IsType<JokerStrongEngine>(GameBoot.OpenFromTile(SlotsFactory.SlotDefJokerStrong));
            // The debug switch takes a feature outcome of the level's data (-1 or -2): a joker on the centre cell starts the
            // feature, the joker walks 14 cells and each step pays the lines it makes.
            long before = ProfileHelper.GetSoftCurrency();
            bool ended = false;
            engine.OnSpinEnd.AddListener(() => ended = true);
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelFeatureHru);
            Press("ButtonCollectSpin");
            Assert.True(engine.IsFeatureSpin);
            // Each step's lines are shown in turn, some seconds each.
            Press("ButtonCollectWin", 180f);
            Assert.True(GameBoot.RunUntil(() => ended, 2f));
            Assert.True(engine.TotalWin > 0);
            Collect(engine);
            Assert.Equal(before - engine.Bet + engine.TotalWin, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void TigersEyeOnTheTwentiethCatchPaysTheJackpotAndClearsIt()
        {
            GameBoot.StartToMainMenu();
            var engine = Assert.IsType<TigersEngine>(GameBoot.OpenFromTile(SlotsFactory.SlotDefTigers));
            var profile = UserModel.Instance.UserProfileVo;
            profile.TigersJackpot = 1000;
            profile.TigersJackpotCounter = 19;
            // The eye counter runs out on this spin: the level's data gives an outcome flagged 1004, whose three scatter
            // tigers catch a tiger eye; the debug switch asks it for one that pays 2 bets.
            profile.TigersEyeNextCounter = 1;
            LevelEngineBoss.Instance._testNasobok = 2;
            long before = ProfileHelper.GetSoftCurrency();
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelNasobok);
            Press("ButtonCollectJackpot", 15f);
            Collect(engine);
            // Every spin adds a tenth of the bet to the jackpot; the twentieth eye pays it out and starts over.
            Assert.Equal(before - engine.Bet + 2 * engine.Bet + 1000 + engine.Bet / 10, ProfileHelper.GetSoftCurrency());
            Assert.Equal(0, profile.TigersJackpot);
            Assert.Equal(0, profile.TigersJackpotCounter);
            Assert.False(engine.IsBusy());
        }

        [Fact]
        public void MegaJokerScattersOpenTheFruitBasketGameWhichPaysTheChosenFruit()
        {
            GameBoot.StartToMainMenu();
            var engine = Assert.IsType<MegaJokerEngine>(GameBoot.OpenFromTile(SlotsFactory.SlotDefMegaJoker));
            // The debug switch takes the level's scatter outcome (flagged 1002, no line) and names its fruit (parameter
            // 1000): 50 = the fifth, worth 50 bets.
            long before = ProfileHelper.GetSoftCurrency();
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelFeatureHru);
            Press("ButtonCollectSpin", 10f);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MiniGameMegaJokerPopupView>(), 2f));
            var popup = ScreenHolder.Instance.GetScreenById<MiniGameMegaJokerPopupView>().Screen.GetComponent<MiniGameMegaJokerPopupView>();
            // The player picks baskets until the third fruit of the winning kind shows.
            for (int basket = 0; popup.BasketList.Any(b => b.interactable); basket++)
                GameBoot.Click("BasketList" + basket);
            Press("_winClaimButton", 20f, popup);
            Assert.Equal(engine.Bet * 50, engine.CurrentWin);
            Collect(engine);
            Assert.Equal(before - engine.Bet + engine.Bet * 50, ProfileHelper.GetSoftCurrency());
        }

        [Fact]
        public void GoldRoyalJokerOnTheFirstReelHoldsTheSecondAndPaysTheJokerLine()
        {
            GameBoot.StartToMainMenu();
            var engine = (GoldRoyalEngine)GameBoot.OpenFromTile(SlotsFactory.SlotDefGoldRoyal);
            // The level's outcome of 9 bets: the bottom row shows joker, 7, 7, a joker line of symbol 7.
            LevelEngineBoss.Instance.WinPrototype = ClassicSlotsTests.Shipped(Prefabs.LevelGoldRoyal, 9);
            var stops = new Dictionary<ValecScript, float>();
            foreach (var reel in new[] { engine.Valec1, engine.Valec2 })
                reel.SignalRotationFinished.AddListener(r => stops[r] = Time.time);
            long before = Spin(engine);
            Assert.True(stops[engine.Valec2] - stops[engine.Valec1] >= 2f);
            Assert.Equal(engine.Bet * 9, engine.TotalWin);
            Collect(engine);
            Assert.Equal(before - engine.Bet + engine.Bet * 9, ProfileHelper.GetSoftCurrency());
        }

        /// <summary>Opens Devil with a rich player; every spin is handed the level's shipped duel outcome (-1) as the game's debug path hands one.</summary>
        static DevilEngine OpenDevil()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 30;
            var engine = JackpotLiveOpsSlotsTests.OpenLiveOps<DevilEngine>(JackpotLiveOpsSlotsTests.Devil);
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            LevelEngineBoss.Instance.WinPrototype = engine.SlotData.WinPrototypes.Single(p => p.BetWinMultiplier == -1);
            return engine;
        }

        /// <summary>Throws the dice in the duel popup and takes the result with OK.</summary>
        static void Duel()
        {
            Until(() => GameBoot.IsShown<DevilPlayView>(), 5f, "duel");
            GameBoot.Click("PlayButton");
            Until(() => GameHost.Program.Run("click OkButton").StartsWith("clicked"), 30f, "duel result");
            Until(() => !GameBoot.IsShown<DevilPlayView>(), 2f, "duel closed");
        }

        [Fact]
        public void DevilDuelComesOnTheFifthSpinAndAWonDuelTakesADevilLife()
        {
            var engine = OpenDevil();
            var profile = UserModel.Instance.UserProfileVo;
            int lives = profile.DevilHPCurrent;
            // Before the fifth spin three devils are turned into a loss; the fifth spin brings them.
            for (int spin = 1; spin < 5; spin++)
            {
                Spin(engine);
                Assert.False(profile.DevilBankrotMiniGame);
            }
            long jackpot = profile.DevilJackpot;
            long before = ProfileHelper.GetSoftCurrency();
            engine.SpinButtonClick();
            Assert.Equal(before - engine.Bet, ProfileHelper.GetSoftCurrency());
            Assert.True(profile.DevilJackpot > jackpot);
            Until(() => GameBoot.IsShown<DevilPlayView>(), 15f, "duel");
            Assert.True(profile.DevilBankrotMiniGame);
            // The first duels of a player are won (onboarding).
            Duel();
            Assert.Equal(lives - 1, profile.DevilHPCurrent);
            Assert.False(profile.DevilBankrotMiniGame);
        }

        [Fact]
        public void DevilLostDuelTakesABankrotThatFeedsTheJackpot()
        {
            var engine = OpenDevil();
            var profile = UserModel.Instance.UserProfileVo;
            // Past the onboarding wins, the devil wins the first duel he has not won yet.
            profile.DevilPlayerTotalWins = AllDefinitions.DevilSlot.DEVIL_ONBOARDING_WINS;
            profile.DevilDevilTotalWins = 0;
            for (int spin = 1; spin <= 5; spin++) Spin(engine);
            int lives = profile.DevilHPCurrent;
            long jackpot = profile.DevilJackpot;
            long credits = ProfileHelper.GetSoftCurrency();
            Duel();
            long bankrot = credits - ProfileHelper.GetSoftCurrency();
            Assert.True(bankrot >= (long)(AllDefinitions.DevilSlot.DEVIL_MIN_BANKROT_BET_MULTIPLIER * engine.Bet) - ProfileHelper.BetInfo.MinBet, bankrot.ToString());
            Assert.Equal(jackpot + (long)(bankrot * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU), profile.DevilJackpot);
            Assert.Equal(lives, profile.DevilHPCurrent);
            Assert.Equal(1, profile.DevilDevilTotalWins);
        }

        [Fact]
        public void AngelFifthLineOfASymbolPaysItsMiniWinAndTheEighthSymbolOpensTheMysticBox()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 30;
            var engine = JackpotLiveOpsSlotsTests.OpenLiveOps<AngelEngine>(JackpotLiveOpsSlotsTests.Angel);
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            var profile = UserModel.Instance.UserProfileVo;
            // Symbol 2 has four of its five lines; seven of the eight symbols are collected.
            profile.AngelCollectedLines.Single(l => l.SymbolType == 2).CollectedLines.AddRange(new[] { 0, 1, 2, 4 });
            profile.AngelJackpotCollectedSymbols.AddRange(new[] { 1, 3, 4, 5, 6, 7, 8 });
            profile.AngelJackpot = 123456;
            // The level's shipped 2x outcome with three 2s on the rising diagonal (line 3: cells 2, 4 and 6).
            LevelEngineBoss.Instance.WinPrototype = engine.SlotData.WinPrototypes.Single(p => p.BetWinMultiplier == 2 && new[] { 2, 4, 6 }.All(i => p.SymbolTypes[i] == 2));
            Spin(engine);
            Assert.Equal(2 * engine.Bet, engine.TotalWin);
            long minBet = ProfileHelper.BetInfo.MinBet;
            long jackpot = (long)Math.Round((double)profile.AngelJackpot / minBet) * minBet;
            long credits = ProfileHelper.GetSoftCurrency();
            engine.SpinButtonClick();
            // The line win, then the symbol's mini win (5 x its pay), then the mystic box with the jackpot.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<AngelMysticBoxView>(), 30f));
            Assert.Equal(credits + 2 * engine.Bet + 10 * engine.Bet, ProfileHelper.GetSoftCurrency());
            Assert.Empty(profile.AngelCollectedLines.Single(l => l.SymbolType == 2).CollectedLines);
            Assert.Empty(profile.AngelJackpotCollectedSymbols);
            Assert.Equal(0, profile.AngelJackpot);
            GameBoot.Click("OpenBoxButton");
            // The box's opening clip shows the counter and the collect button when it ends.
            var box = ScreenHolder.Instance.GetScreenById<AngelMysticBoxView>().Screen.GetComponent<AngelMysticBoxView>();
            Assert.True(GameBoot.RunUntil(() => box.CollectButton.gameObject.activeInHierarchy, 3f));
            Assert.True(box._TextHelper.gameObject.activeInHierarchy);
            GameHost.Program.Wait(11f);
            Assert.Equal("$" + jackpot.ToString("N0"), box._TextHelper.Text.text);
            GameBoot.Click("CollectButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 3f));
            Assert.Equal(credits + 12 * engine.Bet + jackpot, ProfileHelper.GetSoftCurrency());
        }
    }
}

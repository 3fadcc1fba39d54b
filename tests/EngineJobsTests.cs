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
using Assets.Main.src.game.engines.jokerPlus2;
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

        /// <summary>Starts the game and opens the level as SlotGameItem.OpenSlot does, with a definition built as SlotsFactory builds one.</summary>
        static T Open<T>(string slotId, string level, string payTable, ELinesDefinitions lines, int width, int height) where T : LevelEngine
        {
            GameBoot.StartToMainMenu();
            // A player well into the game: a few spins do not level up, so no level-up reward mixes into the credits checked.
            UserModel.Instance.UserProfileVo.PlayerLevel = 30;
            return GameBoot.OpenLevel<T>(slotId, level, payTable, lines, width, height);
        }

        [Fact]
        public void JokerPlus2SpinsToThePrototypeAndPays()
        {
            var engine = Open<JokerPlus2Engine>(SlotsFactory.SlotDefJokerPlus2, Prefabs.LevelJokerPlus2, Prefabs.PayTableJokerPlus2, ELinesDefinitions.Lines5, 3, 3);
            // The middle row shows 5, joker, 5: a joker line of symbol 5 pays 6 times the bet.
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { IsWin = true, SymbolTypes = { 1, 5, 2, 3, 9, 4, 6, 5, 7 } };
            long before = Spin(engine);
            Assert.Equal(engine.Bet * 6, engine.TotalWin);
            Assert.Equal(new[] { 5, 9, 5 }, new[] { engine.Valec1, engine.Valec2, engine.Valec3 }.Select(c => c._valecItems[2]._type));
            Collect(engine);
            Assert.Equal(before - engine.Bet + engine.Bet * 6, ProfileHelper.GetSoftCurrency());
        }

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

        /// <summary>
        /// Spins TRIGGER, takes the free spins from the start window, plays SPINS free spins on FREEBOARD and collects the end window;
        /// checks that free spins take no bet and that their summed win is paid on collect.
        /// </summary>
        static void FreeGame(LevelEngine engine, List<int> trigger, List<int> freeBoard, int spins, string startButton, string endButton, bool freeSpinsFromData = false)
        {
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { SymbolTypes = trigger };
            long before = ProfileHelper.GetSoftCurrency();
            engine.SpinButtonClick();
            Press(startButton, 10f);
            long afterTrigger = ProfileHelper.GetSoftCurrency();
            Assert.Equal(before - engine.Bet, afterTrigger);
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { IsWin = true, SymbolTypes = freeBoard };
            // An engine that draws its free spins from the level's win data (absent here) finds only this board there.
            if (freeSpinsFromData)
            {
                engine.SlotData.LosePrototypes = new List<WinPrototypeVo> { LevelEngineBoss.Instance.WinPrototype };
                engine.SlotData.WinPrototypes = engine.SlotData.WinExpectations.SelectMany(e => e.MultiplierChanceList)
                    .Select(m => new WinPrototypeVo { IsWin = true, BetWinMultiplier = (float)m.Multiplier, SymbolTypes = freeBoard }).ToList();
            }
            for (int spin = 1; spin < spins; spin++)
            {
                Spin(engine);
                Assert.True(engine.IsFeatureSpin);
            }
            engine.SpinButtonClick();
            Press(endButton, 30f);
            Assert.Equal(afterTrigger, ProfileHelper.GetSoftCurrency());
            long won = engine.CurrentWin;
            Assert.True(won > 0);
            Collect(engine);
            Assert.Equal(afterTrigger + won, ProfileHelper.GetSoftCurrency());
        }

        [Theory]
        [InlineData(SlotsFactory.SlotDefHunters, Prefabs.LevelHunters, Prefabs.PayTableHunters)]
        [InlineData("SlotDefHuntersV2", Prefabs.LevelHuntersV2, Prefabs.PayTableHuntersV2)]
        public void HuntersThreeScattersGiveTenFreeSpinsPaidAtTheEnd(string slotId, string level, string payTable)
        {
            var engine = Open<LevelEngine>(slotId, level, payTable, ELinesDefinitions.Lines10, 5, 3);
            // Three scatters (12); the free spins land on a row of oranges (5).
            FreeGame(engine, new List<int> { 1, 12, 2, 3, 4, 5, 2, 12, 1, 4, 5, 6, 12, 1, 3 },
                new List<int> { 1, 5, 2, 3, 5, 4, 2, 5, 1, 4, 5, 6, 6, 5, 3 }, 10, "ButtonCollectSpin", "ButtonCollectWin");
        }

        [Fact]
        public void JewelleryThreeJokersGiveFiveFreeSpinsPaidAtTheEnd()
        {
            var engine = Open<JewelleryEngine>(SlotsFactory.SlotDefJewellery, Prefabs.LevelJewellery, Prefabs.PayTableJewellery, ELinesDefinitions.Lines81, 4, 3);
            // Three jokers (8) anywhere; the free spins land on a row of symbol 5.
            FreeGame(engine, new List<int> { 1, 8, 2, 3, 4, 5, 8, 1, 2, 6, 8, 3 },
                new List<int> { 1, 5, 2, 3, 5, 4, 2, 5, 1, 4, 5, 6 }, 5, "ButtonCollectSpin", "ButtonCollectWin", true);
        }

        [Fact]
        public void DeepSeaThreeScattersGiveTenFreeSpinsPaidAtTheEnd()
        {
            var engine = Open<DeepSeaEngine>(SlotsFactory.SlotDefDeepSea, Prefabs.LevelDeepSea, Prefabs.PayTableDeepSea, ELinesDefinitions.Lines10, 5, 3);
            FreeGame(engine, new List<int> { 1, 10, 2, 3, 4, 5, 2, 10, 1, 4, 5, 6, 10, 1, 3 },
                new List<int> { 1, 5, 2, 3, 5, 4, 2, 5, 1, 4, 5, 6, 6, 5, 3 }, 10, "CollectSpinsButton", "CollectWinButton");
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
            var engine = Open<GoldRoyalEngine>(SlotsFactory.SlotDefGoldRoyal, Prefabs.LevelGoldRoyal, Prefabs.PayTableGoldRoyal, ELinesDefinitions.Lines5, 3, 3);
            // The middle row shows joker, 7, 7: a joker line of symbol 7 pays 9 bets.
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { IsWin = true, SymbolTypes = { 1, 9, 2, 3, 7, 4, 6, 7, 5 } };
            var stops = new Dictionary<ValecScript, float>();
            foreach (var reel in new[] { engine.Valec1, engine.Valec2 })
                reel.SignalRotationFinished.AddListener(r => stops[r] = Time.time);
            long before = Spin(engine);
            Assert.True(stops[engine.Valec2] - stops[engine.Valec1] >= 2f);
            Assert.Equal(engine.Bet * 9, engine.TotalWin);
            Collect(engine);
            Assert.Equal(before - engine.Bet + engine.Bet * 9, ProfileHelper.GetSoftCurrency());
        }

        /// <summary>Opens Devil with a rich player and the level's data (absent here): one loss and one devil layout, the duel outcome (-1).</summary>
        static DevilEngine OpenDevil(List<int> devils)
        {
            var engine = Open<DevilEngine>(SlotsFactory.SlotDefDevil, Prefabs.LevelDevil, Prefabs.PayTableDevil, ELinesDefinitions.Lines5, 3, 3);
            // The first open in a session shows the devil's rules.
            if (GameBoot.RunUntil(() => GameBoot.IsShown<EnterToDevilView>(), 1f)) GameBoot.Click("OkeyButton");
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            engine.SlotData.LosePrototypes = new List<WinPrototypeVo> { new WinPrototypeVo { SymbolTypes = { 1, 2, 3, 4, 5, 6, 7, 8, 1 } } };
            engine.SlotData.WinPrototypes = new List<WinPrototypeVo> { new WinPrototypeVo { BetWinMultiplier = -1, SymbolTypes = devils } };
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { SymbolTypes = devils };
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
            var engine = OpenDevil(new List<int> { 9, 1, 2, 3, 4, 9, 9, 5, 6 });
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
            var engine = OpenDevil(new List<int> { 9, 1, 2, 3, 4, 9, 9, 5, 6 });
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
            var engine = Open<AngelEngine>(SlotsFactory.SlotDefAngel, Prefabs.LevelAngel, Prefabs.PayTableAngel, ELinesDefinitions.Lines5, 3, 3);
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            var profile = UserModel.Instance.UserProfileVo;
            // Symbol 2 has four of its five lines; seven of the eight symbols are collected.
            profile.AngelCollectedLines.Single(l => l.SymbolType == 2).CollectedLines.AddRange(new[] { 1, 2, 3, 4 });
            profile.AngelJackpotCollectedSymbols.AddRange(new[] { 1, 3, 4, 5, 6, 7, 8 });
            profile.AngelJackpot = 123456;
            // The middle row (line 0) shows three 2s.
            LevelEngineBoss.Instance.WinPrototype = new WinPrototypeVo { IsWin = true, SymbolTypes = { 1, 2, 3, 4, 2, 5, 6, 2, 7 } };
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
            var box = ScreenHolder.Instance.GetScreenById<AngelMysticBoxView>().Screen.GetComponent<AngelMysticBoxView>();
            EngineLoop.RunInput(box.CollectButton.onClick.Invoke);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 3f));
            Assert.Equal(credits + 12 * engine.Bet + jackpot, ProfileHelper.GetSoftCurrency());
        }
    }
}

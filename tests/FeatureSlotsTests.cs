using System;
using System.Linq;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Lucky, JokerStrong, MegaJoker and Tigers from their lobby tiles, on the data each level ships (Resources/&lt;Level&gt;/).</summary>
    public class FeatureSlotsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>Presses spin and runs until the spin has ended, collecting a big win's popup as the player does.</summary>
        static void SpinAsThePlayer(LevelEngine engine)
        {
            bool ended = false;
            Action end = () => ended = true;
            engine.OnSpinEnd.AddListener(end);
            EngineLoop.RunInput(engine.SpinButtonClick);
            GameBoot.Until(() =>
            {
                if (!ended && Program.FindActive("CollectButton") != null) Program.Run("click CollectButton");
                return ended;
            }, 30f, "spin end");
            engine.OnSpinEnd.RemoveListener(end);
        }

        [Theory]
        [InlineData(SlotsFactory.SlotDefLucky)]
        [InlineData(SlotsFactory.SlotDefJokerStrong)]
        [InlineData(SlotsFactory.SlotDefMegaJoker)]
        [InlineData(SlotsFactory.SlotDefTigers)]
        public void ASlotFromItsTileSpinsOnItsOwnDataUntilAWinAndPaysWhatItsReelsShow(string slotId)
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(slotId);
            // The draw is seeded: no spin before the first win starts a feature (the features have their own tests).
            UnityEngine.Random.InitState(1);
            for (int spin = 0; spin < 50; spin++)
            {
                long before = ProfileHelper.GetSoftCurrency();
                SpinAsThePlayer(engine);
                // The reels show the outcome that the level's data gave the spin, reel by reel, top to bottom.
                var outcome = GameBoot.Field<WinPrototypeVo>(engine, "LastPrototype");
                Assert.Equal(outcome.SymbolTypes, engine.Cylinders().SelectMany(c => c._valecItems.Skip(1).Take(c._valecItems.Count - 2)).Select(i => i._type));
                if (engine.TotalWin == 0) continue;
                Assert.Equal((long)(engine.Bet * (decimal)outcome.BetWinMultiplier), engine.TotalWin);
                GameBoot.Collect(engine);
                Assert.Equal(before - engine.Bet + engine.TotalWin, ProfileHelper.GetSoftCurrency());
                return;
            }
            Assert.Fail("no win in 50 spins");
        }

        [Fact]
        public void LevelsOpenWithTheirFeatureWindowsHiddenAndOnlyTheBottomBarsButtonsShowing()
        {
            foreach (var slotId in new[] { SlotsFactory.SlotDefChipRunner, SlotsFactory.SlotDefLucky, SlotsFactory.SlotDefJokerStrong, SlotsFactory.SlotDefMegaJoker, SlotsFactory.SlotDefTigers,
                SlotsFactory.SlotDefHunters, SlotsFactory.SlotDefHuntersV2, SlotsFactory.SlotDefJewellery, SlotsFactory.SlotDefDeepSea })
            {
                GameBoot.StartToMainMenu();
                var engine = GameBoot.OpenFromTile(slotId);
                // A feature's window shows itself, with its buttons, when the feature starts.
                Assert.Empty(engine.GetComponentsInChildren<Button>().Where(b => !b.transform.IsChildOf(engine.ListaBot.transform)).Select(b => slotId + " " + b.name));
            }
        }

        [Fact]
        public void TigersBonusOfFiveSpinsPaysThreeOutcomesFromItsTierRangeAndTwoLosses()
        {
            GameBoot.StartToMainMenu();
            var engine = Assert.IsType<TigersEngine>(GameBoot.OpenFromTile(SlotsFactory.SlotDefTigers));
            long credits = ProfileHelper.GetSoftCurrency();
            // The debug switch takes the level's bonus outcome (three bonus tigers, flagged 1002) from its data.
            EngineLoop.RunInput(LevelEngineBoss.Instance.ZadelFeatureHru);
            // Five spins in which all three scatter tigers turn wild.
            GameBoot.Press("FeatureGameStartButton5", 10f);
            for (int i = 0; i < 60 && !engine.FeatureGameScript.FeatureGameEndWindow.activeInHierarchy; i++)
            {
                Program.Wait(1f);
                if (engine.ListaBot.SpinButtonScript.SpinButton.IsInteractable()) EngineLoop.RunInput(engine.SpinButtonClick);
            }
            GameBoot.Press("ButtonCollectWin", 10f);
            // The spins draw three of the outcomes whose parameter 1009 puts their pay in this tier at 12 to 20 bets.
            long won = engine.CurrentWin;
            Assert.InRange(won, 36 * engine.Bet, 60 * engine.Bet);
            GameBoot.Collect(engine);
            Assert.Equal(credits - engine.Bet + won, ProfileHelper.GetSoftCurrency());
        }
    }
}

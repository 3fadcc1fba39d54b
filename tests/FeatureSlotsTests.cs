using System;
using System.Linq;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Tigers' bonus from its lobby tile, on the data the level ships (Resources/Tigers/).</summary>
    public class FeatureSlotsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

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

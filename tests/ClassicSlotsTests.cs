using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines.chipRunner;
using GameHost;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Slots whose features have tests of their own, from their lobby tiles, on the data each level ships (Resources/&lt;Level&gt;/).</summary>
    public class ClassicSlotsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>The shipped outcome of LEVEL that pays MULTIPLIER bets (0: a loss), as WinPrototypes.InitWinData loads it.</summary>
        internal static WinPrototypeVo Shipped(string level, float multiplier)
        {
            WinPrototypes.Instance.InitWinData(level);
            var data = WinPrototypes.Instance.SlotsData[level];
            return (multiplier == 0f ? data.LosePrototypes : data.WinPrototypes).First(p => p.BetWinMultiplier == multiplier);
        }

        /// <summary>The visible symbols, reel by reel, top to bottom: the form of an outcome's SymbolTypes.</summary>
        internal static List<int> Shown(LevelEngine engine)
        {
            return engine.Cylinders().SelectMany(c => c._valecItems.Skip(1).Take(c._valecItems.Count - 2).Select(i => i._type)).ToList();
        }

        /// <summary>Spins ChipRunner's feature wheel as the player does and claims its prize.</summary>
        internal static void PlayTheWheel(ChipRunnerEngine engine)
        {
            var wheel = engine.ChipRunnerFeatureGameScript;
            // The wheel comes up over the level and hides the bottom bar.
            Assert.True(GameBoot.RunUntil(() => !engine.ListaBot.gameObject.activeSelf, 8f));
            Assert.True(GameBoot.RunUntil(() => wheel.SpinButton.IsInteractable(), 3f));
            // Claim pays only once the wheel has turned.
            Assert.StartsWith("no active button", Program.Run("click ChipRunnerFeatureGameScript/ClaimButton"));
            GameBoot.Click("ChipRunnerFeatureGameScript/SpinButton");
            Program.Wait(9.5f); // the wheel turns for up to 6.4 s, then counts its prize up
            Assert.True(wheel.ClaimButton.IsInteractable());
            GameBoot.Click("ChipRunnerFeatureGameScript/ClaimButton");
            Assert.True(GameBoot.RunUntil(() => !wheel.gameObject.activeSelf, 3f));
        }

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
        [InlineData(SlotsFactory.SlotDefSizzling)]
        [InlineData(SlotsFactory.SlotDefChipRunner)]
        [InlineData(SlotsFactory.SlotDefMultiplay)]
        [InlineData(SlotsFactory.SlotDefJokerPlus2)]
        [InlineData(SlotsFactory.SlotDefGoldRoyal)]
        [InlineData(SlotsFactory.SlotDefLucky)]
        [InlineData(SlotsFactory.SlotDefJokerStrong)]
        [InlineData(SlotsFactory.SlotDefMegaJoker)]
        [InlineData(SlotsFactory.SlotDefTigers)]
        public void ASlotFromItsTileSpinsOnItsOwnDataUntilAWinAndPaysWhatItsReelsShow(string slotId)
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(slotId);
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            // The draw is seeded: no spin before the first win starts a feature window (the features have their own tests).
            UnityEngine.Random.InitState(1);
            for (int spin = 0; spin < 100; spin++)
            {
                long before = ProfileHelper.GetSoftCurrency();
                SpinAsThePlayer(engine);
                // The reels show the outcome that the level's data gave the spin.
                var outcome = GameBoot.Field<WinPrototypeVo>(engine, "LastPrototype");
                Assert.Equal(outcome.SymbolTypes, Shown(engine));
                if (engine.TotalWin == 0) continue;
                // ChipRunner's wheel adds its own prize (its test is in SlotJobsTests): the player plays it and spins on.
                if (engine is ChipRunnerEngine chipRunner && GameBoot.Field<bool>(engine, "_isChipChance"))
                {
                    PlayTheWheel(chipRunner);
                    GameBoot.Collect(engine);
                    continue;
                }
                Assert.Equal((long)(engine.Bet * (decimal)outcome.BetWinMultiplier), engine.TotalWin);
                GameBoot.Collect(engine);
                Assert.Equal(before - engine.Bet + engine.TotalWin, ProfileHelper.GetSoftCurrency());
                return;
            }
            Assert.Fail("no win in 100 spins");
        }
    }
}

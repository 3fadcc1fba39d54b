using System;
using System.Linq;
using Assets.Main.src.app;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.deepSea;
using Assets.Main.src.game.engines.jewellery;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Hunters, HuntersV2, DeepSea and Jewellery from their lobby tiles, on the data each level ships (Resources/&lt;Level&gt;/): base spins and the free games that scatters (Jewellery's jokers) start.</summary>
    public class FreeSpinSlotsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>A free game's start window has been asked for: scatters (jokers) landed.</summary>
        static bool StartPending(LevelEngine engine)
        {
            return GameBoot.Field<bool>(engine, engine is JewelleryEngine ? "_padolBonus" : "_padolScatterBonus");
        }

        /// <summary>
        /// Plays out, as the player does, the free game that the spin just pressed starts: takes the free spins from the start window
        /// (again when scatters land in a free spin), presses spin for each, collects the end window and then the win.
        /// Gives the free spins played, the free games started and the sum of the wins that the trigger and the free spins showed.
        /// </summary>
        static (int spins, int games, long won) PlayFreeGame(LevelEngine engine, string start, string end)
        {
            int spins = 0, games = 0, wins = 0, ends = 0;
            long won = 0;
            engine.OnSpinStart.AddListener(type => spins += type == LevelEngine.SpinType.FeaturedSpin ? 1 : 0);
            engine.OnFeatureStart.AddListener(() => games++);
            engine.OnWin.AddListener(win => { won += win.Win; wins++; });
            engine.OnSpinEnd.AddListener(() => ends++);
            var endButton = engine.GetComponentsInChildren<Button>(true).Single(b => b.name == end);
            GameBoot.Press(start, 20f);
            while (true)
            {
                int shown = wins, ended = ends;
                EngineLoop.RunInput(engine.SpinButtonClick);
                GameBoot.Until(() => ends > ended || wins > shown && (StartPending(engine) || endButton.gameObject.activeInHierarchy), 60f, "free spin");
                if (StartPending(engine)) GameBoot.Press(start, 10f);
                else if (endButton.gameObject.activeInHierarchy) break;
            }
            GameBoot.Press(end, 10f);
            GameBoot.Collect(engine);
            return (spins, games, won);
        }

        [Theory]
        [InlineData(SlotsFactory.SlotDefHunters)]
        [InlineData(SlotsFactory.SlotDefHuntersV2)]
        [InlineData(SlotsFactory.SlotDefDeepSea)]
        [InlineData(SlotsFactory.SlotDefJewellery)]
        public void ASlotFromItsTileSpinsOnItsOwnDataUntilAWinAndPaysWhatItsReelsShow(string slotId)
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(slotId);
            ProfileHelper.AddSoftCurrency(100 * engine.Bet);
            for (int spin = 0; spin < 100; spin++)
            {
                long before = ProfileHelper.GetSoftCurrency();
                bool ended = false;
                Action end = () => ended = true;
                engine.OnSpinEnd.AddListener(end);
                EngineLoop.RunInput(engine.SpinButtonClick);
                var outcome = GameBoot.Field<WinPrototypeVo>(engine, "LastPrototype");
                // A free game drawn on the way is played out (its own test is below).
                if (outcome.BetWinMultiplier < 0 || outcome.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0)
                {
                    engine.OnSpinEnd.RemoveListener(end);
                    bool deepSea = engine is DeepSeaEngine;
                    PlayFreeGame(engine, deepSea ? "CollectSpinsButton" : "ButtonCollectSpin", deepSea ? "CollectWinButton" : "ButtonCollectWin");
                    continue;
                }
                // A big win's popup is collected as the player does.
                GameBoot.Until(() =>
                {
                    if (!ended && Program.FindActive("CollectButton") != null) Program.Run("click CollectButton");
                    return ended;
                }, 30f, "spin end");
                engine.OnSpinEnd.RemoveListener(end);
                // The reels show the outcome that the level's data gave the spin, reel by reel, top to bottom.
                Assert.Equal(outcome.SymbolTypes, engine.Cylinders().SelectMany(c => c._valecItems.Skip(1).Take(3).Select(i => i._type)));
                if (engine.TotalWin == 0) continue;
                Assert.Equal((long)(engine.Bet * outcome.BetWinMultiplier), engine.TotalWin);
                GameBoot.Collect(engine);
                Assert.Equal(before - engine.Bet + engine.TotalWin, ProfileHelper.GetSoftCurrency());
                return;
            }
            Assert.Fail("no win in 100 spins");
        }

        [Theory]
        [InlineData(SlotsFactory.SlotDefHunters, Prefabs.LevelHunters, -20f, 10, "ButtonCollectSpin", "ButtonCollectWin")]
        [InlineData(SlotsFactory.SlotDefHuntersV2, Prefabs.LevelHuntersV2, -300f, 10, "ButtonCollectSpin", "ButtonCollectWin")]
        [InlineData(SlotsFactory.SlotDefDeepSea, Prefabs.LevelDeepSea, -1f, 10, "CollectSpinsButton", "CollectWinButton")]
        [InlineData(SlotsFactory.SlotDefJewellery, Prefabs.LevelJewellery, -2f, 8, "ButtonCollectSpin", "ButtonCollectWin")]
        public void ScattersStartFreeSpinsThatTakeNoBetAndPayTheirWinsAtTheEnd(string slotId, string level, float trigger, int freeSpins, string start, string end)
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(slotId);
            long before = ProfileHelper.GetSoftCurrency();
            // The level's own outcome for the trigger request (three scatters; four jokers on Jewellery), handed to the spin as the game's debug switch does.
            LevelEngineBoss.Instance.WinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(trigger, level);
            EngineLoop.RunInput(engine.SpinButtonClick);
            LevelEngineBoss.Instance.WinPrototype = null;
            var (spins, games, won) = PlayFreeGame(engine, start, end);
            Assert.True(games > 0);
            Assert.Equal(freeSpins * games, spins);
            Assert.True(won > 0);
            // Only the trigger took a bet; the end window paid what the trigger and the free spins showed.
            Assert.Equal(before - engine.Bet + won, ProfileHelper.GetSoftCurrency());
        }

        [Theory]
        [InlineData(SlotsFactory.SlotDefHunters, Prefabs.LevelHunters, -20f)]
        [InlineData(SlotsFactory.SlotDefHuntersV2, Prefabs.LevelHuntersV2, -300f)]
        public void ALineWinOnTheLastFreeSpinRespinsAndEndsTheFreeGameOnceTheReelsStop(string slotId, string level, float trigger)
        {
            GameBoot.StartToMainMenu();
            var engine = GameBoot.OpenFromTile(slotId);
            LevelEngineBoss.Instance.WinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(trigger, level);
            EngineLoop.RunInput(engine.SpinButtonClick);
            // The last free spin gets a line win from the level's data, through the game's debug switch; its winners start a re-spin.
            var lineWin = WinPrototypes.Instance.SlotsData[level].WinPrototypes.First(p => p.BetWinMultiplier > 0 && !p.SymbolTypes.Contains(12));
            LevelEngineBoss.Instance.WinPrototype = null;
            var freeSpins = engine.GetType().GetProperty("_featureSpins");
            engine.OnSpinStart.AddListener(type => { if ((int)freeSpins.GetValue(engine) == 1) LevelEngineBoss.Instance.WinPrototype = lineWin; });
            int ends = 0, turning = 0;
            engine.OnFeatureEnd.AddListener(() => { ends++; turning += engine.Cylinders().Count(c => GameBoot.Field<bool>(c, "_isRotating")); });
            try
            {
                var (_, games, _) = PlayFreeGame(engine, "ButtonCollectSpin", "ButtonCollectWin");
                Assert.Equal((games, 0), (ends, turning));
            }
            finally { LevelEngineBoss.Instance.WinPrototype = null; }
        }
    }
}

/*
 * Checks that the slot data shipped with the game has an outcome for every request the game can
 * make. The first test loads each distinct level except roulette through
 * WinPrototypes.InitWinData. For each one, it asks for every multiplier the win tables can name,
 * then the onboarding wins, then losses, once under each Tigers eye counter value. The second test
 * checks that every Angel symbol forms a full line somewhere. Both tests collect every gap into a
 * list and assert once at the end, so one run reports all the gaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The slots' data as the game ships it (Resources/&lt;Level&gt;/), read by WinPrototypes.InitWinData.</summary>
    public class SlotDataTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the engine loop
        /// is reset between tests.
        /// </summary>
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>Levels whose last spin before the credits run out takes a loss flagged 1008 (WinPrototypes.GetRandomLoosePrototype).</summary>
        static readonly string[] LastSpinLevels = { Prefabs.LevelHunters, Prefabs.LevelHuntersV2, Prefabs.LevelSizzlingJackpot, Prefabs.LevelJewellery };

        [Fact]
        public void EveryMultiplierThatASlotsTablesCanAskForFindsAnOutcome()
        {
            GameBoot.StartToMainMenu();
            var missing = new List<string>();
            // Several definitions can share one level prefab, so Distinct loads each level only
            // once.
            foreach (var level in SlotsFactory.GetDefinitions().Select(d => d._LevelPrefabId).Distinct().Where(l => l != Prefabs.LevelRoulette))
            {
                WinPrototypes.Instance.InitWinData(level);
                var data = WinPrototypes.Instance.SlotsData[level];
                // Entries with a count of 0 or a multiplier of 0 are dropped, so only multipliers
                // that a table can actually draw as wins are checked.
                var wanted = data.WinExpectations.SelectMany(e => e.MultiplierChanceList).Where(m => m.Count > 0 && m.Multiplier != 0f).Select(m => m.Multiplier).Distinct();
                // Tigers picks its outcomes by the eye counter: both of its states must find one.
                foreach (var counter in new[] { 0, 1 })
                {
                    UserModel.Instance.UserProfileVo.TigersEyeNextCounter = counter;
                    foreach (var multiplier in wanted) Find(level, "x" + multiplier, () => WinPrototypes.Instance.GetRandomByWinMultiplier(multiplier, level), missing);
                    // The onboarding's big, mega and feature wins, each drawn between two multipliers.
                    for (int i = 0; i < 16; i++)
                    {
                        Find(level, "big win", () => BrainScript.Instance.GetBigWinPrototypeByLevelPrefabId(level), missing);
                        Find(level, "mega win", () => BrainScript.Instance.GetMegaWinPrototypeByLevelPrefabId(level), missing);
                        Find(level, "feature game", () => BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(level), missing);
                    }
                    foreach (var lastSpin in new[] { false, true })
                    {
                        Find(level, "loss" + (lastSpin ? " on the last spin" : ""), () =>
                        {
                            var loss = WinPrototypes.Instance.GetRandomLoosePrototype(level, lastSpin);
                            // A wrong loss becomes null, so Find records it. That covers a loss
                            // that pays, or a last-spin loss on a LastSpinLevels level without a
                            // positive NICE_LOOSE parameter.
                            return loss.IsWin || (lastSpin && LastSpinLevels.Contains(level) && loss.GetParameter(PrototypeConsts.NICE_LOOSE) <= 0f) ? null : loss;
                        }, missing);
                    }
                }
            }
            Assert.True(missing.Count == 0, "no outcome for:\n" + string.Join("\n", missing.Distinct()));
        }

        [Fact]
        public void EveryAngelSymbolWinsOnEachOfItsLinesInSomeOutcome()
        {
            GameBoot.StartToMainMenu();
            WinPrototypes.Instance.InitWinData(Prefabs.LevelAngel);
            var data = WinPrototypes.Instance.SlotsData[Prefabs.LevelAngel];
            var lines = LineDefinitions.GetLineDefinition(data.SlotStettings.LineDefinition, data.SlotStettings.Size.x);
            var missing = new List<string>();
            // An outcome holds the reels one after another, each top to bottom (AngelEngine.ProcessWin); the jackpot collects a symbol that has won on all five lines.
            for (int symbol = 1; symbol <= AllDefinitions.AngelSlot.ANGEL_SYMBOLS_MAX; symbol++)
                for (int line = 0; line < 5; line++)
                    if (!data.WinPrototypes.Any(p => lines[line].Path.Select((row, reel) => p.SymbolTypes[reel * data.SlotStettings.Size.y + row]).All(s => s == symbol)))
                        missing.Add("symbol " + symbol + " line " + line);
            Assert.True(missing.Count == 0, "no outcome for:\n" + string.Join("\n", missing));
        }

        /// <summary>
        /// Runs the pick while capturing the log. A null result, an empty symbol list or logged
        /// text containing "nemam" all count as a miss. For Tigers, the eye counter is added to the
        /// entry so both states can be told apart.
        /// </summary>
        static void Find(string level, string what, Func<WinPrototypeVo> pick, List<string> missing)
        {
            WinPrototypeVo found = null;
            var log = GameBoot.Capture(() => found = pick());
            if (found == null || found.SymbolTypes.Count == 0 || log.Contains("nemam")) missing.Add(level + " " + what + (level == Prefabs.LevelTigers ? " eye counter " + UserModel.Instance.UserProfileVo.TigersEyeNextCounter : ""));
        }
    }
}

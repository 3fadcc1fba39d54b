using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Main.src.app;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.External_Assets.Utils.storage;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.levleUpPopup;

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does, on a data folder of the test's own, and runs frames.
    /// </summary>
    public static class GameBoot
    {
        public static string NewDataDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Fresh engine and scene on DATADIR (a new folder when null), run until the main menu shows.</summary>
        public static MainContextBootstrap StartToMainMenu(string dataDir = null)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? NewDataDir());
            EngineLoop.Reset();
            ClearDeadStatics();
            // LocalStorage keeps the first run's folder: a new player starts with it empty.
            LocalStorage.ClearAll();
            var bootstrap = Program.CreateScene();
            if (!RunUntil(() => IsShown<MainMenuScreenView>(), 60f))
            {
                throw new Exception("the main menu was not reached:\n" + Program.Screen());
            }
            return bootstrap;
        }

        /// <summary>A second session of a player who went through the onboarding and spun the hourly wheel in the first one. The stand-ins take a new data folder for a new process, so the restart runs on a copy of the first folder.</summary>
        public static void StartReturningPlayer(Action<UserProfileVo> firstSession = null)
        {
            var dir = NewDataDir();
            StartToMainMenu(dir);
            var profile = UserModel.Instance.UserProfileVo;
            profile.TutorialFirstSpin = profile.TutorialSelectColorRoulette = profile.TutorialFirstSpinRoulette = true;
            profile.TutorialShowRepair = profile.TutorialShowRepairSaloon = profile.TutorialShowRepairChurch = profile.TutorialShowRepairStore = true;
            profile.TutorialBuyBuilding = profile.TutorialCollectBuildingCoins = true;
            TimeManager.Instance.CreateTimer("LuckySpinTimerId", 3600);
            firstSession?.Invoke(profile);
            profile.Save();
            Program.Wait(2f);
            Restart();
        }

        /// <summary>Starts the game again as a new process does, on a copy of the data folder, and goes on to the main menu
        /// (an anonymous player below the Facebook skip level goes on as a guest).</summary>
        public static void Restart()
        {
            var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            var again = NewDataDir();
            foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(again, Path.GetRelativePath(dir, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", again);
            EngineLoop.Reset();
            ClearDeadStatics();
            Program.CreateScene();
            if (!RunUntil(() => Program.FindActive("GuestButton") != null, 20f)) throw new Exception("no login screen:\n" + Program.Screen());
            Click("GuestButton");
            if (!RunUntil(() => IsShown<MainMenuScreenView>(), 60f)) throw new Exception("the main menu was not reached:\n" + Program.Screen());
        }


        /// <summary>What a restart of the app clears and EngineLoop.Reset does not: the game's own statics go back to
        /// their first values (classes with read-only statics aside); other static references to objects of an earlier
        /// run are set to null, and the listeners that those objects left on static signals and events are dropped;
        /// the SDK stand-ins' process state is cleared. Call it after EngineLoop.Reset.</summary>
        public static void ClearDeadStatics()
        {
            const BindingFlags any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var type in typeof(MainContextBootstrap).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                // The game's own classes get their statics as a new process has them: default, then the class initializer.
                var statics = type.GetFields(any & ~BindingFlags.Instance).Where(f => !f.IsLiteral).ToList();
                if ((type.Namespace == null || type.Namespace.StartsWith("Assets.")) && !type.Name.StartsWith("<") && statics.Count > 0 && !statics.Any(f => f.IsInitOnly))
                {
                    statics.ForEach(f => f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null));
                    if (type.TypeInitializer == null) continue;
                    // A class initializer runs once a process; called as a plain method it runs again.
                    var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                    var il = rerun.GetILGenerator();
                    il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                    il.Emit(System.Reflection.Emit.OpCodes.Ret);
                    rerun.Invoke(null, null);
                    continue;
                }
                foreach (var field in statics)
                {
                    var value = field.GetValue(null);
                    if (value is UnityEngine.Object o && o == null && !field.IsInitOnly) field.SetValue(null, null);
                    else if (value is Delegate d && !field.IsInitOnly) field.SetValue(null, Delegate.Combine(d.GetInvocationList().Where(x => !Dead(x)).ToArray()));
                    for (var t = value == null ? null : value.GetType(); t != null; t = t.BaseType)
                    {
                        if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(strange.extensions.signal.impl.BaseSignal<>)) continue;
                        foreach (var list in new[] { "m_Listeners", "m_Once" })
                        {
                            var listeners = (IList)t.GetField(list, any).GetValue(value);
                            for (var i = listeners.Count - 1; i >= 0; i--) if (Dead((Delegate)listeners[i])) listeners.RemoveAt(i);
                        }
                    }
                }
            }
            // Singletons of plain classes and the SDKs' own state, which a new process would not have either.
            typeof(Assets.Main.src.app.screens.jackpot.JackpotManazer).GetField("m_Instance", any).SetValue(null, null);
            typeof(UTNotifications.Manager).GetField("instance", any).SetValue(null, null);
            typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetField("instance", any).SetValue(null, null);
            foreach (var field in typeof(AdColony.Ads).GetFields(any & ~BindingFlags.Instance).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))) field.SetValue(null, null);
            // The session's start time, which AnalyticsWrapper keeps beside a read-only list.
            typeof(AnalyticsWrapper).GetField("m_StartTimeGlobal", any).SetValue(null, 0f);
            // The city's catalogue is built once a process.
            typeof(BuildingFactory).GetField("m_AllDefinitions", any).SetValue(null, null);
            BuildingFactory.m_IncomeVo = new System.Collections.Generic.List<IncomeBuildingVO>();
            typeof(BuildingDefinitionManazer).GetField("m_Instance", any).SetValue(null, null);
            typeof(UnityEngine.Advertisements.Advertisement).GetProperty("isInitialized").GetSetMethod(true).Invoke(null, new object[] { false });
        }

        private static bool Dead(Delegate listener)
        {
            var target = listener.Target;
            var owner = target == null ? null : target.GetType().GetField("<>4__this", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (owner == null ? target : owner.GetValue(target)) is UnityEngine.Object o && o == null;
        }

        /// <summary>The lobby's slot tiles, in the order they are drawn.</summary>
        public static System.Collections.Generic.List<SlotGameItem> Tiles()
        {
            var menu = (MainMenuScreenView)ScreenHolder.Instance.GetScreenById<MainMenuScreenView>().Screen;
            return menu._SlotGamesScroller._ScrollContainer.GetComponentsInChildren<SlotGameItem>(false).ToList();
        }

        /// <summary>Gives the player LEVEL, taps the lobby tile of SLOTID and waits for its level to show.</summary>
        public static LevelEngine OpenFromTile(string slotId, int level = 30)
        {
            UserModel.Instance.UserProfileVo.PlayerLevel = level;
            EngineLoop.RunInput(() => Tiles().First(t => t._SlotId == slotId)._PlayButton.CLICK.Dispatch());
            if (!RunUntil(() => IsShown<LevelScreenView>(), 5f)) throw new Exception("the level did not open:\n" + Program.Screen());
            Program.Wait(0.5f);
            return LevelScreenView.Instance.CurrentLevelEngine;
        }

        /// <summary>Presses spin as the spin button does and runs until the spin has ended (win shown); returns the credits before the spin.</summary>
        public static long Spin(LevelEngine engine, float seconds = 15f)
        {
            long before = ProfileHelper.GetSoftCurrency();
            bool ended = false;
            Action end = () => ended = true;
            engine.OnSpinEnd.AddListener(end);
            engine.SpinButtonClick();
            Until(() => ended, seconds, "spin end");
            engine.OnSpinEnd.RemoveListener(end);
            // A level-up on the way is taken as the player does.
            if (RunUntil(() => IsShown<LevelUpPopupView>(), 0.5f))
            {
                Click("CloseButton");
                Xunit.Assert.True(RunUntil(() => !IsShown<LevelUpPopupView>(), 3f));
            }
            return before;
        }

        /// <summary>Runs frames until CONDITION holds; fails naming WHAT and the popups open.</summary>
        public static void Until(Func<bool> condition, float seconds, string what)
        {
            if (!RunUntil(condition, seconds))
                Xunit.Assert.Fail(what + " win " + LevelEngine.Instance.TotalWin + " x" + LevelEngine.Instance.TotalWinMultiplier + " bet " + LevelEngine.Instance.Bet + "; popups: " + string.Join(",", ScreenHolder.Instance._openedPopups.Select(p => p.Screen == null ? "?" : p.Screen.name)));
        }

        /// <summary>A second press collects a pending win, as the player does.</summary>
        public static void Collect(LevelEngine engine)
        {
            if (engine.IsBusy()) engine.SpinButtonClick();
            Xunit.Assert.True(RunUntil(() => !engine.IsBusy(), 5f));
            GameHost.Program.Wait(1f);
        }

        /// <summary>Waits until a window has locked the button NAME and then freed it, then presses it as the host does.</summary>
        public static void Press(string name, float seconds = 6f, Component root = null)
        {
            var button = Xunit.Assert.Single((root ?? LevelEngine.Instance).GetComponentsInChildren<Button>(true), b => b.name == name);
            Until(() => !button.IsInteractable() || !button.gameObject.activeInHierarchy, seconds, name + " locked");
            Until(() => button.IsInteractable() && button.gameObject.activeInHierarchy, seconds, name + " free");
            Click(name);
        }

        /// <summary>Runs frames of 1/30 s until CONDITION holds or SECONDS of game time pass.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (var t = 0f; t < seconds; t += Program.FRAME)
            {
                if (condition()) return true;
                EngineLoop.RunFrame(Program.FRAME);
            }
            return condition();
        }

        public static bool IsShown<T>() where T : ScreenView
        {
            var item = ScreenHolder.Instance == null ? null : ScreenHolder.Instance.GetScreenById<T>();
            return item != null && item.Screen != null && item.Screen.gameObject.activeInHierarchy;
        }

        /// <summary>Runs ACTION while the console output is kept, and gives what was written.</summary>
        public static string Capture(Action action)
        {
            var old = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(old); }
            return log.ToString();
        }

        /// <summary>The non-public instance field NAME of OWNER.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Presses the active, interactable button NAME as the host's click does.</summary>
        public static void Click(string name)
        {
            var result = Program.Run("click " + name);
            if (!result.StartsWith("clicked")) throw new Exception(result + "\n" + Program.Screen());
        }
    }
}

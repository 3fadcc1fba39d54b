using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Main.src.app;
using Assets.Main.src.app.screens;
using GameHost;
using UnityEngine;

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
            var bootstrap = Program.CreateScene();
            if (!RunUntil(() => IsShown<MainMenuScreenView>(), 60f))
            {
                throw new Exception("the main menu was not reached:\n" + Program.Screen());
            }
            return bootstrap;
        }

        /// <summary>What a restart of the app clears and EngineLoop.Reset does not: the static references to objects of
        /// an earlier run (set to null, so singletons are made again) and the listeners that those objects left on
        /// static signals and events. Call it after EngineLoop.Reset.</summary>
        public static void ClearDeadStatics()
        {
            const BindingFlags any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var type in typeof(MainContextBootstrap).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (var field in type.GetFields(any & ~BindingFlags.Instance).Where(f => !f.IsLiteral))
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
        }

        private static bool Dead(Delegate listener)
        {
            var target = listener.Target;
            var owner = target == null ? null : target.GetType().GetField("<>4__this", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (owner == null ? target : owner.GetValue(target)) is UnityEngine.Object o && o == null;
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

        /// <summary>Presses the active, interactable button NAME as the host's click does.</summary>
        public static void Click(string name)
        {
            var result = Program.Run("click " + name);
            if (!result.StartsWith("clicked")) throw new Exception(result + "\n" + Program.Screen());
        }
    }
}

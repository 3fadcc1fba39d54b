// The start: does the engine's part for the game outside Unity. It builds what the game's scene
// holds, runs frames on the engine stand-in's player loop and passes on the commands read from
// standard input (wait S, screen, click NAME, type NAME TEXT, focus on|off, quit).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Main.src.app;
using Assets.Main.src.app.screens.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static class Program
    {
        public const float FRAME = 1f / 30f;

        public static int Main(string[] args)
        {
            CreateScene();
            EngineLoop.RunFrame(FRAME);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                Console.WriteLine(Run(line));
            }
            return 0;
        }

        /// <summary>The scene: a camera, a CanvasMain with a Canvas and the debug menu, an EventSystem, and the object carrying MainContextBootstrap.</summary>
        public static MainContextBootstrap CreateScene()
        {
            var canvas = new GameObject("CanvasMain", typeof(RectTransform), typeof(Canvas), typeof(CanvasScalerCustom));
            // The debug menu that CanvasMain holds, with the parts that it looks up.
            var debugMenu = UnityEngine.Object.Instantiate(Resources.Load<DebugMenu>("DebugMenu"), canvas.transform);
            debugMenu.name = "DebugMenu";
            new GameObject("Main Camera", typeof(Camera));
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            var context = new GameObject("MainContext");
            // Unity sets a scene object's fields before its Awake runs.
            context.SetActive(false);
            var bootstrap = context.AddComponent<MainContextBootstrap>();
            bootstrap.CanvasMain = canvas;
            context.SetActive(true);
            return bootstrap;
        }

        public static void Wait(float seconds)
        {
            for (var t = 0f; t < seconds - 1e-4f; t += FRAME) EngineLoop.RunFrame(FRAME);
        }

        public static string Run(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "ok";
                case "screen":
                    return Screen();
                case "click":
                    var target = FindActive(arg);
                    var button = target == null ? null : target.GetComponent<Button>();
                    if (button != null && button.IsInteractable()) EngineLoop.RunInput(button.onClick.Invoke);
                    // A tap on an object with a collider reaches its OnMouseDown/OnMouseUp.
                    else if (target != null && button == null && target.GetComponent<Collider2D>() != null) EngineLoop.SendMouseTap(target);
                    else return "no active button " + arg;
                    EngineLoop.RunFrame(FRAME);
                    return "clicked " + arg;
                case "type":
                    var nameAndText = arg.Split(new[] { ' ' }, 2);
                    var field = FindActive(nameAndText[0]);
                    var input = field == null ? null : field.GetComponent<InputField>();
                    if (input == null) return "no input field " + nameAndText[0];
                    EngineLoop.RunInput(() => input.text = nameAndText.Length > 1 ? nameAndText[1] : "");
                    EngineLoop.RunFrame(FRAME);
                    return "typed into " + nameAndText[0];
                case "focus":
                    EngineLoop.SendApplicationFocus(arg == "on");
                    EngineLoop.RunFrame(FRAME);
                    return "focus " + arg;
                default:
                    return "unknown command: " + parts[0];
            }
        }

        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (var root in EngineLoop.Roots) Print(root.transform, 0, text);
            return text.ToString().TrimEnd();
        }

        private static void Print(Transform node, int depth, StringBuilder text)
        {
            if (!node.gameObject.activeSelf) return;
            text.Append(new string(' ', depth * 2)).Append(node.name);
            var label = node.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text)) text.Append(" \"").Append(label.text).Append('"');
            var tmp = node.GetComponent<TMP_Text>();
            if (tmp != null && !string.IsNullOrEmpty(tmp.text)) text.Append(" \"").Append(tmp.text).Append('"');
            var button = node.GetComponent<Button>();
            if (button != null) text.Append(button.IsInteractable() ? " [button]" : " [button, not interactable]");
            else if (node.GetComponent<Collider2D>() != null) text.Append(" [tap]");
            text.AppendLine();
            for (var i = 0; i < node.childCount; i++) Print(node.GetChild(i), depth + 1, text);
        }

        /// <summary>An active GameObject by name, or by a path A/B whose last parts name it.</summary>
        public static GameObject FindActive(string path)
        {
            var names = path.Split('/');
            return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(false))
                .Where(t => t.gameObject.activeInHierarchy && Matches(t, names))
                .Select(t => t.gameObject).FirstOrDefault();
        }

        private static bool Matches(Transform node, string[] names)
        {
            for (var i = names.Length - 1; i >= 0; i--, node = node.parent)
            {
                if (node == null || node.name != names[i]) return false;
            }
            return true;
        }
    }
}

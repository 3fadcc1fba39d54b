// The start: does the engine's part for the game outside Unity. It builds what the game's scene
// holds, runs frames on the engine stand-in's player loop and passes on the commands read from
// standard input (wait S, screen, click NAME, hold NAME S, type NAME TEXT, key NAME, focus on|off, net on|off, quit).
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
            return ReadCommands();
        }

        /// <summary>Runs the commands read from standard input until quit, the end of input, or the game's Application.Quit (the host ends after that frame).</summary>
        public static int ReadCommands()
        {
            var quitting = false;
            Action quit = () => quitting = true;
            Application.quitting += quit;
            string line;
            while (!quitting && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                Console.WriteLine(Run(line));
            }
            Application.quitting -= quit;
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
                    // A tap at the object's place: its collider, or the one there, gets OnMouseDown/OnMouseUp, and the game reads the touch.
                    else if (target != null && button == null && (target = Touched(target)) != null) EngineLoop.SendMouseTap(target);
                    else return "no active button " + arg;
                    EngineLoop.RunFrame(FRAME);
                    return "clicked " + arg;
                case "hold":
                    var space = arg.LastIndexOf(' ');
                    var held = space < 0 ? null : FindActive(arg.Substring(0, space));
                    held = held == null ? null : Touched(held);
                    if (held == null) return "nothing to hold at " + arg;
                    EngineLoop.SendMouseDown(held);
                    Wait(float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture));
                    EngineLoop.SendMouseUp(held);
                    EngineLoop.RunFrame(FRAME);
                    return "held " + arg;
                case "type":
                    var nameAndText = arg.Split(new[] { ' ' }, 2);
                    var field = FindActive(nameAndText[0]);
                    var input = field == null ? null : field.GetComponent<InputField>();
                    if (input == null) return "no input field " + nameAndText[0];
                    EngineLoop.RunInput(() => input.text = nameAndText.Length > 1 ? nameAndText[1] : "");
                    EngineLoop.RunFrame(FRAME);
                    return "typed into " + nameAndText[0];
                case "key":
                    if (!Enum.TryParse(arg, true, out KeyCode key) || key == KeyCode.None) return "unknown key " + arg;
                    EngineLoop.SendKeyDown(key);
                    EngineLoop.RunFrame(FRAME);
                    return "key " + arg;
                case "focus":
                    EngineLoop.SendApplicationFocus(arg == "on");
                    EngineLoop.RunFrame(FRAME);
                    return "focus " + arg;
                case "net":
                    Application.internetReachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    EngineLoop.RunFrame(FRAME);
                    return "net " + arg;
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

        /// <summary>An active GameObject by name, or by a path A/B whose last parts name it; NAME#N is the N-th match in the order that screen prints.</summary>
        public static GameObject FindActive(string path)
        {
            var hash = path.LastIndexOf('#');
            int number;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out number)) path = path.Substring(0, hash);
            else number = 1;
            var names = path.Split('/');
            return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(false))
                .Where(t => t.gameObject.activeInHierarchy && Matches(t, names))
                .Select(t => t.gameObject).Skip(number - 1).FirstOrDefault();
        }

        /// <summary>What a touch at the object's place on screen lands on: its own collider, else the one drawn on top there
        /// among its parts and the objects that hold it (the placeholders have no layout, so unrelated objects share places).</summary>
        private static GameObject Touched(GameObject target)
        {
            if (target.GetComponent<Collider2D>() != null) return target;
            var place = target.transform;
            return Physics2D.CircleCastAll(place.position, 1f, Vector2.zero, 0f).Select(h => h.collider.gameObject)
                .FirstOrDefault(go => go.transform.IsChildOf(place) || place.IsChildOf(go.transform));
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

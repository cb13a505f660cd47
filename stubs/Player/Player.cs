// Stand-in for the Unity player: loads the game's scenes from Scenes/<name>.scene (view format),
// runs frames and carries out the typed commands (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public static class Player
    {
        /// <summary>When set, `wait` sleeps so that the game clock keeps pace with the wall clock (the program; tests step at once).</summary>
        public static bool Paced;
        public static bool Quit { get; private set; }
        /// <summary>The object the mouse went down on; it gets OnMouseUp, as in Unity.</summary>
        static GameObject mouseDownOn;

        /// <summary>Starts the game: the first scene, then one frame.</summary>
        public static void Boot(bool editor = false)
        {
            System.Reflection.Assembly.Load("Assembly-CSharp");
            Engine.Reset();
            Quit = false;
            Application.isEditor = editor;
            PlayerPrefs.Reload();
            Engine.LevelLoader = LoadScene;
            Engine.OnQuit = () => { Engine.Broadcast("OnApplicationQuit", null); Quit = true; };
            Engine.LoadNow("GameEnterScene", false);
            Engine.Step();
        }

        static void LoadScene(string name)
        {
            View.Build(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".scene")));
        }

        /// <summary>Carries out one typed command; returns what it prints.</summary>
        public static string Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    return "";
                case "click":
                    return Click(arg);
                case "tap":
                    var tapped = Engine.FindByPath(arg);
                    if (tapped == null) return "no active object " + arg + "\n";
                    Input.mousePosition = Camera.main.WorldToScreenPoint(tapped.transform.position);
                    return Gesture<TapRecognizer>(new TapGesture { Position = Input.mousePosition });
                case "drag":
                    var d = arg.Split(' ');
                    return Drag(new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)));
                case "swipe":
                    var dir = (FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), arg, true);
                    return Gesture<SwipeRecognizer>(new SwipeGesture { Direction = dir, Velocity = 1000, Position = Input.mousePosition });
                case "down":
                case "enter":
                    var hit = Engine.FindByPath(arg);
                    if (hit == null || hit.GetComponent<Collider>() == null) return "no collider at " + arg + "\n";
                    if (parts[0] == "down") mouseDownOn = hit;
                    hit.SendMessage(parts[0] == "down" ? "OnMouseDown" : "OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                    Engine.Step();
                    return "";
                case "up":
                    if (mouseDownOn != null) mouseDownOn.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                    mouseDownOn = null;
                    Engine.Step();
                    return "";
                case "press":
                    var held = arg.Split(' ');
                    var pressed = Engine.FindByPath(held[0]);
                    if (pressed == null) return "no active object " + held[0] + "\n";
                    UICamera.Notify(pressed, "OnPress", true);
                    Wait(float.Parse(held[1], CultureInfo.InvariantCulture));
                    UICamera.Notify(pressed, "OnPress", false);
                    Engine.Step();
                    return "";
                case "type":
                    var field = arg.Split(new[] { ' ' }, 2);
                    var input = Engine.FindByPath(field[0]);
                    if (input == null || input.GetComponent<UIInput>() == null) return "no input at " + field[0] + "\n";
                    input.GetComponent<UIInput>().value = field.Length > 1 ? field[1] : "";
                    return "";
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    Engine.Step();
                    return "";
                case "pause":
                    Engine.Broadcast("OnApplicationPause", arg == "on");
                    Engine.Step();
                    return "";
                case "show":
                    return Show(arg);
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "unknown command " + parts[0] + "\n";
            }
        }

        /// <summary>A click at the object's place on the UI camera: the object gets it when it has a collider,
        /// else the topmost collider there (by widget depth), as NGUI's UICamera picks it.</summary>
        static string Click(string path)
        {
            var go = Engine.FindByPath(path);
            if (go == null) return "no active object " + path + "\n";
            var ui = UnityEngine.Object.FindObjectOfType<UICamera>();
            var cam = ui == null ? null : ui.GetComponent<Camera>();
            var target = go;
            if (cam != null)
            {
                Input.mousePosition = cam.WorldToScreenPoint(go.transform.position);
                if (go.GetComponent<Collider>() == null)
                {
                    var ray = cam.ScreenPointToRay(Input.mousePosition);
                    int best = int.MinValue;
                    foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>())
                    {
                        if (!c.enabled || c.transform.root != cam.transform.root || !c.Raycast(ray, out var hit, 1000)) continue;
                        var w = c.GetComponent<UIWidget>();
                        int depth = w == null ? 0 : w.depth;
                        if (depth > best) { best = depth; target = c.gameObject; }
                    }
                }
            }
            if (!UICamera.Click(target)) return path + " is disabled\n";
            Engine.Step();
            return "";
        }

        static string Gesture<R>(global::Gesture gesture) where R : GestureRecognizer
        {
            if (!FingerGestures.Fire<R>(gesture)) return "gestures are off\n";
            Engine.Step();
            return "";
        }

        /// <summary>A drag over ten frames: Started, Updated, then Ended.</summary>
        static string Drag(Vector2 total)
        {
            var gesture = new DragGesture { Position = Input.mousePosition };
            for (int i = 0; i < 10; i++)
            {
                gesture.Phase = i == 0 ? ContinuousGesturePhase.Started : i == 9 ? ContinuousGesturePhase.Ended : ContinuousGesturePhase.Updated;
                gesture.DeltaMove = total / 10;
                var said = Gesture<DragRecognizer>(gesture);
                if (said != "") return said;
            }
            return "";
        }

        static void Wait(float seconds)
        {
            if (!Paced) { Engine.Run(seconds); return; }
            var start = DateTime.Now;
            float begin = Time.time;
            while (Time.time < begin + seconds - 0.0001f)
            {
                Engine.Step();
                var ahead = (Time.time - begin) - (DateTime.Now - start).TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        /// <summary>The active hierarchy under the path (or every root), one object a line, with each widget's text or sprite.</summary>
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            if (path == "")
                foreach (var root in Engine.AllObjects(false)) { if (root.transform.parent == null) Show(root, 0, sb); }
            else
            {
                var go = Engine.FindByPath(path);
                if (go == null) return "no active object " + path + "\n";
                Show(go, 0, sb);
            }
            return sb.ToString();
        }

        static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            var label = go.GetComponent<UILabel>();
            if (label != null) sb.Append(" \"").Append(label.text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
            var sprite = go.GetComponent<UISprite>();
            if (sprite != null) sb.Append(" [").Append(sprite.spriteName).Append(']');
            sb.Append('\n');
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
        }
    }

    public static class Program
    {
        /// <summary>Starts the server stand-in here when nothing listens at the game's server setting.</summary>
        static void StartServerIfNone()
        {
            var url = File.ReadAllText(Path.Combine(Resources.Root, "Settings", "server.txt")).Trim();
            var hostPort = url.Substring(4).Split(':');
            int port = int.Parse(hostPort[1]);
            try { using (new TcpClient(hostPort[0], port)) return; }
            catch (SocketException) { }
            new GameServerStandIn.GameServer(port).Start();
        }

        public static void Main(string[] args)
        {
            StartServerIfNone();
            Player.Paced = true;
            Player.Boot(Array.IndexOf(args, "--editor") >= 0);
            string line;
            while (!Player.Quit && (line = Console.ReadLine()) != null)
                Console.Write(Player.Run(line));
        }
    }
}

// The start: a console program that plays the game's part. It builds the world from world.txt, loads the eight
// mods through the loader stand-in and runs typed commands (keys, clicks, time), printing what each did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using HutongGames.PlayMaker;
using MSCLoader;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public static class Program
    {
        private static readonly string[] Mods = { "EngineInfo", "FastTravel", "SixGears", "NoOverheating", "GodMode", "Minimap", "NewJob", "TrafficCarExpansion" };

        public static int Main(string[] args)
        {
            string dir = "gamedata";
            string script = null;
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--dir": dir = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--loader-version": ModLoader.MSCLoader_Ver = args[++i]; break;
                    default: script = args[i]; break;
                }
            }
            UnityEngine.Random.InitState(seed);
            ModLoader.DataFolder = dir;
            CopyAssets(Path.Combine(AppContext.BaseDirectory, "Mods", "Assets"), Path.Combine(dir, "Mods", "Assets"));
            ModLoader.LoadMods(Mods.Select(Assembly.Load));
            TextReader input = script == null ? Console.In : new StreamReader(script);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                Engine.Log("> " + line.Trim());
                try
                {
                    Run(Words(line));
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Engine.Log("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
                }
            }
            return 0;
        }

        private static void CopyAssets(string from, string to)
        {
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>Splits a command on spaces; double quotes keep spaces in a word.</summary>
        private static List<string> Words(string line)
        {
            List<string> words = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (c == ' ' && !quoted)
                {
                    if (any)
                    {
                        words.Add(current.ToString());
                    }
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(current.ToString());
            }
            return words;
        }

        private static void Need(List<string> w, int count, string usage)
        {
            if (w.Count < count)
            {
                throw new ArgumentException("usage: " + usage);
            }
        }

        private static void Run(List<string> w)
        {
            switch (w[0])
            {
                case "newgame":
                    ModLoader.NewGame();
                    LoadWorld();
                    ModLoader.LoadGame();
                    break;
                case "continue":
                    LoadWorld();
                    ModLoader.LoadGame();
                    break;
                case "save":
                    ModLoader.Save();
                    break;
                case "menu":
                    Engine.Reset();
                    ModLoader.Menu();
                    break;
                case "frames":
                    Need(w, 2, "frames N");
                    Frames(int.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Need(w, 2, "wait SECONDS");
                    Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.deltaTime));
                    break;
                case "press":
                    Need(w, 2, "press KEY [KEY...]");
                    // Input.Press lets this stub feed key presses in; Unity's Input class has no
                    // such method and only reports real devices.
                    Input.Press(w.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray());
                    Frames(1);
                    break;
                case "mouse":
                    Input.Press(KeyCode.Mouse0);
                    Frames(1);
                    break;
                case "click":
                    Need(w, 2, "click TEXT|PATH");
                    Click(w[1]);
                    break;
                case "scroll":
                    Need(w, 2, "scroll N");
                    // Input.Scroll sets the wheel value in this stub, here N times 0.1; Unity's
                    // Input has no such method, and its Mouse ScrollWheel axis is read only from
                    // the device.
                    Input.Scroll(float.Parse(w[1], CultureInfo.InvariantCulture) * 0.1f);
                    Frames(1);
                    break;
                case "drag":
                    Need(w, 4, "drag PATH DX DY");
                    Drag(Find(w[1]), new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)));
                    break;
                case "lookat":
                    Need(w, 2, "lookat PATH");
                    LookAt(Find(w[1]));
                    break;
                case "move":
                    Need(w, 5, "move PATH X Y Z");
                    Find(w[1]).transform.position = (Vector3)Placeholder.Parse(typeof(Vector3), w[2] + "," + w[3] + "," + w[4]);
                    Engine.Log(w[1] + " at " + Find(w[1]).transform.position);
                    break;
                case "turn":
                    Need(w, 5, "turn PATH X Y Z");
                    Find(w[1]).transform.eulerAngles = (Vector3)Placeholder.Parse(typeof(Vector3), w[2] + "," + w[3] + "," + w[4]);
                    Engine.Log(w[1] + " angles " + Find(w[1]).transform.eulerAngles);
                    break;
                case "destroy":
                    Need(w, 2, "destroy PATH");
                    UnityEngine.Object.Destroy(Find(w[1]));
                    Frames(1);
                    Engine.Log(w[1] + " destroyed");
                    break;
                case "active":
                    Need(w, 3, "active PATH true|false");
                    Find(w[1]).SetActive(bool.Parse(w[2]));
                    Engine.Log(w[1] + " active " + Find(w[1]).activeSelf);
                    break;
                case "set":
                    Need(w, 3, "set NAME VALUE | set PATH FSM.VAR VALUE");
                    Set(w);
                    break;
                case "state":
                    Need(w, 4, "state PATH FSM STATE");
                    PlayMakerFSM owner = Fsm(Find(w[1]), w[2]);
                    owner.Fsm.ActiveState = owner.Fsm.GetState(w[3]) ?? throw new ArgumentException("no state " + w[3]);
                    Engine.Log(w[1] + " " + w[2] + " state " + w[3]);
                    break;
                case "setting":
                    Need(w, 3, "setting MODID ID [VALUE]");
                    Mod mod = ModLoader.LoadedMods.FirstOrDefault(m => m.ID == w[1]) ?? throw new ArgumentException("no mod " + w[1]);
                    Engine.Log(Settings.Change(mod, w[2], w.Count > 3 ? w[3] : null));
                    break;
                case "settings":
                    Need(w, 2, "settings MODID");
                    foreach (string s in Settings.Describe(ModLoader.LoadedMods.FirstOrDefault(m => m.ID == w[1]) ?? throw new ArgumentException("no mod " + w[1])))
                    {
                        Engine.Log(s);
                    }
                    break;
                case "gui":
                    // GUI.LastFrame, like GUI.Click, belongs only to this stub; Unity's GUI class
                    // has neither, as its immediate-mode calls keep no readable record of a frame.
                    foreach (string l in GUI.LastFrame)
                    {
                        Engine.Log(l);
                    }
                    break;
                case "show":
                    Need(w, 2, "show PATH");
                    Show(Find(w[1]));
                    break;
                case "var":
                    Need(w, 2, "var NAME");
                    NamedVariable v = FsmVariables.GlobalVariables.GetVariable(w[1]) ?? throw new ArgumentException("no global " + w[1]);
                    Engine.Log(v.Name + " = " + v);
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
        }

        private static void LoadWorld()
        {
            Engine.Reset();
            Placeholder.ReadWorld(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "world.txt")));
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>A scene object by path or whole name, inactive ones included.</summary>
        private static GameObject Find(string path)
        {
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name == path)
                {
                    return root;
                }
                Transform t = root.transform.Find(path.StartsWith(root.name + "/", StringComparison.Ordinal) ? path.Substring(root.name.Length + 1) : "\0");
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return Engine.AllSceneObjects().FirstOrDefault(g => g.name == path) ?? throw new ArgumentException("no object " + path);
        }

        private static PlayMakerFSM Fsm(GameObject g, string name) =>
            g.GetComponents<PlayMakerFSM>().FirstOrDefault(f => f.FsmName == name) ?? throw new ArgumentException("no FSM " + name + " on " + g.name);

        private static void Set(List<string> w)
        {
            NamedVariable v;
            string value;
            if (w.Count >= 4)
            {
                int dot = w[2].IndexOf('.');
                if (dot < 0)
                {
                    throw new ArgumentException("usage: set PATH FSM.VAR VALUE");
                }
                PlayMakerFSM fsm = Fsm(Find(w[1]), w[2].Substring(0, dot));
                v = fsm.FsmVariables.GetVariable(w[2].Substring(dot + 1)) ?? throw new ArgumentException("no variable " + w[2]);
                value = w[3];
            }
            else
            {
                v = FsmVariables.GlobalVariables.GetVariable(w[1]) ?? throw new ArgumentException("no global " + w[1]);
                value = w[2];
            }
            Type type = v.GetType().GetProperty("Value").PropertyType;
            v.RawValue = type == typeof(GameObject) ? Find(value) : Placeholder.Parse(type, value);
            Engine.Log(v.Name + " = " + v);
        }

        /// <summary>A UI Button at the path gets its onClick; otherwise the next frame's GUI button with this text.</summary>
        private static void Click(string target)
        {
            GameObject g = null;
            try
            {
                g = Find(target);
            }
            catch (ArgumentException)
            {
            }
            UnityEngine.UI.Button button = g?.GetComponent<UnityEngine.UI.Button>();
            if (button != null)
            {
                Frames(1);
                button.onClick.Invoke();
                Engine.Log("clicked " + target);
                return;
            }
            GUI.Click(target);
            Frames(1);
        }

        private static void Drag(GameObject g, Vector2 delta)
        {
            Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
            PointerEventData data = new PointerEventData { position = start, pressPosition = start };
            // Input.mousePosition is assigned here, which this stub allows; in Unity it is a
            // read-only property that follows the real pointer.
            Input.mousePosition = start;
            Input.Press(KeyCode.Mouse0);
            g.GetComponents<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(data));
            Frames(1);
            data.delta = delta;
            data.position = start + delta;
            Input.Hold(KeyCode.Mouse0, true);
            Input.mousePosition = start + delta;
            g.GetComponents<IDragHandler>().ToList().ForEach(h => h.OnDrag(data));
            Frames(1);
            Input.Hold(KeyCode.Mouse0, false);
            data.delta = Vector2.zero;
            g.GetComponents<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(data));
            Frames(1);
            Input.mousePosition = start;
            Engine.Log("dragged " + g.name + " by " + delta);
        }

        /// <summary>The main camera 1 m in front of the object's centre, facing it.</summary>
        private static void LookAt(GameObject g)
        {
            Camera cam = Camera.main ?? throw new ArgumentException("no main camera");
            Collider c = g.GetComponent<Collider>();
            Vector3 centre = c != null ? c.bounds.center : g.transform.position;
            Vector3 front = g.transform.forward;
            cam.transform.position = centre + front;
            cam.transform.rotation = Quaternion.LookRotation(-front);
            Engine.Log("camera looks at " + g.name);
        }

        private static void Show(GameObject g)
        {
            // Transform.Path is a property of this stub; Unity's Transform has none, so there a
            // path would have to be built by walking the parent chain.
            Engine.Log(g.transform.Path + (g.activeSelf ? "" : " (inactive)") + (g.activeInHierarchy || !g.activeSelf ? "" : " (parent inactive)")
                + " pos " + g.transform.position + " angles " + g.transform.eulerAngles + (g.tag != "Untagged" ? " tag " + g.tag : ""));
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Transform)
                {
                    continue;
                }
                Engine.Log("  + " + c.GetType().Name + (c is PlayMakerFSM named ? " " + named.FsmName : "") + Fields(c));
                if (c is PlayMakerFSM fsm)
                {
                    foreach (NamedVariable v in fsm.FsmVariables.GetAllNamedVariables())
                    {
                        Engine.Log("      " + v.TypeName + " " + v.Name + " = " + v);
                    }
                    foreach (FsmState s in fsm.Fsm.States)
                    {
                        Engine.Log("      state " + s.Name + (s.Active ? " (active)" : "") + " actions " + string.Join(",", s.Actions.Select(a => a.Enabled ? "on" : "off")));
                    }
                }
            }
            foreach (Transform child in g.transform)
            {
                Engine.Log("  " + child.name + (child.gameObject.activeSelf ? "" : " (inactive)"));
            }
        }

        private static string Fields(Component c)
        {
            StringBuilder sb = new StringBuilder();
            if (c is Behaviour b && !b.enabled)
            {
                sb.Append(" (disabled)");
            }
            IEnumerable<(string, object)> members = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.GetValue(c)));
            if (c.GetType().Assembly == typeof(Engine).Assembly)
            {
                members = members.Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Behaviour) && p.DeclaringType != typeof(MonoBehaviour) && p.DeclaringType != typeof(PlayMakerFSM))
                    .Select(p => (p.Name, p.GetValue(c))));
            }
            foreach ((string name, object v) in members)
            {
                string text = v is System.Collections.IEnumerable e && !(v is string) && !(v is UnityEngine.Object) ? "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]" : Text(v);
                sb.Append(" " + name + "=" + text);
            }
            return sb.ToString();
        }

        private static string Text(object v) =>
            v == null || v is UnityEngine.Object o && !o ? "null" : v is UnityEngine.Object u ? u.name : v is float f ? f.ToString(CultureInfo.InvariantCulture) : v.ToString();
    }
}

// Stand-in for the Unity player loop, with Time, Screen, Input, Application and Debug: Engine holds the scene
// and steps frames (triggers, Start, Update, the host's update hooks, coroutines, LateUpdate, OnGUI, destroys).
// It is the runner's handle on the engine, not a Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>Bumped by every change of the scene's objects, parents, activity or components; caches key on it.</summary>
        internal static int version;
        private static int sceneVersion = -1;
        private static GameObject[] scene = new GameObject[0];

        /// <summary>Called each frame after the behaviours' Update, and in the GUI pass: the loader's mods hook here.</summary>
        public static event Action Updating;
        public static event Action Drawing;
        public static int FrameCount { get; private set; }

        public static void Log(string line)
        {
            Console.WriteLine(line);
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
            {
                e = t.InnerException;
            }
            Log("[error] " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
        }

        internal static void AddRoot(GameObject g)
        {
            version++;
            if (!roots.Contains(g))
            {
                roots.Add(g);
            }
        }

        internal static void RemoveRoot(GameObject g)
        {
            version++;
            roots.Remove(g);
        }

        public static IEnumerable<GameObject> Roots() => roots.Where(g => !g.destroyed).ToArray();

        public static GameObject[] AllSceneObjects()
        {
            if (sceneVersion != version)
            {
                scene = Roots().SelectMany(Tree).ToArray();
                sceneVersion = version;
            }
            return scene;
        }

        public static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
            {
                foreach (GameObject d in Tree(c.gameObject))
                {
                    yield return d;
                }
            }
        }

        /// <summary>Runs a change of activity or parent and sends OnEnable/OnDisable where the tree's activity changed.</summary>
        internal static void ChangeActivity(GameObject top, Action change)
        {
            List<GameObject> tree = Tree(top).ToList();
            Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            version++;
            foreach (GameObject g in tree)
            {
                if (before[g] != g.activeInHierarchy)
                {
                    g.ActivationChanged(!before[g]);
                }
            }
        }

        internal static void Register(Behaviour b)
        {
            behaviours.Add(b);
        }

        internal static void ScheduleDestroy(Object o, float at) => pendingDestroys.Add(new KeyValuePair<Object, float>(o, at));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            version++;
            if (o is GameObject g)
            {
                foreach (GameObject d in Tree(g).Reverse().ToList())
                {
                    foreach (Component c in d.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    d.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (o is Component c)
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.gameObject.activeInHierarchy)
                {
                    b.Deactivate();
                }
                if (b is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null);
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method if the behaviour has one (one returning IEnumerator runs as a coroutine);
        /// an exception is printed and the frame goes on.</summary>
        internal static void Call(Behaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator routine && b is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            // Trigger messages go out once per frame, before Start and Update; Unity sends them
            // from its physics step, after FixedUpdate.
            Triggers();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (Running(b) && b.started)
                {
                    // FixedUpdate runs exactly once per frame, just before Update; Unity runs it
                    // on a fixed timestep, zero or more times per frame.
                    Call(b, "FixedUpdate", null);
                    Call(b, "Update", null);
                }
            }
            Hook(Updating);
            foreach (MonoBehaviour m in behaviours.OfType<MonoBehaviour>().ToArray())
            {
                foreach (Coroutine c in m.coroutines.ToArray())
                {
                    if (c.Ready && c.steppedFrame != FrameCount)
                    {
                        c.Step();
                    }
                }
            }
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (Running(b) && b.started)
                {
                    Call(b, "LateUpdate", null);
                }
            }
            GUI.BeginFrame();
            Hook(Drawing);
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (Running(b) && b.started)
                {
                    Call(b, "OnGUI", null);
                }
            }
            GUI.EndFrame();
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
        }

        private static void Hook(Action hook)
        {
            if (hook == null)
            {
                return;
            }
            foreach (Action a in hook.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        /// <summary>Trigger colliders against every other collider: OnTriggerEnter, Stay and Exit to both sides.</summary>
        private static void Triggers()
        {
            Collider[] all = Physics.ActiveColliders();
            Dictionary<Collider, Bounds> bounds = Physics.FrameBounds();
            Dictionary<Collider, Rigidbody> bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all.Where(c => c.isTrigger))
            {
                foreach (Collider o in all)
                {
                    // Neither collider needs a Rigidbody here; Unity sends trigger messages only
                    // when at least one of the two has a Rigidbody.
                    if (o == t || (o.isTrigger && now.Contains((o, t))) || o.gameObject == t.gameObject || bodies[t] != null && bodies[o] == bodies[t])
                    {
                        continue;
                    }
                    // Overlap is tested on axis-aligned bounding boxes, not on the colliders' real
                    // shapes as in Unity.
                    if (bounds[t].Intersects(bounds[o]))
                    {
                        now.Add((t, o));
                    }
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider, Collider) pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Send(pair, "OnTriggerExit");
                }
            }
            touching = now;
        }

        private static void Send((Collider, Collider) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        private static void Deliver(Collider self, Collider other, string message)
        {
            if (!self || !other)
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject g in targets)
            {
                foreach (Behaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (Running(b))
                    {
                        Call(b, message, other);
                    }
                }
            }
        }

        /// <summary>Drops the scene and its state, for a fresh world.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Roots())
            {
                DestroyNow(g);
            }
            roots.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            touching.Clear();
            Time.time = 0;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds, so Time.time grows by exactly that each frame; Unity measures the
        /// real length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080; Unity reports the actual size of the game window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Settable here; in Unity it is read-only and changes only when a level loads.
        /// </summary>
        public static int loadedLevel { get; set; }
        public static string loadedLevelName { get; set; } = "";
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>Fed by the runner: keys and buttons pressed for the next frame are down in that frame and held until released.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static float queuedScroll;
        private static float scroll;

        /// <summary>
        /// Settable, and starting at the screen's centre; in Unity it is read-only and follows the
        /// real mouse.
        /// </summary>
        public static Vector3 mousePosition { get; set; } = new Vector3(960, 540, 0);

        /// <summary>The keys go down in the next frame and up after it.</summary>
        public static void Press(params KeyCode[] keys)
        {
            foreach (KeyCode k in keys)
            {
                queued.Add(k);
            }
        }

        public static void Scroll(float amount) => queuedScroll += amount;

        /// <summary>Holds or releases a key or button across frames (a drag holds the mouse button).</summary>
        public static void Hold(KeyCode key, bool hold)
        {
            if (hold)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode k in queued)
            {
                down.Add(k);
                held.Add(k);
            }
            queued.Clear();
            scroll = queuedScroll;
            queuedScroll = 0;
        }

        internal static void EndFrame()
        {
            held.ExceptWith(down);
            down.Clear();
            scroll = 0;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        /// <summary>
        /// Only the scroll wheel axis is fed, and every other axis name gives 0; Unity reads the
        /// axes set up in its Input Manager and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
}

// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin): each frame's windows, labels, buttons and
// textures are recorded for the runner's `gui` view; a button returns true once when the runner clicks its text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }

        public string name { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };

        public GUIStyle GetStyle(string style)
        {
            switch (style.ToLowerInvariant())
            {
                case "label": return label;
                case "button": return button;
                case "box": return box;
                case "window": return window;
                default: return new GUIStyle { name = style };
            }
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static List<string> drawing = new List<string>();
        private static readonly List<string> clicks = new List<string>();
        private static string indent = "";
        private static bool modalShown;
        private static bool modalDrawn;
        private static bool inModal;

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;

        /// <summary>What the last frame drew, a line an item, window contents indented.</summary>
        public static IReadOnlyList<string> LastFrame { get; private set; } = new List<string>();

        /// <summary>The next frame's GUI.Button with this text returns true; false if none was drawn.</summary>
        public static void Click(string text) => clicks.Add(text);

        internal static void BeginFrame()
        {
            drawing = new List<string>();
            indent = "";
            modalShown = modalDrawn;
            modalDrawn = false;
        }

        /// <summary>Clicks not taken this frame are dropped and reported.</summary>
        internal static void EndFrame()
        {
            LastFrame = drawing;
            foreach (string c in clicks)
            {
                Engine.Log("[error] no GUI button \"" + c + "\" was drawn");
            }
            clicks.Clear();
        }

        public static string Plain(string text) => Regex.Replace(text ?? "", "<[^>]+>", "");

        private static void Record(string kind, string text) => drawing.Add(indent + kind + " " + Plain(text).Replace("\n", " "));

        /// <summary>
        /// The window function runs inside this call and the rect comes back unchanged, so windows
        /// never move; Unity's GUI.Window returns the rect after any drag.
        /// </summary>
        public static Rect Window(int id, Rect rect, WindowFunction func, string title)
        {
            Record("window", title);
            string outer = indent;
            indent += "  ";
            try
            {
                func(id);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            indent = outer;
            return rect;
        }

        /// <summary>While a modal window shows, buttons outside it take no clicks.</summary>
        public static Rect ModalWindow(int id, Rect rect, WindowFunction func, string title)
        {
            modalDrawn = true;
            inModal = true;
            Window(id, rect, func, title);
            inModal = false;
            return rect;
        }

        public static void Label(Rect rect, string text) => Record("label", text);
        public static void Label(Rect rect, string text, GUIStyle style) => Record("label", text);
        public static void DrawTexture(Rect rect, Texture texture) => Record("texture", (texture?.name ?? "(none)") + " " + rect.width + "x" + rect.height);

        public static bool Button(Rect rect, string text) => Button(rect, text, null);

        /// <summary>
        /// Nothing is drawn, and the rect and style are ignored: a click is matched by the button's
        /// text with markup stripped, not by the mouse position as in Unity.
        /// </summary>
        public static bool Button(Rect rect, string text, GUIStyle style)
        {
            Record("button", text);
            string plain = Plain(text);
            int i = clicks.IndexOf(plain);
            if (i < 0 || !enabled || modalShown && !inModal)
            {
                return false;
            }
            clicks.RemoveAt(i);
            return true;
        }
    }
}

// Stand-in for the loader's mod settings (Settings, SettingsCheckBox, SettingsSliderInt) and keybinds: values
// are saved under the mod's settings folder and changed by the runner's `setting` command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace MSCLoader
{
    public class Settings
    {
        public Settings(string id, string name, Action doAction) : this(id, name, null, doAction)
        {
        }

        internal Settings(string id, string name, object value, Action onChange)
        {
            ID = id;
            Name = name;
            Value = value;
            DoAction = onChange;
        }

        public string ID { get; }
        public string Name { get; }
        public object Value { get; set; }
        public Action DoAction { get; }
        internal string Kind { get; set; } = "button";

        public static void AddHeader(Mod mod, string headerTitle) => Add(mod, new Settings(null, headerTitle, null, null) { Kind = "header" });
        /// <summary>
        /// The background colour is ignored here; the loader draws the header on that colour.
        /// </summary>
        public static void AddHeader(Mod mod, string headerTitle, Color backgroundColor) => AddHeader(mod, headerTitle);
        public static void AddText(Mod mod, string text) => Add(mod, new Settings(null, text, null, null) { Kind = "text" });

        public static void AddButton(Mod mod, Settings setting)
        {
            setting.Kind = "button";
            Add(mod, setting);
        }

        public static SettingsCheckBox AddCheckBox(Mod mod, string settingID, string name) => AddCheckBox(mod, settingID, name, false, null);
        public static SettingsCheckBox AddCheckBox(Mod mod, string settingID, string name, bool value) => AddCheckBox(mod, settingID, name, value, null);

        public static SettingsCheckBox AddCheckBox(Mod mod, string settingID, string name, bool value, Action onValueChanged)
        {
            Settings s = new Settings(settingID, name, Saved(mod, settingID, value), onValueChanged) { Kind = "checkbox" };
            Add(mod, s);
            return new SettingsCheckBox(s);
        }

        public static SettingsSliderInt AddSlider(Mod mod, string settingID, string name, int minValue, int maxValue, int value)
        {
            Settings s = new Settings(settingID, name, Saved(mod, settingID, value), null) { Kind = "slider", Min = minValue, Max = maxValue };
            Add(mod, s);
            return new SettingsSliderInt(s);
        }

        internal int Min { get; private set; }
        internal int Max { get; private set; }

        private static void Add(Mod mod, Settings s) => mod.settings.Add(s);

        private static string FilePath(Mod mod) => Path.Combine(ModLoader.GetModSettingsFolder(mod), "settings.json");

        private static object Saved<T>(Mod mod, string id, T value)
        {
            string path = FilePath(mod);
            if (!File.Exists(path))
            {
                return value;
            }
            Dictionary<string, JsonElement> saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
            if (!saved.TryGetValue(id, out JsonElement e))
            {
                return value;
            }
            return typeof(T) == typeof(bool) ? (object)e.GetBoolean() : e.GetInt32();
        }

        /// <summary>The runner's `setting` command: a check box or slider takes the value and runs its callback; a button runs.</summary>
        public static string Change(Mod mod, string id, string value)
        {
            Settings s = mod.settings.FirstOrDefault(x => x.ID == id || x.Kind == "button" && x.Name == id);
            if (s == null)
            {
                throw new ArgumentException("no setting " + id + " in " + mod.ID);
            }
            if (s.Kind == "checkbox")
            {
                s.Value = value == null ? !(bool)s.Value : bool.Parse(value);
            }
            else if (s.Kind == "slider")
            {
                s.Value = Mathf.Clamp(int.Parse(value, CultureInfo.InvariantCulture), s.Min, s.Max);
            }
            if (s.Kind != "button")
            {
                Dictionary<string, object> all = mod.settings.Where(x => x.Kind == "checkbox" || x.Kind == "slider").ToDictionary(x => x.ID, x => x.Value);
                Directory.CreateDirectory(ModLoader.GetModSettingsFolder(mod));
                File.WriteAllText(FilePath(mod), JsonSerializer.Serialize(all));
            }
            s.DoAction?.Invoke();
            return s.Kind == "button" ? s.Name + " pressed" : s.ID + " = " + s.Value;
        }

        /// <summary>One line a setting, for the runner's listing.</summary>
        public static IEnumerable<string> Describe(Mod mod) =>
            mod.settings.Select(s => s.Kind == "checkbox" || s.Kind == "slider" ? s.Kind + " " + s.ID + " = " + s.Value + "  (" + s.Name.Trim() + ")" : s.Kind + " " + s.Name);
    }

    public class SettingsCheckBox
    {
        internal readonly Settings setting;

        internal SettingsCheckBox(Settings setting)
        {
            this.setting = setting;
        }

        public bool GetValue() => (bool)setting.Value;
    }

    public class SettingsSliderInt
    {
        internal readonly Settings setting;

        internal SettingsSliderInt(Settings setting)
        {
            this.setting = setting;
        }

        public int GetValue() => (int)setting.Value;
    }

    /// <summary>Down in the frame its key goes down while its modifier is held.</summary>
    public class Keybind
    {
        public Keybind(string id, string name, KeyCode key, KeyCode modifier)
        {
            ID = id;
            Name = name;
            Key = key;
            Modifier = modifier;
        }

        public string ID { get; }
        public string Name { get; }
        public KeyCode Key { get; set; }
        public KeyCode Modifier { get; set; }

        public static void Add(Mod mod, Keybind key)
        {
            if (!mod.keybinds.Contains(key))
            {
                mod.keybinds.Add(key);
            }
        }

        public bool IsDown() => (Modifier == KeyCode.None || Input.GetKey(Modifier)) && Input.GetKeyDown(Key);
        public bool GetKeybindDown() => IsDown();
    }
}

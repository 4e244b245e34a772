// Stand-in for the mod loader itself (ModLoader, ModConsole, SaveLoad, LoadAssets, ModUI, MsgBoxBtn,
// PlayMakerExtensions): finds the Mod subclasses in the mod assemblies and calls them in the loader's order
// (menu: ModSetup, ModSettings, OnMenuLoad; game: OnNewGame, OnLoad; each frame Update then OnGUI; OnSave).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using HutongGames.PlayMaker;
using UnityEngine;

namespace MSCLoader
{
    public enum CurrentScene
    {
        MainMenu,
        Game
    }

    public static class ModLoader
    {
        private static readonly List<Mod> mods = new List<Mod>();

        /// <summary>The data folder holding Mods/Assets and Mods/Config.</summary>
        public static string DataFolder { get; set; } = "gamedata";
        /// <summary>
        /// A fixed string here; in the loader this reports the version of the loader that is
        /// actually running.
        /// </summary>
        public static string MSCLoader_Ver { get; set; } = "1.1.5";
        public static CurrentScene CurrentScene { get; private set; }
        public static IReadOnlyList<Mod> LoadedMods => mods;

        public static string GetModAssetsFolder(Mod mod) => Path.Combine(DataFolder, "Mods", "Assets", mod.ID);
        public static string GetModSettingsFolder(Mod mod) => Path.Combine(DataFolder, "Mods", "Config", "Mod Settings", mod.ID);
        public static string GetModConfigFolder(Mod mod) => GetModSettingsFolder(mod);
        public static bool IsModPresent(string modID) => mods.Any(m => m.ID == modID);

        /// <summary>Creates every Mod subclass of the assemblies, then runs the menu: ModSetup, ModSettings, OnMenuLoad.</summary>
        public static void LoadMods(IEnumerable<Assembly> assemblies)
        {
            foreach (Assembly a in assemblies)
            {
                foreach (Type t in a.GetTypes().Where(t => typeof(Mod).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    Mod mod = (Mod)Activator.CreateInstance(t);
                    Directory.CreateDirectory(GetModSettingsFolder(mod));
                    mods.Add(mod);
                }
            }
            UnityEngine.Engine.Updating += () => InGame(m => m.Run(Setup.Update, m.Update));
            UnityEngine.Engine.Drawing += () => InGame(m => m.Run(Setup.OnGUI, m.OnGUI));
            Each(m => m.ModSetup());
            Each(m => m.Run(Setup.ModSettings, m.ModSettings));
            Menu();
        }

        public static void Menu()
        {
            CurrentScene = CurrentScene.MainMenu;
            // The scene fields are set by hand here; in Unity Application.loadedLevel and
            // loadedLevelName are read-only and follow whichever scene has actually loaded.
            Application.loadedLevel = 1;
            Application.loadedLevelName = "MainMenu";
            Each(m => m.Run(Setup.OnMenuLoad, m.OnMenuLoad));
        }

        /// <summary>The menu's new game choice, before the game scene loads.</summary>
        public static void NewGame() => Each(m => m.Run(Setup.OnNewGame, m.OnNewGame));

        /// <summary>The game scene has loaded: OnLoad.</summary>
        public static void LoadGame()
        {
            CurrentScene = CurrentScene.Game;
            Application.loadedLevel = 3;
            Application.loadedLevelName = "GAME";
            Each(m => m.Run(Setup.OnLoad, m.OnLoad));
        }

        public static void Save() => Each(m => m.Run(Setup.OnSave, m.OnSave));

        /// <summary>Mods' Update and OnGUI run in the game scene only.</summary>
        private static void InGame(Action<Mod> call)
        {
            if (CurrentScene == CurrentScene.Game)
            {
                Each(call);
            }
        }

        private static void Each(Action<Mod> call)
        {
            foreach (Mod m in mods)
            {
                try
                {
                    call(m);
                }
                catch (Exception e)
                {
                    ModConsole.Error(m.ID + ": " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
                }
            }
        }
    }

    public static class ModConsole
    {
        public static void Print(string text) => UnityEngine.Engine.Log("[console] " + text);
        public static void Error(string text) => UnityEngine.Engine.Log("[error] " + text);
        public static void Warning(string text) => UnityEngine.Engine.Log("[console] " + text);
        public static void LogWarning(string text) => Warning(text);
    }

    /// <summary>Public fields (and properties) as JSON in the mod's settings folder; a missing file gives null.</summary>
    public static class SaveLoad
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static void SerializeSaveFile<T>(Mod mod, T saveDataClass, string fileName)
        {
            Directory.CreateDirectory(ModLoader.GetModSettingsFolder(mod));
            File.WriteAllText(Path.Combine(ModLoader.GetModSettingsFolder(mod), fileName), JsonSerializer.Serialize(saveDataClass, options));
        }

        public static T DeserializeSaveFile<T>(Mod mod, string fileName) where T : new()
        {
            string path = Path.Combine(ModLoader.GetModSettingsFolder(mod), fileName);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) : default(T);
        }

        public static T DeserializeClass<T>(Mod mod, string fileName) where T : new() => DeserializeSaveFile<T>(mod, fileName);
    }

    public static class LoadAssets
    {
        /// <summary>A bundle file from the mod's assets folder.</summary>
        public static AssetBundle LoadBundle(Mod mod, string bundleName)
        {
            string path = Path.Combine(ModLoader.GetModAssetsFolder(mod), bundleName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("<b>LoadBundle() Error:</b> File not found: " + path);
            }
            return AssetBundle.CreateFromMemoryImmediate(File.ReadAllBytes(path));
        }

        /// <summary>A bundle embedded as a manifest resource of a loaded mod assembly.</summary>
        public static AssetBundle LoadBundle(string assetBundleEmbeddedResources)
        {
            foreach (Assembly a in ModLoader.LoadedMods.Select(m => m.GetType().Assembly).Distinct())
            {
                using (Stream s = a.GetManifestResourceStream(assetBundleEmbeddedResources))
                {
                    if (s != null)
                    {
                        MemoryStream m = new MemoryStream();
                        s.CopyTo(m);
                        return AssetBundle.CreateFromMemoryImmediate(m.ToArray());
                    }
                }
            }
            throw new Exception("<b>LoadBundle() Error:</b> Resource not exists: " + assetBundleEmbeddedResources);
        }

        public static AssetBundle LoadBundle(byte[] assetBundleFromResources) => AssetBundle.CreateFromMemoryImmediate(assetBundleFromResources);
    }

    public class MsgBoxBtn
    {
        public string Text { get; }
        public Action Action { get; }

        internal MsgBoxBtn(string text, Action action)
        {
            Text = text;
            Action = action;
        }
    }

    /// <summary>Message boxes print their title, text and buttons.</summary>
    public static class ModUI
    {
        public static MsgBoxBtn CreateMessageBoxBtn(string text, Action onClick) => new MsgBoxBtn(text, onClick);

        /// <summary>
        /// This only prints: no box is drawn and no button's Action is ever invoked, where the
        /// loader shows a message box whose buttons run their actions when clicked.
        /// </summary>
        public static void ShowCustomMessage(string message, string title, MsgBoxBtn[] buttons) =>
            UnityEngine.Engine.Log("[message] " + title + ": " + message + " [" + string.Join("] [", buttons.Select(b => b.Text)) + "]");
    }

    public static class PlayMakerExtensions
    {
        public static PlayMakerFSM GetPlayMaker(this GameObject obj, string playMakerName) =>
            obj.GetComponents<PlayMakerFSM>().FirstOrDefault(f => f.FsmName == playMakerName);

        public static PlayMakerFSM GetPlayMaker(this Transform obj, string playMakerName) => obj.gameObject.GetPlayMaker(playMakerName);
        public static FsmState GetState(this PlayMakerFSM fsm, string stateName) => fsm.Fsm.GetState(stateName);

        public static void InitializeFSM(this PlayMakerFSM fsm)
        {
            fsm.Fsm.Owner = fsm;
        }

        public static void AddVariable(this PlayMakerFSM fsm, NamedVariable variable) => fsm.FsmVariables.Variables.Add(variable);
    }
}

// Stand-in for the mod loader's Mod base class and its Setup registrations: the old overrides and the
// SetupFunction hooks, both called by ModLoader in the loader's order.
using System;
using System.Collections.Generic;

namespace MSCLoader
{
    public enum Setup
    {
        OnMenuLoad,
        OnNewGame,
        OnLoad,
        OnSave,
        OnGUI,
        Update,
        ModSettings
    }

    public abstract class Mod
    {
        internal readonly Dictionary<Setup, Action> setups = new Dictionary<Setup, Action>();
        internal readonly List<Settings> settings = new List<Settings>();
        internal readonly List<Keybind> keybinds = new List<Keybind>();

        public abstract string ID { get; }
        public virtual string Name => ID;
        public abstract string Author { get; }
        public abstract string Version { get; }
        public virtual string Description => "";
        public virtual bool UseAssetsFolder => false;
        public virtual bool LoadInMenu => false;

        public virtual void ModSetup()
        {
        }

        public virtual void ModSettings()
        {
        }

        public virtual void OnMenuLoad()
        {
        }

        public virtual void OnNewGame()
        {
        }

        public virtual void OnLoad()
        {
        }

        public virtual void OnSave()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void OnGUI()
        {
        }

        public void SetupFunction(Setup functionType, Action function) => setups[functionType] = function;

        /// <summary>Runs the SetupFunction registration if there is one, else the old override.</summary>
        internal void Run(Setup setup, Action old)
        {
            if (setups.TryGetValue(setup, out Action a))
            {
                a();
            }
            else
            {
                old?.Invoke();
            }
        }
    }
}

/*
 * Hooks the mod into the loader's lifecycle and builds its settings page, and every other file is
 * reached from the callbacks here. On menu load it works out the save-file path and registers two
 * keybinds. On game load it loads textures, finds the game objects, adds the icon scripts and
 * restores saved state, logging any failure. Saving and the frame loop hand off to
 * MinimapSaveManager and MinimapSettings. The checkboxes are kept in static ModLoader_Settings
 * fields, so other classes read their values from there.
 */
using System;
using System.IO;
using HutongGames.PlayMaker;
using MSCLoader;
using UnityEngine;
using static Minimap.MinimapSettings;
using static Minimap.MinimapSaveManager;

namespace Minimap
{
    public class Minimap : Mod
    {
       
        #region MOD Info
        public override string ID => "Minimap";
        public override string Name => "Minimap";
        public override string Author => "FensaRel";
        public override string Version => "1.1.0";
        public override string Description => "A minimap mod.";
        #endregion

        /// <summary>
        /// Static because SaveRemoveButton is static. It is null until Mod_OnMenuLoad sets it.
        /// </summary>
        private static string savepath;

        #region Mod Setup Methods

        /// <summary>
        /// Wires each loader stage to its handler. Only Update runs every frame; the rest run on
        /// their stage's event.
        /// </summary>
        public override void ModSetup()
        {
            SetupFunction(Setup.OnMenuLoad, Mod_OnMenuLoad);
            SetupFunction(Setup.OnNewGame, Mod_OnNewGame);
            SetupFunction(Setup.OnLoad, Mod_OnLoad);
            SetupFunction(Setup.OnSave, Mod_OnSave);
            SetupFunction(Setup.Update, Mod_Update);
            SetupFunction(Setup.ModSettings, Mod_Settings);
        }

        /// <summary>
        /// Runs while the settings page is built. Each AddCheckBox takes the mod, the setting's ID,
        /// its label, its default value and a callback run when it is toggled. The returned object
        /// is stored in ModLoader_Settings so other code can call GetValue on it.
        /// </summary>
        private void Mod_Settings()
        {
            #region Toggle Map Icons

            // VEHICLES

            Settings.AddHeader(this, "Toggle Map Icons", ModLoader_Settings._settingHeaderColor);

            // MinimapIconController reads the icon checkboxes only once, in its Start, to decide
            // which icons to create. A change therefore takes effect only after a reload, which is
            // why these checkboxes use ShowChangeReloadMessage as their callback.
            ModLoader_Settings.bus_ChkBox = Settings.AddCheckBox(
                this, "bus_ChkBox", " Show Bus Icon", true, ShowChangeReloadMessage);

            ModLoader_Settings.busstation_ChkBox = Settings.AddCheckBox(
                this, "busstation_ChkBox", " Show Bus Stations Icons", true, ShowChangeReloadMessage);

            ModLoader_Settings.greencar_ChkBox = Settings.AddCheckBox(
                this, "greencar_ChkBox", " Show Green Car Icon", true, ShowChangeReloadMessage);

            ModLoader_Settings.playervh_ChkBox = Settings.AddCheckBox(
                this, "playervh_ChkBox", " Show Player Vehicle Icons", true, ShowChangeReloadMessage);

            ModLoader_Settings.train_ChkBox = Settings.AddCheckBox(
                this, "train_ChkBox", " Show Train Icon", true, ShowChangeReloadMessage);

            #endregion

            #region Toggle Job Icons

            // JOBS

            Settings.AddHeader(this, "Toggle Job Icons", ModLoader_Settings._settingHeaderColor);

            ModLoader_Settings.BaleJob_ChkBox = Settings.AddCheckBox(
                this, "BaleJob_ChkBox", " Show Bales Job Icon", false, ShowChangeReloadMessage);

            ModLoader_Settings.jokkeold_ChkBox = Settings.AddCheckBox(
                this, "jokkeold_ChkBox", " Show Drunk Guy Old Place Icon", true, ShowChangeReloadMessage);

            ModLoader_Settings.jokkenew_ChkBox = Settings.AddCheckBox(
                this, "jokkenew_ChkBox", " Show Drunk Guy New Place Icon", false, ShowChangeReloadMessage);

            ModLoader_Settings.junkcar_ChkBox = Settings.AddCheckBox(
                this, "junkcar_ChkBox", " Show Junk Car Icons", false, ShowChangeReloadMessage);

            ModLoader_Settings.Sewage_ChkBox = Settings.AddCheckBox(
                this, "Sewage_ChkBox", " Show Sewage Jobs Icons", true, ShowChangeReloadMessage);

            ModLoader_Settings.Strawberry_ChkBox = Settings.AddCheckBox(
                this, "Strawberry_ChkBox", " Show Strawberry Job Icon", true, ShowChangeReloadMessage);

            ModLoader_Settings.WoodGuy_ChkBox = Settings.AddCheckBox(
                this, "WoodGuy_ChkBox", " Show Wood Delivery Job Icon", true, ShowChangeReloadMessage);
            #endregion

            #region Toggle Dirt Effect Overlay

            // DIRT EFFECT OVERLAY
            Settings.AddHeader(this, "Toggle Dirt Effect Overlay", ModLoader_Settings._settingHeaderColor);

            // Unlike the icon toggles, the dirt toggles run their handler as soon as they change.
            // Mod_OnLoad also calls both handlers once so the saved state is applied.
            ModLoader_Settings.dirtSmall_ChkBox = Settings.AddCheckBox(
                this, "dirtSmall_ChkBox", " Toggle Dirt Minimap", false, MinimapSmallDirtToggle);

            ModLoader_Settings.dirtBig_ChkBox = Settings.AddCheckBox(
                this, "dirtBig_ChkBox", " Toggle Dirt Big Map", false, MinimapBigDirtToggle);

            #endregion

            #region Miscellaneous Settings

            // MISC
            Settings.AddHeader(this, "Miscellaneous Settings", ModLoader_Settings._settingHeaderColor);

            // Passes no default or callback, so this value is only used where other code reads it.
            ModLoader_Settings.lockMinimapChkBox = Settings.AddCheckBox(
                this, "lockMinimapChkBox", " Lock Minimap To North");

            // ToggleCompass runs when this is toggled and again every frame from Mod_Update.
            ModLoader_Settings.compassChkBox = Settings.AddCheckBox(
                this, "compassChkBox", " Toggle Minimap Compass", true, ToggleCompass);

            #endregion

            #region ResetButton
            // Reset

            Settings.AddHeader(this, "Reset Settings", ModLoader_Settings._settingHeaderColor);
            Settings.AddText(this, "This button deletes mod save file.");
            Settings.AddText(this, "Warrnig: Mod save file can't be recovered.");
            Settings.AddText(this, "Use it to reset Mod");
	        // resetButton is built in a field initializer that points at SaveRemoveButton.
	        Settings.AddButton(this, resetButton);

            #endregion

            #region Debug settings

            // Debug
            Settings.AddHeader(this, "Debug Settings", ModLoader_Settings._settingHeaderColor);

            ModLoader_Settings.debug_ChkBox = Settings.AddCheckBox(
                this, "debug_ChkBox", " Show console debug output");

            #endregion
        }
        #endregion

        #region Mod Load Methods

        /// <summary>
        /// Runs before any game is loaded, so savepath and the keybinds exist before the settings
        /// button or Mod_Update can use them.
        /// </summary>
        private void Mod_OnMenuLoad()
        {
            //Called once, when mod is loading after game is fully loaded
            
            string settingsFolder = ModLoader.GetModSettingsFolder(this);
            // With Name fixed at "Minimap", the file is Minimap.json inside the folder the loader
            // gives this mod.
            string fileName = Name + ".json";
            savepath = Path.Combine(settingsFolder, fileName);

            Keybind.Add(this, ModLoader_Settings.ToggleMinimapSmall_Keybind);
            Keybind.Add(this, ModLoader_Settings.ToggleMinimapBig_Keybind);
        }

        /// <summary>
        /// The callback for the reset button. It must be static because a field initializer such as
        /// resetButton cannot refer to instance methods.
        /// </summary>
        private static void SaveRemoveButton()
        {
            try
            {
                // A missing file is reported as already reset rather than treated as an error. It
                // also takes this branch if savepath was never set, because File.Exists returns
                // false for null.
                if (File.Exists(savepath))
                {
                    File.Delete(savepath);
                    ModConsoleRedirect.ConsolePrint("Savefile found and deleted, mod save file reset.", ModConsoleRedirect._colorYellow);
       
                }
                else
                {
                    ModConsoleRedirect.ConsolePrintError("Savefile not found, mod is already reset.");
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, so a locked or unreadable file ends the click with a
                // console error rather than an exception.
                ModConsoleRedirect.ConsolePrintError(ex.Message);
            }
        }
        /// <summary>
        /// Label "Minimap Reset", button text "Reset", handler SaveRemoveButton.
        /// </summary>
        Settings resetButton = new Settings("Minimap Reset", "Reset", SaveRemoveButton);

        /// <summary>
        /// A new game starts with no mod save state, so none from an earlier game is carried over.
        /// </summary>
        private void Mod_OnNewGame()
        {
            //Called when player selects new game option
            MinimapSaveManager.Remove(this);                //Removes save file
        }

        /// <summary>
        /// Order matters: textures and game objects must exist before the icon scripts are added,
        /// and the scripts exist before the saved state is loaded onto them. If any step throws,
        /// the remaining steps are skipped. The asset bundle is unloaded after the try/catch, so it
        /// is released whether or not loading failed.
        /// </summary>
        private void Mod_OnLoad()
        {
            // Let's start up.
            // We must to use try-catch to avoid crashes and log erroes.
            try
            {
                MinimapSaveData saveData = SaveLoad.DeserializeClass<MinimapSaveData>(this, "Minimap.xml");

                AssetBundleLoading.LoadAssetBundle();               // textures
                MSCGameObjectList.MSCFindGameObjects();             // all the game objects from game

                MinimapSetupScripts.AddScripts();                   // Add scripts
                MinimapSaveManager.Load(this);                      // load mod settings

                // Logs any game-object lookup that came back null.
                MinimapDebug.CheckGameObjectPaths();                // DEBUG: Check all game objects, if one is null then show error in console
                MinimapSettings.MinimapSmallDirtToggle();
                MinimapSettings.MinimapBigDirtToggle();
            }

            // Console prints simple exception and some Debug methods.
            catch (Exception ex)
            {
                // Runs the path check again on failure, so a missing game object shows up in the
                // console next to the exception message.
                MinimapDebug.CheckGameObjectPaths();
                ModConsoleRedirect.ConsolePrintError(ex.Message);
            }

            // Everything is complere, lets flush AssetsBundles which we loaded before.
            AssetBundleLoading.UnloadAssetBundle();
            ModConsoleRedirect.ConsolePrint("Loaded succesfully.", ModConsoleRedirect._colorGreen);
        }
        #endregion

        /// <summary>
        /// Writes the mod's state through MinimapSaveManager whenever the game saves.
        /// </summary>
        private void Mod_OnSave()
        {
            //Called when the mod is being saved
            MinimapSaveManager.Save(this);
        }

        /// <summary>
        /// All per-frame work is delegated to MinimapSettings in this order: timed textures, zoom,
        /// keys, then compass.
        /// </summary>
        private void Mod_Update()
        {
            //Called once per frame when the game is running
            MinimapSettings.UpdateTimedTextures();
            MinimapSettings.HandleMinimapZoomEffect();
            MinimapSettings.HandleKeybindings();
            MinimapSettings.ToggleCompass();
        }
    }
}

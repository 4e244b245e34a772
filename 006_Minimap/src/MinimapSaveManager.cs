/*
 * Saves and restores the minimap's screen position and shown state as a JSON file. Save reads the
 * live UI from AssetBundleLoading and Load writes back into it, so both need those objects to
 * exist first. If Load finds no file, it saves the current layout as the default; Remove deletes
 * the file.
 */
using System;
using System.IO;
using MSCLoader;
using UnityEngine;

namespace Minimap
{
    public static class MinimapSaveManager
    {
        public static string modName = typeof(Minimap).Namespace;
        /// <summary>
        /// Builds the full path in the mod's settings folder. IsSaveFileExists and Remove use this
        /// path, while Save and Load pass only the file name to SaveLoad.
        /// </summary>
        public static string GetSaveFile(Mod mod)
        {
            string settingsFolder = ModLoader.GetModSettingsFolder(mod);
            string fileName = modName + ".json";
            return Path.Combine(settingsFolder, fileName);
        }

        public static bool IsSaveFileExists(Mod mod)
        {
            return File.Exists(GetSaveFile(mod));
        }

        public static void Save(Mod mod)
        {
            MinimapSaveData minisavedata = new MinimapSaveData()
            {
                MinimapSmallPosition = AssetBundleLoading.MinimapChild1.GetComponent<RectTransform>().anchoredPosition,
                MinimapSmallToggleState = AssetBundleLoading.MinimapCanvas.activeSelf,
            };
            SaveLoad.SerializeSaveFile<MinimapSaveData>(mod, minisavedata, modName + ".json");
            ModConsoleRedirect.ConsolePrint("Save file saved succesfully.", ModConsoleRedirect._colorGreen, false);
        }

        public static void Load(Mod mod)
        {
            if (IsSaveFileExists(mod))
            {
                MinimapSaveData minisavedata = SaveLoad.DeserializeSaveFile<MinimapSaveData>(mod, modName + ".json");
                AssetBundleLoading.MinimapChild1.GetComponent<RectTransform>().anchoredPosition = minisavedata.MinimapSmallPosition;
                // Sets MinimapCanvas active or inactive to match the saved state.
                AssetBundleLoading.MinimapCanvas.SetActive(minisavedata.MinimapSmallToggleState);
                ModConsoleRedirect.ConsolePrint("Save file loaded succesfully.", ModConsoleRedirect._colorGreen, false);
                if (ModLoader_Settings.debug_ChkBox.GetValue())
                {
                    ModConsoleRedirect.ConsolePrint("Mod save file found.\n Loading values from save file.", ModConsoleRedirect._colorYellow, false);
                }
            }
            else
            {
                if (ModLoader_Settings.debug_ChkBox.GetValue())
                {
                    ModConsoleRedirect.ConsolePrint("Mod save file not found.\n Creating a default save file.", ModConsoleRedirect._colorYellow, false);
                }
                Save(mod);
            }
        }

        public static void Remove(Mod mod)
        {
            try
            {
                if (IsSaveFileExists(mod))
                {
                    // A failure from File.Delete, such as an IO or access error, goes to the catch
                    // and is printed rather than thrown.
                    File.Delete(GetSaveFile(mod));
                    if (ModLoader_Settings.debug_ChkBox.GetValue())
                    {
                        ModConsoleRedirect.ConsolePrint("Savefile found and deleted, mod save file reset.", ModConsoleRedirect._colorYellow, false);
                    }
                }
                else
                {
                    // A missing file is reported as an error line but does not stop anything.
                    ModConsoleRedirect.ConsolePrintError("Savefile not found, mod is already reset.", false);
                }
            }
            catch (Exception ex)
            {
                ModConsoleRedirect.ConsolePrintError(ex.Message, false);
            }
        }
    }
}

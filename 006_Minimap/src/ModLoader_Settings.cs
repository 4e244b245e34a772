/*
 * Shared references to the mod's settings controls, which other classes read through GetValue. For
 * example, debug_ChkBox gates verbose console output and lockMinimapChkBox stops the minimap from
 * turning. The checkbox fields are null until assigned, so reading one before then throws.
 */
using MSCLoader;
using UnityEngine;

namespace Minimap
{
    public static class ModLoader_Settings
    {
        public static Settings _header;
        public static Color _settingHeaderColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        public static SettingsCheckBox greencar_ChkBox;
        public static SettingsCheckBox train_ChkBox;
        public static SettingsCheckBox junkcar_ChkBox;
        public static SettingsCheckBox jokkeold_ChkBox;
        public static SettingsCheckBox jokkenew_ChkBox;
        public static SettingsCheckBox WoodGuy_ChkBox;
        public static SettingsCheckBox Strawberry_ChkBox;
        public static SettingsCheckBox BaleJob_ChkBox;
        public static SettingsCheckBox Sewage_ChkBox;
        public static SettingsCheckBox busstation_ChkBox;
        public static SettingsCheckBox bus_ChkBox;
        public static SettingsCheckBox dirtSmall_ChkBox;
        public static SettingsCheckBox dirtBig_ChkBox;
        public static SettingsCheckBox debug_ChkBox;
        public static SettingsCheckBox playervh_ChkBox;
        /// <summary>
        /// Bound to Keypad9 with LeftControl as modifier, under the id EnableMinimapKey; the full
        /// map uses Keypad5 with LeftControl.
        /// </summary>
        public static Keybind ToggleMinimapSmall_Keybind = new Keybind("EnableMinimapKey", "Enable/Disable Minimap", KeyCode.Keypad9, KeyCode.LeftControl);
        public static Keybind ToggleMinimapBig_Keybind = new Keybind("ShowMapKey", "ShowMap", KeyCode.Keypad5, KeyCode.LeftControl);
        public static MsgBoxBtn MsgBoxBtn;
        public static SettingsCheckBox lockMinimapChkBox;
        public static SettingsCheckBox compassChkBox;
    }
}

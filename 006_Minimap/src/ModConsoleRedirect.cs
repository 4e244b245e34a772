/*
 * Prefixes every mod console line with the mod name so output can be told apart from other mods.
 */
using MSCLoader;
using UnityEngine;

namespace Minimap
{
    public static class ModConsoleRedirect
    {
        //Console colors
        public static string _colorYellow = "yellow";
        public static string _colorOrange = "orange";
        public static string _colorGreen = "green";
        public static string _colorRed = "red";
        public static string _colorWhite = "white";
        public static string _modName = "[Minimap]: ";
        /// <summary>
        /// Builds Unity rich text: the prefix in white, then the message in color_name, wrapped in
        /// b tags when bold is set. color_name goes straight into the color tag.
        /// </summary>
        public static void ConsolePrint(string message, string color_name, bool bold = false)
        {
            if (bold)
            {
                ModConsole.Print("<color=" + _colorWhite + ">" + _modName + "</color>" + "<b><color=" + color_name + ">" + message + "</color></b>");
            }
            else
            {
                ModConsole.Print("<color=" + _colorWhite + ">" + _modName + "</color>" + "<color=" + color_name + ">" + message + "</color>");
            }
        }

        /// <summary>
        /// Error lines carry no color tags; when bold is set, the b tags wrap both the prefix and
        /// the message.
        /// </summary>
        public static void ConsolePrintError(string message, bool bold = false)
        {
            if (bold)
            {
                ModConsole.Error("<b>" + _modName + message + "</b>");
            }
            else
            {
                ModConsole.Error(_modName + message);
            }

        }
    }
}

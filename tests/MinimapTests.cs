/*
 * Checks the minimap mod: what it builds and logs at load, how the small map's camera follows,
 * turns and zooms, the night plane, toggling, dragging and locking, and icon holders that register
 * on both maps and leave them. It also covers the big map's zoom, pan, legend and three ways to
 * close, blinking job icons, the JSON save of position and visibility, and the defaults of the
 * settings checkboxes. Scene paths are built from the constants below, and readings are taken by
 * splitting the output on repeated show or var echoes.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class MinimapTests
    {
        private const string Mod = "MinimapMod/";
        /// <summary>
        /// Path constants name objects in the scene tree under MinimapMod; Render and Big are the
        /// parents of the small and big maps' icons.
        /// </summary>
        private const string Cam = Mod + "MinimapCam(Clone)";
        private const string Mask = Mod + "MinimapCanvas(Clone)/mask";
        private const string Render = Mask + "/MinimapRenderMask/MinimapRender";
        private const string Big = Mod + "BigMapCanvas";
        private const string BigCam = Mod + "BigMapCam(Clone)";
        /// <summary>
        /// A command prefix: the player speed value is appended by each test, which drives the
        /// minimap's zoom.
        /// </summary>
        private const string Speed = "set PLAYER/Pivot/AnimPivot/Camera/FPSCamera PlayerFunctions.PlayerSpeed ";
        private const string Darts = "YARD/Building/LIVINGROOM/LOD_livingroom/MAP/Darts/";

        /// <summary>
        /// Reads orthographicSize from a camera's show output. InvariantCulture keeps "." as the
        /// decimal point whatever the machine's locale; if the field is missing, the empty group
        /// makes float.Parse throw and fail the test.
        /// </summary>
        private static float Size(string shown) =>
            float.Parse(Regex.Match(shown, @"orthographicSize=([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Escaping makes "(Clone)" and similar names match literally instead of as regex groups;
        /// matches do not overlap.
        /// </summary>
        private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void LoadBuildsTheMapsAndLogsThePathCheck()
        {
            // debug_ChkBox has to be set before newgame, because the path checks, including the
            // failing TRAIN path, are logged during load.
            string output = Runner.Run("setting Minimap debug_ChkBox true\nnewgame\nframes 2\nshow MinimapMod\n");
            string load = Runner.After(output, "newgame");
            Assert.Contains("Found GameObject path: MAP/BusStop", load);
            Assert.Contains("Found GameObject path: JOBS/HouseShit5", load);
            Assert.Contains("GameObject TRAIN/SpawnEast/TRAIN have incorrect path!", load);
            Assert.Contains("Dirt effect big value: False", load);
            Assert.DoesNotContain("[error] Minimap:", output);
            // Of the log lines tagged [Minimap], only the last is checked, so the load must end
            // with the success text even after the incorrect-path message.
            Assert.EndsWith("Loaded succesfully.</color>", load.Split('\n').Last(l => l.Contains("[Minimap]")));
            string mod = Runner.After(output, "show MinimapMod");
            Assert.Contains("+ MinimapIconController", mod);
            Assert.Contains("BigMapCanvas (inactive)", mod);
            Assert.Contains("MinimapCam(Clone)", mod);
        }

        [Fact]
        public void SmallMapFollowsAndTurnsZoomsSwapsPlanesTogglesAndDrags()
        {
            // Cam is shown four times: after moving and turning the player, after ten frames at
            // speed 100, after ten frames at speed 0, and after the lock setting. Between these,
            // night is forced, the canvas is toggled off and on with LeftControl Keypad9, and the
            // mask is dragged.
            string output = Runner.Run("newgame\nframes 2\nmove PLAYER 100 0 -50\nturn PLAYER 0 90 0\nframes 1\nshow " + Cam + "\n"
                + Speed + "100\nframes 10\nshow " + Cam + "\n" + Speed + "0\nframes 10\nshow " + Cam + "\n"
                + "set MAP/SUN/Pivot/SUN Color.Night true\nframes 1\nshow MinimapMod\n"
                + "press LeftControl Keypad9\nshow " + Mod + "MinimapCanvas(Clone)\n"
                + "press LeftControl Keypad9\ndrag " + Mask + " 30 -20\nshow " + Mask + "\nshow " + Mask + "/MinimapRenderMask/Compass/CompassArrow\n"
                + "setting Minimap lockMinimapChkBox true\nframes 1\nshow " + Cam + "\n");
            // Each piece starts right after a show echo, so StartsWith pins that show's first line
            // while the rest of the piece runs on to the end of the output.
            string[] cams = output.Split("> show " + Cam + "\n").Skip(1).ToArray();
            Assert.StartsWith(Cam + " pos (100.0, 100.0, -50.0) angles (90.0, 90.0, 0.0)", cams[0]);
            // With lockMinimapChkBox on, the camera's yaw goes from the player's 90 back to 0
            // while its 90-degree pitch stays.
            Assert.StartsWith(Cam + " pos (100.0, 100.0, -50.0) angles (90.0, 0.0, 0.0)", cams[3]);
            // While the map is not locked, the compass arrow's z roll of 90 matches the player's
            // yaw of 90.
            Assert.Contains("angles (0.0, 0.0, 90.0)", Runner.After(output, "show " + Mask + "/MinimapRenderMask/Compass/CompassArrow"));
            // Zoom follows speed: the size at speed 100 is greater than at rest, and ten frames at
            // speed 0 bring it back down.
            Assert.True(Size(cams[1]) > Size(cams[0]) && Size(cams[2]) < Size(cams[1]));
            string mod = Runner.After(output, "show MinimapMod");
            Assert.Contains("MinimapPlane(Clone) (inactive)", mod);
            Assert.DoesNotContain("MinimapPlaneNight(Clone) (inactive)", mod);
            Assert.Contains("MinimapCanvas(Clone) (inactive)", Runner.After(output, "show " + Mod + "MinimapCanvas(Clone)"));
            string mask = Runner.After(output, "show " + Mask);
            Assert.StartsWith(Mask + " pos (30.0, -20.0, 0.0)", mask);
            Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.400)", mask);
        }

        [Fact]
        public void IconHoldersRegisterOnBothMapsAndLeaveThemWhenDestroyed()
        {
            // bus_ChkBox off and two optional icon types on are set before load. The game is then
            // left and continued, so icon counts are taken in a second session on the same world.
            string output = Runner.Run("setting Minimap bus_ChkBox false\nsetting Minimap BaleJob_ChkBox true\nsetting Minimap junkcar_ChkBox true\nnewgame\nframes 2\n"
                + "show JOBS/HouseShit1/ShitIconHolder1\nshow BUS\nshow JOBS/Farm/Job/Haybales/Haybale\nshow REPAIRSHOP/JunkCar4\nshow \"GIFU(750/450psi)\"\n"
                + "menu\ncontinue\nframes 2\nshow " + Render + "\npress LeftControl Keypad5\nframes 1\nshow " + Big + "/Mask/MapMask/BigMapRenderer\n");
            string holder = Runner.After(output, "show JOBS/HouseShit1/ShitIconHolder1");
            Assert.Contains("+ MakeMapObjects image=ShitIcon", holder);
            // Each holder gets one clone for the small map and one for the big map.
            Assert.Contains("+ MinimapIcon SmallIcon=ShitIcon(Clone) BigIcon=ShitIcon(Clone)", holder);
            Assert.DoesNotContain("BusIconHolder", Runner.After(output, "show BUS"));
            Assert.Contains("BaleIconHolder", Runner.After(output, "show JOBS/Farm/Job/Haybales/Haybale"));
            Assert.Contains("JunkCarIconHolder4", Runner.After(output, "show REPAIRSHOP/JunkCar4"));
            Assert.Contains("GifuIconHolder", Runner.After(output, "show \"GIFU(750/450psi)\""));
            string small = Runner.After(output, "show " + Render);
            // The counts come after menu and continue; clones still held by the first session's
            // destroyed holders would raise them above 5 and 1.
            Assert.Equal(5, Count(small, "ShitIcon(Clone)"));
            Assert.Equal(1, Count(small, "PlayerIcon(Clone)"));
            Assert.Equal(5, Count(Runner.After(output, "show " + Big + "/Mask/MapMask/BigMapRenderer"), "ShitIcon(Clone)"));
        }

        [Fact]
        public void BigMapOpensZoomsPansShowsTheLegendAndClosesThreeWays()
        {
            // Keypad5 opens the big map; it is then zoomed by three scroll steps, dragged, and
            // closed by Escape, by the CloseMap button, and by pressing Keypad5 twice.
            // PlayerInMenu is read after the opening, after Escape and after the double press.
            string output = Runner.Run("newgame\nframes 2\npress LeftControl Keypad5\nvar PlayerInMenu\nscroll 3\ndrag " + Big + "/Mask 96 54\nshow " + BigCam + "\n"
                + "click " + Big + "/Mask/LegendButton\nshow " + Big + "/Mask/MapLegend\n"
                + "press Escape\nvar PlayerInMenu\nshow " + Big + "\nshow " + BigCam + "\n"
                + "press LeftControl Keypad5\nclick " + Big + "/Mask/CloseMap\nshow " + Big + "\n"
                + "press LeftControl Keypad5\npress LeftControl Keypad5\nvar PlayerInMenu\n");
            string[] vars = output.Split("> var PlayerInMenu\n").Skip(1).ToArray();
            Assert.Equal(new[] { true, false, false }, vars.Select(v => v.StartsWith("PlayerInMenu = True")).ToArray());
            string[] cams = output.Split("> show " + BigCam + "\n").Skip(1).ToArray();
            // After the pan the camera sits at (-186.7, 500, -105) with size 1050. After Escape it
            // is back at (0, 500, 0) with size 1500, so closing resets both pan and zoom.
            Assert.StartsWith(BigCam + " pos (-186.7, 500.0, -105.0)", cams[0]);
            // Precision 2 compares to two decimal places, which allows for float error in the zoom
            // steps.
            Assert.Equal(1050f, Size(cams[0]), 2);
            Assert.StartsWith(BigCam + " pos (0.0, 500.0, 0.0)", cams[1]);
            Assert.Equal(1500f, Size(cams[1]));
            Assert.DoesNotContain("(inactive)", Runner.After(output, "show " + Big + "/Mask/MapLegend"));
            // Both shows of the canvas come after a close, by Escape and by CloseMap, and each
            // must report it inactive.
            Assert.All(output.Split("> show " + Big + "\n").Skip(1), s => Assert.StartsWith(Big + " (inactive)", s));
        }

        [Fact]
        public void JobIconsBlinkOnlyWhileTheirDartIsActive()
        {
            // The Wood1 dart is switched on and Render is shown at frames 30 and 55; the dart is
            // then switched off and Render shown once more after a frame.
            string output = Runner.Run("newgame\nframes 2\nactive " + Darts + "Wood1 true\nframes 30\nshow " + Render + "\n"
                + "frames 25\nshow " + Render + "\nframes 25\nactive " + Darts + "Wood1 false\nframes 1\nshow " + Render + "\nshow " + Darts + "Wood1\n");
            string[] shown = output.Split("> show " + Render + "\n").Skip(1).ToArray();
            // The wood icon is hidden at the first reading and visible at the second, so it
            // blinks. After the dart is turned off it stays visible.
            Assert.Equal(new[] { true, false, false }, shown.Select(s => s.Contains("WoodGuyIcon(Clone) (inactive)")).ToArray());
            // The house job's icon, whose dart was never activated, is not hidden at the moment
            // the wood icon is.
            Assert.DoesNotContain("ShitIcon(Clone) (inactive)", shown[0]);
            Assert.Contains("+ ActiveStatusDetector IsActive=False", Runner.After(output, "show " + Darts + "Wood1"));
        }

        [Fact]
        public void SaveRestoresPositionAndVisibilityAndResetOrNewGameDeletesIt()
        {
            string dir = Runner.NewDir();
            // The save lives under the run directory at Mods/Config/Mod
            // Settings/Minimap/Minimap.json.
            string file = Path.Combine(dir, "Mods", "Config", "Mod Settings", "Minimap", "Minimap.json");
            string output = Runner.Run("newgame\nframes 2\ndrag " + Mask + " 30 -20\npress LeftControl Keypad9\nsave\n", dir);
            Assert.Contains("Save file saved succesfully.", Runner.After(output, "save"));
            Assert.Contains("\"MinimapSmallToggleState\": false", File.ReadAllText(file));
            // After continuing, the canvas stays hidden and the mask, reported with an inactive
            // parent, keeps its dragged position. Reset is run twice: the first deletes the file
            // and the second finds nothing.
            output = Runner.Run("continue\nshow " + Mod + "MinimapCanvas(Clone)\nshow " + Mask + "\nsetting Minimap Reset\nsetting Minimap Reset\n", dir);
            Assert.Contains("Save file loaded succesfully.", output);
            Assert.Contains("MinimapCanvas(Clone) (inactive)", output);
            Assert.Contains(Mask + " (parent inactive) pos (30.0, -20.0, 0.0)", output);
            string[] resets = output.Split("> setting Minimap Reset\n").Skip(1).ToArray();
            Assert.Contains("Savefile found and deleted", resets[0]);
            Assert.Contains("[error] [Minimap]: Savefile not found", resets[1]);
            Assert.False(File.Exists(file));
            // The first continue has no file left, so the mask starts at the origin. A new drag is
            // then saved, and newgame must start at the origin again while deleting the file
            // without logging a not-found error.
            output = Runner.Run("continue\nshow " + Mask + "\ndrag " + Mask + " 30 -20\nsave\nmenu\nnewgame\nshow " + Mask + "\n", dir);
            Assert.Contains("Save file saved succesfully.", Runner.After(output, "continue"));
            Assert.DoesNotContain("Savefile not found", Runner.After(output, "newgame"));
            Assert.All(output.Split("> show " + Mask + "\n").Skip(1), s => Assert.StartsWith(Mask + " pos (0.0, 0.0, 0.0)", s));
        }

        [Fact]
        public void SettingsHaveTheirDefaultsAndApplyInTheGame()
        {
            // train_ChkBox is changed before any game, where it shows no message, and back again
            // in the game, where the reload message must appear.
            string output = Runner.Run("settings Minimap\nsetting Minimap train_ChkBox false\nnewgame\nframes 1\n"
                + "setting Minimap dirtBig_ChkBox true\nshow " + Big + "/Mask/MapMask/BigMapRenderer\n"
                + "setting Minimap compassChkBox false\nshow " + Mask + "/MinimapRenderMask/Compass" + "\n"
                + "setting Minimap train_ChkBox true\n");
            string list = Runner.After(output, "settings Minimap");
            Assert.Equal(17, Count(list, "checkbox "));
            foreach (string off in new[] { "BaleJob_ChkBox", "jokkenew_ChkBox", "junkcar_ChkBox", "dirtSmall_ChkBox", "dirtBig_ChkBox", "lockMinimapChkBox", "debug_ChkBox" })
            {
                Assert.Contains("checkbox " + off + " = False", list);
            }
            // 17 checkboxes less the 7 listed as off leaves 10 that default to True.
            Assert.Equal(10, Count(list, " = True"));
            Assert.DoesNotContain("[message]", Runner.After(output, "setting Minimap train_ChkBox false"));
            // Turning on dirtBig_ChkBox in the game takes effect at once on the big map's
            // renderer, and turning off compassChkBox hides the compass.
            Assert.DoesNotContain("(inactive)", Runner.After(output, "show " + Big + "/Mask/MapMask/BigMapRenderer"));
            Assert.Contains("Compass (inactive)", Runner.After(output, "show " + Mask + "/MinimapRenderMask/Compass"));
            Assert.Contains("[message] Minimap Mod: To apply the changes, please reload the save game. [Ok]", Runner.After(output, "setting Minimap train_ChkBox true"));
        }
    }
}

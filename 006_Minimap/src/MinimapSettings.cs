/*
 * Holds the minimap mod's static helpers for reacting to the game and to the settings. It reads
 * the night flag from the game clock and the player's speed, shows the matching day or night map
 * plane, and zooms the small map camera in or out with speed. Keybinds and buttons open and close
 * the big map, and each of those paths keeps BigMapCanvas and the global "PlayerInMenu" flag in
 * step and calls MinimapCameraZoom.ResetPos. The remaining methods apply checkbox values to the
 * dirt overlays and the compass, but only while the Game scene is loaded.
 */
using System;
using MSCLoader;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Minimap {
    public static class MinimapSettings {
        public static bool CheckIfNight() {
            // Reads the "Night" bool from the clock's PlayMaker variables on every call, so the
            // result follows the game's own day/night state without any caching here.
            bool isNight = MSCGameObjectList.Clock.FsmVariables.GetFsmBool("Night").Value;
            return isNight;
        }
        public static float GetPlayerSpeed() {
            float playerSpeed = MSCGameObjectList.PlayerSpeed.Value;
            return playerSpeed;
        }

        //changes to day/night cycle
        public static void UpdateTimedTextures()
        {
            // Exactly one of the two planes ends up active, so calling this repeatedly with no
            // change in time of day leaves the map as it is.
            if (CheckIfNight() == true)
            {
                AssetBundleLoading.MinimapPlane.SetActive(false);
                AssetBundleLoading.MinimapPlaneNight.SetActive(true);
                return;
            }
            else
            {
                AssetBundleLoading.MinimapPlane.SetActive(true);
                AssetBundleLoading.MinimapPlaneNight.SetActive(false);
                return;
            }
        }

        //zoom effect on small map
        public static void HandleMinimapZoomEffect()
        {
            var baseSize = AssetBundleLoading.MinimapCameraComponent.orthographicSize;

            // Zoom only runs while the size is within 150 to 700. Mathf.Lerp clamps t to 0..1 and
            // always moves toward 150 or 700, so this method alone never pushes the size outside
            // that range.
            if (baseSize >= 150f && baseSize <= 700f)
            {
                var speed = GetPlayerSpeed();

                //if above speed 25 zoom out else zoom in
                if (speed > 25)
                {
                    // Each call moves a small fraction toward 700; e.g. base 200 at speed 125
                    // gives t = 0.01, so the size becomes 205.
                    AssetBundleLoading.MinimapCameraComponent.orthographicSize = Mathf.Lerp(baseSize, 700f, (speed - 25f) * 0.0001f);
                }
                else
                {
                    // Zooms in five times faster per unit of speed; e.g. base 200 at speed 0 gives
                    // t = 0.0125, so 200 shrinks to 199.375. At exactly speed 25, t is 0 and
                    // nothing changes.
                    AssetBundleLoading.MinimapCameraComponent.orthographicSize = Mathf.Lerp(baseSize, 150f, (25f - speed) * 0.0005f);
                }
            }
        }

        //open minimap actions
        public static void HandleKeybindings()
        {
            // Big map keybinds
            if (ModLoader_Settings.ToggleMinimapBig_Keybind.GetKeybindDown())
            {
                // The branches form one if/else-if chain, so only one action runs per call: the
                // big map toggle wins over Escape, and the small map toggle is checked only when
                // neither of those fired.
                if (AssetBundleLoading.BigMapCanvas.activeSelf == false)
                { 
                    AssetBundleLoading.BigMapCanvas.SetActive(true);

                    MinimapCameraZoom.ResetPos(); // cam pos is needed to dedect dragging
                    FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = true; //add this to ignore key inputs (throttle & steering) while map is open
                }
                else
                {
                    AssetBundleLoading.BigMapCanvas.SetActive(false);

                    MinimapCameraZoom.ResetPos(); // cam pos is needed to dedect dragging
                    FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = false;
                }
            }

            else if (Input.GetKeyDown(KeyCode.Escape)) // elese if made so it doesn't close after opening
            {
                // Escape only closes the big map and never opens it; if the map is already closed,
                // the key does nothing here.
                if (AssetBundleLoading.BigMapCanvas.activeSelf == true)
                {
                    AssetBundleLoading.BigMapCanvas.SetActive(false);

                    MinimapCameraZoom.ResetPos(); // cam pos is needed to dedect dragging
                    FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = false;
                }
            }

            // Small map keybinds
            else if (ModLoader_Settings.ToggleMinimapSmall_Keybind.GetKeybindDown())
            {
                // The small map toggle touches only its canvas and leaves "PlayerInMenu"
                // unchanged, so input is not blocked while it is shown.
                if (AssetBundleLoading.MinimapCanvas.activeSelf == false)
                {
                    AssetBundleLoading.MinimapCanvas.SetActive(true);
                }
                else
                {
                    AssetBundleLoading.MinimapCanvas.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Legend visibility, flipped only by MapLegendButtonAction. Closing the big map through
        /// other paths leaves both this flag and MapLegendCanvas as they were.
        /// </summary>
        private static bool IsMapLegendOpen = false;

        public static void CloseButtonAction()
        {
            // Does the same as the Escape path; if the big map is already closed, nothing happens.
            if (AssetBundleLoading.BigMapCanvas.activeSelf == true)
            {
                AssetBundleLoading.BigMapCanvas.SetActive(false);

                MinimapCameraZoom.ResetPos(); // cam pos is needed to dedect dragging
                FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = false;
            }
        }

        public static void MapLegendButtonAction()
        {
            if (AssetBundleLoading.BigMapCanvas.activeSelf == true)
            {
                // The legend can only be toggled while the big map is open; presses made while the
                // map is closed are ignored.
                IsMapLegendOpen = !IsMapLegendOpen;
                AssetBundleLoading.MapLegendCanvas.SetActive(IsMapLegendOpen);
            }
        }

        public static void MinimapSmallDirtToggle()
        {
            // Outside the Game scene the dirt objects are not touched.
            if (ModLoader.CurrentScene == CurrentScene.Game)
            {
                try
                {
                    // Every object in MinimapSmallDirt is set to the checkbox value. With debug
                    // on, each object's resulting activeSelf is printed after its SetActive call.
                    if (ModLoader_Settings.dirtSmall_ChkBox.GetValue())
                    {
                        foreach (var go in AssetBundleLoading.MinimapSmallDirt)
                        {
                            go.SetActive(true);

                            if (ModLoader_Settings.debug_ChkBox.GetValue())
                            {
                                ModConsoleRedirect.ConsolePrint($"Dirt effect small value: {go.activeSelf}", ModConsoleRedirect._colorYellow);
                            }
                        }
                    }
                    else
                    {
                        foreach (var go in AssetBundleLoading.MinimapSmallDirt)
                        {
                            go.SetActive(false);

                            if (ModLoader_Settings.debug_ChkBox.GetValue())
                            {
                                ModConsoleRedirect.ConsolePrint($"Dirt effect small value: {go.activeSelf}", ModConsoleRedirect._colorYellow);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception stops the loop and only its message is printed, so objects
                    // after the failing one keep their old state.
                    ModConsoleRedirect.ConsolePrintError(e.Message);
                }
            }
        }

        public static void ToggleCompass()
        {
            if (ModLoader.CurrentScene == CurrentScene.Game)
            {
                // The compass is set to match the checkbox; unlike the dirt toggles, this method
                // catches no errors.
                if (ModLoader_Settings.compassChkBox.GetValue())
                {
                    AssetBundleLoading.Compass.SetActive(true);
                }
                else
                {
                    AssetBundleLoading.Compass.SetActive(false);
                }
            }
        }

        public static void MinimapBigDirtToggle()
        {
            if (ModLoader.CurrentScene == CurrentScene.Game)
            {
                try
                {
                    // Same pattern as the small dirt toggle, applied to the MinimapBigDirt set
                    // with its own checkbox.
                    if (ModLoader_Settings.dirtBig_ChkBox.GetValue())
                    {
                        foreach (var go in AssetBundleLoading.MinimapBigDirt)
                        {
                            go.SetActive(true);

                            if (ModLoader_Settings.debug_ChkBox.GetValue())
                            {
                                ModConsoleRedirect.ConsolePrint($"Dirt effect big value: {go.activeSelf}", ModConsoleRedirect._colorYellow);
                            }
                        }
                    }
                    else
                    {
                        foreach (var go in AssetBundleLoading.MinimapBigDirt)
                        {
                            go.SetActive(false);

                            if (ModLoader_Settings.debug_ChkBox.GetValue())
                            {
                                ModConsoleRedirect.ConsolePrint($"Dirt effect big value: {go.activeSelf}", ModConsoleRedirect._colorYellow);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // As with the small dirt toggle, a failure leaves the remaining objects
                    // unchanged and prints only the message.
                    ModConsoleRedirect.ConsolePrintError(e.Message);
                }
            }
        }

        public static void ShowChangeReloadMessage()
        {
            if (ModLoader.CurrentScene == CurrentScene.Game)
            {
                // A single "Ok" button with a null action, so the box only closes. The message is
                // shown only while in the Game scene.
                MsgBoxBtn btn1 = ModUI.CreateMessageBoxBtn("Ok", null);
                var btns = new MsgBoxBtn[] { btn1 };
                ModUI.ShowCustomMessage("To apply the changes, please reload the save game.", "Minimap Mod", btns);
            }
        }
    }
}

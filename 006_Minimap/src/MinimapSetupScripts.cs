/*
 * Adds the mod's behaviour components to the GameObjects loaded by AssetBundleLoading and keeps a
 * static reference to each one. It then gives those components the cameras, canvases and player
 * transform they need. AddScripts needs the AssetBundleLoading objects and
 * MSCGameObjectList.PLAYER to exist already, and every property stays null until it has run. Each
 * call adds new components and overwrites the stored references.
 */
using UnityEngine;
using UnityEngine.UI;
using MSCLoader;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;
using Minimap;

namespace Minimap {
    public static class MinimapSetupScripts {
        //call classes & variables
        public static MinimapControllerSmall MinimapControllerSmall { get; set; }
        public static MinimapControllerBig MinimapControllerBig { get; set; }
        public static MinimapCameraZoom MinimapCameraZoom { get; set; }
        public static MinimapDragWindow MinimapDragWindow { get; set; }
        public static MinimapPlayerFollow MinimapPlayerFollow { get; set; }
        public static MinimapJunkCarStatus MinimapJunkCarStatus { get; set; }
        public static MinimapIconController MinimapIconController { get; set; }
        public static MinimapBalesStatus MinimapBalesStatus { get; set; }
        public static MinimapCompassFollow MinimapCompassFollow { get; set; }

        public static void AddScripts()
        {
            //add scripts
            MinimapControllerSmall = AssetBundleLoading.MinimapRenderer.AddComponent<MinimapControllerSmall>();
            MinimapControllerBig = AssetBundleLoading.BigMapRenderer.AddComponent<MinimapControllerBig>();
            MinimapCameraZoom = AssetBundleLoading.BigMapCam.AddComponent<MinimapCameraZoom>();
            MinimapDragWindow = AssetBundleLoading.MinimapChild1.AddComponent<MinimapDragWindow>();
            MinimapPlayerFollow = AssetBundleLoading.MinimapCam.AddComponent<MinimapPlayerFollow>();
            MinimapJunkCarStatus = AssetBundleLoading.MinimapMod.AddComponent<MinimapJunkCarStatus>();
            MinimapBalesStatus = AssetBundleLoading.MinimapMod.AddComponent<MinimapBalesStatus>();

            //add script variables
            MinimapControllerSmall.mapCamera = AssetBundleLoading.MinimapCameraComponent;
            // The small and big map controllers use the same player transform but each gets its
            // own camera.
            MinimapControllerSmall.playerPos = MSCGameObjectList.PLAYER.transform;

            MinimapControllerBig.mapCamera = AssetBundleLoading.BigMapCameraComponent;
            MinimapControllerBig.playerPos = MSCGameObjectList.PLAYER.transform;

            // The zoom component gets the big map canvas as well as its camera.
            MinimapCameraZoom.BigCam = AssetBundleLoading.BigMapCameraComponent;
            MinimapCameraZoom.map = AssetBundleLoading.BigMapCanvas;

            MinimapDragWindow.backgroundImage = AssetBundleLoading.MinimapChild1Image;
            // The drag component sits on MinimapChild1 but is given the MinimapCanvas Canvas and
            // the child's own RectTransform to move.
            MinimapDragWindow.canvas = AssetBundleLoading.MinimapCanvas.GetComponent<Canvas>();
            MinimapDragWindow.dragTransform = AssetBundleLoading.MinimapChild1.GetComponent<RectTransform>();

            MinimapPlayerFollow.player = MSCGameObjectList.PLAYER.transform;

            //icons part
            MinimapIconController = AssetBundleLoading.MinimapMod.AddComponent<MinimapIconController>();

            //compass part
            MinimapCompassFollow = AssetBundleLoading.CompassArrow.AddComponent<MinimapCompassFollow>();
        }
    }
}

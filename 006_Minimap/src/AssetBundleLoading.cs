/*
 * Loads the minimap asset bundle and exposes its prefabs, instantiated UI objects, cameras and
 * buttons as static properties that other classes read. LoadAssetBundle must run before any of
 * these properties is used, because reference properties and fields stay null until it assigns
 * them. It first creates a MinimapMod root and parents the icons and the instantiated canvases,
 * cameras and planes under it. It then walks fixed child paths inside the two canvases to cache
 * masks, renderers, overlays, dirt layers, buttons and the compass. UnloadAssetBundle later
 * releases the bundle while the objects already loaded from it stay in use.
 */
using MSCLoader;
using UnityEngine;
using UnityEngine.UI;

namespace Minimap
{
    public static class AssetBundleLoading
    {

        /// <summary>
        /// Name passed to LoadAssets.LoadBundle in LoadAssetBundle; the bundle it yields must
        /// contain every prefab name requested there.
        /// </summary>
        public static string ABVersionClean = "Minimap.Assets.minimap.unity3d";
        public static string ABVersionDirty = "Minimap.Assets.minimap_dirty.unity3d";

        /// <summary>
        /// Set by LoadAssetBundle and read again by UnloadAssetBundle, so unloading before loading
        /// dereferences null.
        /// </summary>
        public static AssetBundle minimapAB
        {
            get; set;
        }


        /// <summary>
        /// This and the other icon properties below hold the prefab assets exactly as LoadAsset
        /// returns them, not Instantiate copies; JunkCarIcon is the exception.
        /// </summary>
        public static GameObject PlayerIcon
        {
            get; set;
        }

        public static GameObject TeimoIcon
        {
            get; set;
        }

        public static GameObject WoodGuyIcon
        {
            get; set;
        }

        public static GameObject AirStripIcon
        {
            get; set;
        }

        public static GameObject BusIcon
        {
            get; set;
        }

        public static GameObject BusStopIcon
        {
            get; set;
        }

        public static GameObject CabinIcon
        {
            get; set;
        }

        public static GameObject ChurchIcon
        {
            get; set;
        }

        public static GameObject DanceHallIcon
        {
            get; set;
        }

        public static GameObject DumpIcon
        {
            get; set;
        }

        public static GameObject FarmerIcon
        {
            get; set;
        }

        public static GameObject FleetariIcon
        {
            get; set;
        }

        public static GameObject GrandmaIcon
        {
            get; set;
        }

        public static GameObject GreenCarIcon
        {
            get; set;
        }

        public static GameObject HomeIcon
        {
            get; set;
        }


        public static GameObject JokkeIcon
        {
            get; set;
        }

        public static GameObject MansionIcon
        {
            get; set;
        }

        public static GameObject PigmanIcon
        {
            get; set;
        }

        public static GameObject TrainIcon
        {
            get; set;
        }

        public static GameObject ShitIcon
        {
            get; set;
        }

        public static GameObject BoatGuyIcon
        {
            get; set;
        }

        public static GameObject InspectionIcon
        {
            get; set;
        }

        public static GameObject PoopDisposalIcon
        {
            get; set;
        }

        /// <summary>
        /// The only icon built with Object.Instantiate, so it is a scene copy of the loaded prefab
        /// rather than the asset itself.
        /// </summary>
        public static GameObject JunkCarIcon
        {
            get; set;
        }

        /// <summary>
        /// Filled from the asset named "BalesIcon.prefab", whose name differs from this property's.
        /// </summary>
        public static GameObject BaleIcon
        {
            get; set;
        }


        public static GameObject StrawberryIcon
        {
            get; set;
        }


        //
        //vehicles icons        
        //

        public static GameObject FerndaleIcon
        {
            get; set;
        }

        public static GameObject HayoskioIcon
        {
            get; set;
        }

        public static GameObject KekmetIcon
        {
            get; set;
        }

        public static GameObject KekmetTrailerIcon
        {
            get; set;
        }

        public static GameObject JonnezIcon
        {
            get; set;
        }

        public static GameObject RusckoIcon
        {
            get; set;
        }

        public static GameObject GifuIcon
        {
            get; set;
        }

        public static GameObject BoatIcon
        {
            get; set;
        }

        public static GameObject SatsumaIcon
        {
            get; set;
        }

        /// <summary>
        /// Instantiated copy of "MinimapCanvas.prefab"; its "mask" child is the root of every
        /// minimap lookup in LoadAssetBundle.
        /// </summary>
        public static GameObject MinimapCanvas
        {
            get; set;
        }

        public static GameObject MinimapCam
        {
            get; set;
        }

        public static GameObject MinimapPlane
        {
            get; set;
        }

        public static GameObject MinimapPlaneNight
        {
            get; set;
        }

        /// <summary>
        /// Instantiated copy of "BigMap.prefab", renamed to "BigMapCanvas" and deactivated at the
        /// end of LoadAssetBundle.
        /// </summary>
        public static GameObject BigMapCanvas
        {
            get; set;
        }

        public static GameObject BigMapCam
        {
            get; set;
        }

        /// <summary>
        /// The Camera component taken from the instantiated MinimapCam, cached so callers avoid
        /// repeated GetComponent calls.
        /// </summary>
        public static Camera MinimapCameraComponent
        {
            get; set;
        }

        /// <summary>
        /// The "Vignete" object under the big map's Mask/MapMask/Map path; the spelling must match
        /// the prefab.
        /// </summary>
        public static GameObject BigMapOverlay
        {
            get; set;
        }

        public static GameObject MinimapOverlay
        {
            get; set;
        }

        public static Button CloseButton
        {
            get; set;
        }

        public static GameObject BigMapChild1
        {
            get; set;
        }

        /// <summary>
        /// The big map's "Map" object, renamed to "BigMapRenderer" after lookup; it also parents
        /// the big-map dirt layers.
        /// </summary>
        public static GameObject BigMapRenderer
        {
            get; set;
        }




        /// <summary>
        /// The "MinimapRender" object under mask/MinimapRenderMask; it parents the minimap dirt
        /// layers and the vignette overlay.
        /// </summary>
        public static GameObject MinimapRenderer
        {
            get; set;
        }

        public static Camera BigMapCameraComponent
        {
            get; set;
        }

        /// <summary>
        /// Image on the minimap canvas's "mask" child, the same object stored in MinimapChild1.
        /// </summary>
        public static Image MinimapChild1Image
        {
            get; set;
        }

        public static GameObject MinimapChild1
        {
            get; set;
        }

        /// <summary>
        /// Three overlay objects each, in the fixed order screenPattern, grunge, scratches; the
        /// small set comes from MinimapRenderer, the big set from BigMapRenderer.
        /// </summary>
        public static GameObject[] MinimapSmallDirt;
        public static GameObject[] MinimapBigDirt;
        /// <summary>
        /// Root object created first in LoadAssetBundle; SetGameObjectsParent attaches every loaded
        /// icon and instantiated object to its transform.
        /// </summary>
        public static GameObject MinimapMod
        {
            get; set;
        }

        public static Button MapLegendButton
        {
            get; set;
        }
        public static GameObject MapLegendCanvas
        {
            get; set;
        }

        /// <summary>
        /// "Compass" sits under MinimapRenderMask as a sibling of MinimapRender, not inside it.
        /// </summary>
        public static GameObject Compass
        {
            get; set;
        }
        public static GameObject CompassArrow
        {
            get; set;
        }
        /// <summary>
        /// Performs everything in one pass with no null checks on lookups: a missing prefab leaves
        /// a null that the next Instantiate or GetComponent call fails on, and a missing child name
        /// makes the FindChild chain throw a NullReferenceException.
        /// </summary>
        public static void LoadAssetBundle()
        {
            minimapAB = LoadAssets.LoadBundle(ABVersionClean);



            // Initialize the parent GameObject
            MinimapMod = new GameObject("MinimapMod");

            // Load and instantiate the original assets
            GameObject originalMinimap = minimapAB.LoadAsset("MinimapCanvas.prefab") as GameObject;
            // These prefab references are used only as Instantiate sources and are passed to
            // Object.Destroy once the copies exist.
            GameObject originalMinimapCam = minimapAB.LoadAsset("MinimapCam.prefab") as GameObject;
            GameObject originalMinimapPlane = minimapAB.LoadAsset("MinimapPlane.prefab") as GameObject;
            GameObject originalMinimapPlaneNight = minimapAB.LoadAsset("MinimapPlaneNight.prefab") as GameObject;
            GameObject originalBigMap = minimapAB.LoadAsset("BigMap.prefab") as GameObject;
            GameObject originalBigMapCam = minimapAB.LoadAsset("BigMapCam.prefab") as GameObject;
            GameObject originalJunkCarIcon = minimapAB.LoadAsset("JunkCarIcon.prefab") as GameObject;
            GameObject originalMoominHouse = minimapAB.LoadAsset("MoominHouse.prefab") as GameObject;

            // Load and parent the icons to MinimapMod
            PlayerIcon = minimapAB.LoadAsset("PlayerIcon.prefab") as GameObject;
            // Works only because MinimapMod was created above; calling SetGameObjectsParent
            // earlier would dereference a null MinimapMod.
            SetGameObjectsParent(PlayerIcon);

            TeimoIcon = minimapAB.LoadAsset("TeimoIcon.prefab") as GameObject;
            SetGameObjectsParent(TeimoIcon);

            WoodGuyIcon = minimapAB.LoadAsset("WoodGuyIcon.prefab") as GameObject;
            SetGameObjectsParent(WoodGuyIcon);

            AirStripIcon = minimapAB.LoadAsset("AirStripIcon.prefab") as GameObject;
            SetGameObjectsParent(AirStripIcon);

            BusIcon = minimapAB.LoadAsset("BusIcon.prefab") as GameObject;
            SetGameObjectsParent(BusIcon);

            BusStopIcon = minimapAB.LoadAsset("BusStopIcon.prefab") as GameObject;
            SetGameObjectsParent(BusStopIcon);

            CabinIcon = minimapAB.LoadAsset("CabinIcon.prefab") as GameObject;
            SetGameObjectsParent(CabinIcon);

            ChurchIcon = minimapAB.LoadAsset("ChurchIcon.prefab") as GameObject;
            SetGameObjectsParent(ChurchIcon);

            DanceHallIcon = minimapAB.LoadAsset("DanceHallIcon.prefab") as GameObject;
            SetGameObjectsParent(DanceHallIcon);

            DumpIcon = minimapAB.LoadAsset("DumpIcon.prefab") as GameObject;
            SetGameObjectsParent(DumpIcon);

            FarmerIcon = minimapAB.LoadAsset("FarmerIcon.prefab") as GameObject;
            SetGameObjectsParent(FarmerIcon);

            FleetariIcon = minimapAB.LoadAsset("FleetariIcon.prefab") as GameObject;
            SetGameObjectsParent(FleetariIcon);

            GrandmaIcon = minimapAB.LoadAsset("GrandmaIcon.prefab") as GameObject;
            SetGameObjectsParent(GrandmaIcon);

            GreenCarIcon = minimapAB.LoadAsset("GreenCarIcon.prefab") as GameObject;
            SetGameObjectsParent(GreenCarIcon);

            HomeIcon = minimapAB.LoadAsset("HomeIcon.prefab") as GameObject;
            SetGameObjectsParent(HomeIcon);

            JokkeIcon = minimapAB.LoadAsset("JokkeIcon.prefab") as GameObject;
            SetGameObjectsParent(JokkeIcon);

            MansionIcon = minimapAB.LoadAsset("MansionIcon.prefab") as GameObject;
            SetGameObjectsParent(MansionIcon);

            PigmanIcon = minimapAB.LoadAsset("PigmanIcon.prefab") as GameObject;
            SetGameObjectsParent(PigmanIcon);

            TrainIcon = minimapAB.LoadAsset("TrainIcon.prefab") as GameObject;
            SetGameObjectsParent(TrainIcon);

            ShitIcon = minimapAB.LoadAsset("ShitIcon.prefab") as GameObject;
            SetGameObjectsParent(ShitIcon);

            BoatGuyIcon = minimapAB.LoadAsset("BoatGuyIcon.prefab") as GameObject;
            SetGameObjectsParent(BoatGuyIcon);

            InspectionIcon = minimapAB.LoadAsset("InspectionIcon.prefab") as GameObject;
            SetGameObjectsParent(InspectionIcon);

            PoopDisposalIcon = minimapAB.LoadAsset("PoopDisposalIcon.prefab") as GameObject;
            SetGameObjectsParent(PoopDisposalIcon);

            BaleIcon = minimapAB.LoadAsset("BalesIcon.prefab") as GameObject;
            SetGameObjectsParent(BaleIcon);

            StrawberryIcon = minimapAB.LoadAsset("StrawberryIcon.prefab") as GameObject;
            SetGameObjectsParent(StrawberryIcon);

            FerndaleIcon = minimapAB.LoadAsset("FerndaleIcon.prefab") as GameObject;
            SetGameObjectsParent(FerndaleIcon);

            HayoskioIcon = minimapAB.LoadAsset("HayoskioIcon.prefab") as GameObject;
            SetGameObjectsParent(HayoskioIcon);

            KekmetIcon = minimapAB.LoadAsset("KekmetIcon.prefab") as GameObject;
            SetGameObjectsParent(KekmetIcon);

            KekmetTrailerIcon = minimapAB.LoadAsset("KekmetTrailerIcon.prefab") as GameObject;
            SetGameObjectsParent(KekmetTrailerIcon);

            JonnezIcon = minimapAB.LoadAsset("JonnezIcon.prefab") as GameObject;
            SetGameObjectsParent(JonnezIcon);

            RusckoIcon = minimapAB.LoadAsset("RusckoIcon.prefab") as GameObject;
            SetGameObjectsParent(RusckoIcon);

            GifuIcon = minimapAB.LoadAsset("GifuIcon.prefab") as GameObject;
            SetGameObjectsParent(GifuIcon);

            BoatIcon = minimapAB.LoadAsset("BoatIcon.prefab") as GameObject;
            SetGameObjectsParent(BoatIcon);

            SatsumaIcon = minimapAB.LoadAsset("SatsumaIcon.prefab") as GameObject;
            SetGameObjectsParent(SatsumaIcon);

            // Instantiate and parent the original prefabs to MinimapMod
            JunkCarIcon = Object.Instantiate(originalJunkCarIcon);
            // From here on, each object is an instantiated copy parented under MinimapMod, so
            // later changes affect the copy and not the bundle's prefab.
            SetGameObjectsParent(JunkCarIcon);

            MinimapCanvas = Object.Instantiate(originalMinimap);
            SetGameObjectsParent(MinimapCanvas);

            MinimapCam = Object.Instantiate(originalMinimapCam);
            SetGameObjectsParent(MinimapCam);

            MinimapPlane = Object.Instantiate(originalMinimapPlane);
            SetGameObjectsParent(MinimapPlane);

            MinimapPlaneNight = Object.Instantiate(originalMinimapPlaneNight);
            SetGameObjectsParent(MinimapPlaneNight);

            BigMapCanvas = Object.Instantiate(originalBigMap);
            SetGameObjectsParent(BigMapCanvas);

            BigMapCam = Object.Instantiate(originalBigMapCam);
            SetGameObjectsParent(BigMapCam);

            // Destroy the original assets to free memory
            Object.Destroy(originalMinimap);
            Object.Destroy(originalMinimapCam);
            Object.Destroy(originalMinimapPlane);
            Object.Destroy(originalMinimapPlaneNight);
            Object.Destroy(originalBigMap);
            Object.Destroy(originalBigMapCam);
            Object.Destroy(originalJunkCarIcon);
            Object.Destroy(originalMoominHouse);

            // Component lookups happen after instantiation, so they read the copies stored in the
            // properties.
            BigMapCameraComponent = BigMapCam.GetComponent<Camera>();


            // The minimap canvas uses a lowercase "mask" child while the big map uses "Mask";
            // names must match the prefab hierarchy exactly.
            MinimapChild1Image = MinimapCanvas.transform.FindChild("mask").gameObject.GetComponent<Image>();
            MinimapChild1 = MinimapCanvas.transform.FindChild("mask").gameObject;
            MinimapCameraComponent = MinimapCam.GetComponent<Camera>();
            // FindChild returns null for a missing name, so any wrong segment in this chain throws
            // at the next member access.
            BigMapOverlay = BigMapCanvas.transform.FindChild("Mask").transform.FindChild("MapMask").transform.FindChild("Map").FindChild("Vignete").gameObject;
            MinimapOverlay = MinimapCanvas.transform.FindChild("mask").transform.FindChild("MinimapRenderMask").transform.FindChild("MinimapRender").transform.FindChild("VigneteOverlay").gameObject;

            //Map Buttons
            CloseButton = BigMapCanvas.transform.FindChild("Mask").transform.FindChild("CloseMap").GetComponent<Button>();
            // The legend button and the legend panel both sit directly under the big map's "Mask"
            // object, beside CloseMap.
            MapLegendButton = BigMapCanvas.transform.FindChild("Mask").transform.FindChild("LegendButton").GetComponent<Button>();
            MapLegendCanvas = BigMapCanvas.transform.FindChild("Mask").transform.FindChild("MapLegend").gameObject;
            // Load GameObjects
            BigMapChild1 = BigMapCanvas.transform.FindChild("Mask").gameObject;
            BigMapRenderer = BigMapCanvas.transform.FindChild("Mask").transform.FindChild("MapMask").transform.FindChild("Map").gameObject;
            // Instantiate names copies with a "(Clone)" suffix; these two objects get fixed names
            // instead, while the others keep the suffix.
            BigMapRenderer.name = "BigMapRenderer";
            BigMapCanvas.name = "BigMapCanvas";
            MinimapRenderer = MinimapCanvas.transform.FindChild("mask").transform.FindChild("MinimapRenderMask").transform.FindChild("MinimapRender").gameObject;

            // Uses Transform.Find, the same lookup as FindChild; all three children must exist
            // under MinimapRenderer or array creation throws.
            MinimapSmallDirt = new GameObject[]
            {
            MinimapRenderer.transform.Find("screenPattern").gameObject,
            MinimapRenderer.transform.Find("grunge").gameObject,
            MinimapRenderer.transform.Find("scratches").gameObject
        };

            // Same three child names looked up under BigMapRenderer, so index 0, 1 and 2 line up
            // between the small and big arrays.
            MinimapBigDirt = new GameObject[]
            {
            BigMapRenderer.transform.Find("screenPattern").gameObject,
            BigMapRenderer.transform.Find("grunge").gameObject,
            BigMapRenderer.transform.Find("scratches").gameObject
        };

            // Subscribe to UnityEvent
            CloseButton.onClick.AddListener(() => MinimapSettings.CloseButtonAction());
            // Both button handlers forward to MinimapSettings; the lambdas add no state of their
            // own.
            MapLegendButton.onClick.AddListener(() => MinimapSettings.MapLegendButtonAction());


            //Load Compass
            Compass = MinimapCanvas.transform.FindChild("mask").transform.FindChild("MinimapRenderMask").transform.FindChild("Compass").gameObject;
            // CompassArrow is looked up under Compass, so Compass must be assigned first.
            CompassArrow = Compass.transform.Find("CompassArrow").gameObject;

            // Deactivation comes after every lookup and listener setup, so the big map starts
            // hidden with all its references already cached.
            BigMapCanvas.SetActive(false);
        }

        // Helper method to set the parent of the given GameObject
        private static void SetGameObjectsParent(GameObject gameObject)
        {
            // A null argument is skipped silently, so an icon missing from the bundle leaves its
            // property null instead of throwing here.
            if (gameObject != null)
            {
                // Passing false keeps the object's local position, rotation and scale as they were
                // in the prefab instead of preserving its world placement under the new parent.
                gameObject.transform.SetParent(MinimapMod.transform, false);
            }
        }

        public static void UnloadAssetBundle()
        {
            // Unload(false) drops the bundle but leaves already loaded assets and instantiated
            // objects alive, so the static properties stay usable.
            minimapAB.Unload(false);
        }
    }
}

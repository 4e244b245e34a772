/*
 * Checks that the objects cached by MSCGameObjectList sit where the mod expects in the scene
 * hierarchy, and reports the result to the mod console. CheckGameObjectPaths reads the cached
 * objects, so its results only mean something after MSCGameObjectList.MSCFindGameObjects has run.
 * It turns each object into a slash-separated path with GetDebugPath, recording a placeholder for
 * any object it cannot read. It then looks for every expected path string among the collected
 * paths. A missing path produces bold errors; a found path is printed only when the debug setting
 * is on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Minimap
{
    /// <summary>
    /// Also hosts GetDebugPath as an extension method on Transform, so it can be called as
    /// transform.GetDebugPath().
    /// </summary>
    public static class MinimapDebug
    {
        ////////////////////////////////////////////////////////////
        //MinimapDebug
        //This class will help with MSC Objects debugging, this will check if GameObject Path are correct and points to the proper Gameobject
        //
        //Public Variables
        public static string CurrentGameObjectPath;
        //
        //Public Readonly variables, expected paths of the objects in game
        public static readonly string SUN = "MAP/SUN/Pivot/SUN";
        /// <summary>
        /// Expected values are full paths from the scene root, in the same form GetDebugPath
        /// produces, so they can be compared with plain string equality.
        /// </summary>
        public static readonly string MAP = "MAP";
        public static readonly string PLAYER = "PLAYER";
        public static readonly string GameCanvas = "Systems";
        public static readonly string GameOptionsMenu = "Systems/OptionsMenu";
        /// <summary>
        /// All three bus stops share one expected string because MSCGameObjectList takes them as
        /// children of MAP by index. The membership check below decides how these duplicates match.
        /// </summary>
        public static readonly string BusStop1 = "MAP/BusStop";
        public static readonly string BusStop2 = "MAP/BusStop";
        public static readonly string BusStop3 = "MAP/BusStop";
        public static readonly string BusStop4 = "TRAFFIC/BusStopKesseli";
        public static readonly string BusStop5 = "TRAFFIC/BusStopLoppe";
        public static readonly string BusStop6 = "TRAFFIC/BusStopRykipohja";
        public static readonly string Inspection = "INSPECTION";
        public static readonly string PoopDisposal = "WATERFACILITY/MESH";
        public static readonly string STORE = "STORE";
        public static readonly string WoodGuy = "JOBS/HouseWood1";
        public static readonly string AirStrip = "DRAGRACE";
        /// <summary>
        /// Bus is not readonly: CheckGameObjectPaths overwrites it with the path the bus currently
        /// has.
        /// </summary>
        public static string Bus = "BUS";
        public static readonly string Cabin = "COTTAGE";
        public static readonly string Church = "PERAJARVI/CHURCH";
        public static readonly string DanceHall = "DANCEHALL";
        public static readonly string Dump = "LANDFILL/LandFillCollider";
        public static readonly string Farmer = "JOBS/Farm";
        public static readonly string Fleetari = "REPAIRSHOP";
        public static readonly string Grandma = "JOBS/Mummola";
        public static readonly string GreenCar = "TRAFFIC/VehiclesDirtRoad/Rally/FITTAN";
        public static readonly string Home = "YARD/Building";
        public static readonly string JokkeOld = "JOBS/HouseDrunk";
        public static readonly string JokkeNew = "JOBS/HouseDrunkNew";
        /// <summary>
        /// MSCGameObjectList finds this object by bare name, which matches at any depth. This full
        /// path is what pins down its parent chain; the same holds for Train.
        /// </summary>
        public static readonly string Mansion = "MAP/Buildings/DINGONBIISI";
        public static readonly string Pigman = "CABIN/Cabin";
        public static readonly string Train = "TRAIN/SpawnEast/TRAIN";
        public static readonly string BoatGuy = "TRAFFIC/Lake/AIboat1";
        public static readonly string ShitHouse1 = "JOBS/HouseShit1";
        public static readonly string ShitHouse2 = "JOBS/HouseShit2";
        public static readonly string ShitHouse3 = "JOBS/HouseShit3";
        public static readonly string ShitHouse4 = "JOBS/HouseShit4";
        public static readonly string ShitHouse5 = "JOBS/HouseShit5";
        public static readonly string Strawberry = "JOBS/StrawberryField";
        ////////////////////////////////////////////////////////////
        public static string GetDebugPath(this Transform current)
        {
            if (current.parent == null)
                return current.name;
            return current.parent.GetDebugPath() + "/" + current.name;
        }
        public static void CheckGameObjectPaths()
        {
            // Uses the bus's actual path as its expected path, so the Bus entry is compared with
            // its own location. If the bus was not found, .transform throws here and none of the
            // checks run.
            Bus = GetDebugPath(MSCGameObjectList.Bus.transform);

            //Here we are creating lists so we can compare the paths of the GameObject if it points to the proper object
            List<GameObject> GameObjectNamesList = new List<GameObject>();
            // Objects are added in the same order as the expected strings below, but the final
            // comparison does not pair them by position.
            GameObjectNamesList.Add(MSCGameObjectList.SUN);
            GameObjectNamesList.Add(MSCGameObjectList.MAP);
            GameObjectNamesList.Add(MSCGameObjectList.PLAYER);
            GameObjectNamesList.Add(MSCGameObjectList.GameCanvas);
            GameObjectNamesList.Add(MSCGameObjectList.GameOptionsMenu);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop1);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop2);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop3);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop4);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop5);
            GameObjectNamesList.Add(MSCGameObjectList.BusStop6);
            GameObjectNamesList.Add(MSCGameObjectList.Inspection);
            GameObjectNamesList.Add(MSCGameObjectList.PoopDisposal);
            GameObjectNamesList.Add(MSCGameObjectList.STORE);
            GameObjectNamesList.Add(MSCGameObjectList.WoodGuy);
            GameObjectNamesList.Add(MSCGameObjectList.AirStrip);
            GameObjectNamesList.Add(MSCGameObjectList.Bus);
            GameObjectNamesList.Add(MSCGameObjectList.Cabin);
            GameObjectNamesList.Add(MSCGameObjectList.Church);
            GameObjectNamesList.Add(MSCGameObjectList.DanceHall);
            GameObjectNamesList.Add(MSCGameObjectList.Dump);
            GameObjectNamesList.Add(MSCGameObjectList.Farmer);
            GameObjectNamesList.Add(MSCGameObjectList.Fleetari);
            GameObjectNamesList.Add(MSCGameObjectList.Grandma);
            GameObjectNamesList.Add(MSCGameObjectList.GreenCar);
            GameObjectNamesList.Add(MSCGameObjectList.Home);
            GameObjectNamesList.Add(MSCGameObjectList.JokkeOld);
            GameObjectNamesList.Add(MSCGameObjectList.JokkeNew);
            GameObjectNamesList.Add(MSCGameObjectList.Mansion);
            GameObjectNamesList.Add(MSCGameObjectList.Pigman);
            GameObjectNamesList.Add(MSCGameObjectList.Train);
            GameObjectNamesList.Add(MSCGameObjectList.BoatGuy);
            GameObjectNamesList.Add(MSCGameObjectList.ShitHouse1);
            GameObjectNamesList.Add(MSCGameObjectList.ShitHouse2);
            GameObjectNamesList.Add(MSCGameObjectList.ShitHouse3);
            GameObjectNamesList.Add(MSCGameObjectList.ShitHouse4);
            GameObjectNamesList.Add(MSCGameObjectList.ShitHouse5);
            GameObjectNamesList.Add(MSCGameObjectList.Strawberry);

            //Here we have our existing path list from gameobject
            List<string> PathNameExisting = new List<string>();
            PathNameExisting.Add(SUN);
            PathNameExisting.Add(MAP);
            PathNameExisting.Add(PLAYER);
            PathNameExisting.Add(GameCanvas);
            PathNameExisting.Add(GameOptionsMenu);
            PathNameExisting.Add(BusStop1);
            PathNameExisting.Add(BusStop2);
            PathNameExisting.Add(BusStop3);
            PathNameExisting.Add(BusStop4);
            PathNameExisting.Add(BusStop5);
            PathNameExisting.Add(BusStop6);
            PathNameExisting.Add(Inspection);
            PathNameExisting.Add(PoopDisposal);
            PathNameExisting.Add(STORE);
            PathNameExisting.Add(WoodGuy);
            PathNameExisting.Add(AirStrip);
            PathNameExisting.Add(Bus);
            PathNameExisting.Add(Cabin);
            PathNameExisting.Add(Church);
            PathNameExisting.Add(DanceHall);
            PathNameExisting.Add(Dump);
            PathNameExisting.Add(Farmer);
            PathNameExisting.Add(Fleetari);
            PathNameExisting.Add(Grandma);
            PathNameExisting.Add(GreenCar);
            PathNameExisting.Add(Home);
            PathNameExisting.Add(JokkeOld);
            PathNameExisting.Add(JokkeNew);
            PathNameExisting.Add(Mansion);
            PathNameExisting.Add(Pigman);
            PathNameExisting.Add(Train);
            PathNameExisting.Add(BoatGuy);
            PathNameExisting.Add(ShitHouse1);
            PathNameExisting.Add(ShitHouse2);
            PathNameExisting.Add(ShitHouse3);
            PathNameExisting.Add(ShitHouse4);
            PathNameExisting.Add(ShitHouse5);
            PathNameExisting.Add(Strawberry);
            //Here we create our new path list for saving all path names from existing GameObject list
            List<string> GameObjectPathList = new List<string>();
            // Builds one path per cached object, so GameObjectPathList ends with as many entries
            // as GameObjectNamesList.
            foreach (var elementInGameObjectList in GameObjectNamesList)
            {
                // A null entry, from an object that was not found, throws on .transform. The catch
                // records ERROR instead, so the loop continues and the missing object shows up as
                // an unmatched expected path.
                try
                {
                    if (elementInGameObjectList.transform.GetDebugPath() == null)
                    {
                        CurrentGameObjectPath = "ERROR: Path is NULL!";
                    }
                    else
                    {
                        // CurrentGameObjectPath is static, so after the loop it holds the path or
                        // placeholder of the last object, Strawberry.
                        CurrentGameObjectPath = elementInGameObjectList.transform.GetDebugPath();
                    }
                    GameObjectPathList.Add(CurrentGameObjectPath);
                }
                catch
                {
                    CurrentGameObjectPath = "ERROR";
                    GameObjectPathList.Add(CurrentGameObjectPath);
                }
            }
            foreach (var existingPathElement in PathNameExisting)
            {
                // This is a membership test, not a pairwise one: each expected string passes if
                // any collected path equals it. Example: if BusStop1 resolves to MAP/BusStop and
                // BusStop2 resolves elsewhere, all three MAP/BusStop entries still pass. The ERROR
                // placeholder matches no expected path.
                if (!GameObjectPathList.Contains(existingPathElement))
                {
                    // Each miss prints two bold error lines: a generic one, then the expected path
                    // that was not found.
                    ModConsoleRedirect.ConsolePrintError("GameObject paths incorrect!", true);
                    ModConsoleRedirect.ConsolePrintError("GameObject " + existingPathElement + " have incorrect path!", true);
                }
                else
                {
                    // Found paths are logged only in debug mode; misses are logged regardless of
                    // that setting.
                    if(ModLoader_Settings.debug_ChkBox.GetValue())
                    {
                        ModConsoleRedirect.ConsolePrint("Found GameObject path: " + existingPathElement, ModConsoleRedirect._colorYellow, false);
                    }
                }
            }
        }
    }
}

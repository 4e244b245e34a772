/*
 * Caches references to scene objects, PlayMaker state machines and FSM variables that the minimap
 * code reads, so other classes can use these static properties instead of searching the scene.
 * MSCFindGameObjects fills every property in one pass. It has to run after the game scene exists
 * and before anything reads the properties, which are null until then. Lookups depend on each
 * other in order: SUN before Clock, Systems before the options menu, REPAIRSHOP before the junk
 * cars, and PLAYER before PlayerSpeed. If a lookup returns null and a later line dereferences it,
 * that line throws, and every property after it stays unset.
 */
using MSCLoader;
using HutongGames.PlayMaker;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Linq;

namespace Minimap
{
    public static class MSCGameObjectList
    {
        ////////////////////////////////////////////////////////////
        //MSCGameObjectList
        //This class help to store all necessary Unity objects needed to manipula minimap
        //
        //Public Variables
        public static GameObject SUN { get; set; }
        public static GameObject MAP { get; set; }
        public static GameObject PLAYER { get; set; }
        public static GameObject GameCanvas { get; set; }
        public static GameObject GameOptionsMenu { get; set; }
        /// <summary>
        /// The first PlayMakerFSM attached to SUN, taken by index, so it depends on the order of
        /// components on that object.
        /// </summary>
        public static PlayMakerFSM Clock { get; set; }
        public static GameObject BusStop1 { get; set; }
        public static GameObject BusStop2 { get; set; }
        public static GameObject BusStop3 { get; set; }
        public static GameObject BusStop4 { get; set; }
        public static GameObject BusStop5 { get; set; }
        public static GameObject BusStop6 { get; set; }
        public static GameObject Inspection { get; set; }
        public static GameObject PoopDisposal { get; set; }
        public static GameObject STORE { get; set; }
        public static GameObject WoodGuy { get; set; }
        public static GameObject AirStrip { get; set; }
        public static GameObject Bus { get; set; }
        public static GameObject Cabin { get; set; }
        public static GameObject Church { get; set; }
        public static GameObject DanceHall { get; set; }
        public static GameObject Dump { get; set; }
        public static GameObject Farmer { get; set; }
        public static GameObject Fleetari { get; set; }
        public static GameObject Grandma { get; set; }
        public static GameObject GreenCar { get; set; }
        public static GameObject Home { get; set; }
        public static GameObject JokkeOld { get; set; }
        public static GameObject JokkeNew { get; set; }
        public static GameObject Mansion { get; set; }
        public static GameObject Pigman { get; set; }
        public static GameObject Train { get; set; }
        public static GameObject BoatGuy { get; set; }
        public static GameObject ShitHouse1 { get; set; }
        public static GameObject ShitHouse2 { get; set; }
        public static GameObject ShitHouse3 { get; set; }
        public static GameObject ShitHouse4 { get; set; }
        public static GameObject ShitHouse5 { get; set; }
        /// <summary>
        /// The junk car values are captured from the junk yard FSM when MSCFindGameObjects runs.
        /// Later reassignments of those FSM variables are not seen here until it runs again.
        /// </summary>
        public static GameObject JunkCar1 { get; set; }
        public static GameObject JunkCar2 { get; set; }
        public static GameObject JunkCar3 { get; set; }
        public static GameObject JunkCar4 { get; set; }
        /// <summary>
        /// Holds the FsmFloat variable itself, not its Value, so reading Value later gives the
        /// player's current speed.
        /// </summary>
        public static FsmFloat PlayerSpeed { get; set; }
        public static GameObject Strawberry { get; set; }
        public static GameObject Ferndale { get; set; }
        public static GameObject Hayosiko { get; set; }
        public static GameObject Kekmet { get; set; }
        public static GameObject KekmetTrailer { get; set; }
        public static GameObject Jonnez { get; set; }
        public static GameObject Ruscko { get; set; }
        public static GameObject Gifu { get; set; }
        public static GameObject Boat { get; set; }
        public static GameObject Satsuma { get; set; }
        ////////////////////////////////////////////////////////////
        public static void MSCFindGameObjects()
        {
            // GameObject.Find with a slashed path walks down from a root object. It returns only
            // active objects, and null when nothing matches.
            SUN = GameObject.Find("MAP/SUN/Pivot/SUN");
            MAP = GameObject.Find("MAP");
            PLAYER = GameObject.Find("PLAYER");
            GameCanvas = GameObject.Find("Systems");
            // The Transform lookup also reaches inactive children. This line throws if Systems was
            // not found or has no OptionsMenu child.
            GameOptionsMenu = GameCanvas.transform.FindChild("OptionsMenu").gameObject;
            // Index 0 throws if SUN carries no PlayMakerFSM.
            Clock = SUN.GetComponents<PlayMakerFSM>()[0];
            // The first three bus stops are picked by sibling index under MAP (children 21, 22 and
            // 45). Reordering or adding children under MAP changes which objects they become.
            // MinimapDebug expects each of them at MAP/BusStop.
            BusStop1 = GameObject.Find("MAP").transform.GetChild(21).gameObject;
            BusStop2 = GameObject.Find("MAP").transform.GetChild(22).gameObject;
            BusStop3 = GameObject.Find("MAP").transform.GetChild(45).gameObject;
            BusStop4 = GameObject.Find("TRAFFIC/BusStopKesseli");
            BusStop5 = GameObject.Find("TRAFFIC/BusStopLoppe");
            BusStop6 = GameObject.Find("TRAFFIC/BusStopRykipohja");
            Inspection = GameObject.Find("INSPECTION");
            PoopDisposal = GameObject.Find("WATERFACILITY/MESH");
            STORE = GameObject.Find("STORE");
            WoodGuy = GameObject.Find("JOBS/HouseWood1");
            AirStrip = GameObject.Find("DRAGRACE");
            Bus = GameObject.Find("BUS");
            Cabin = GameObject.Find("COTTAGE");
            Church = GameObject.Find("PERAJARVI/CHURCH");
            DanceHall = GameObject.Find("DANCEHALL");
            Dump = GameObject.Find("LANDFILL/LandFillCollider");
            Farmer = GameObject.Find("JOBS/Farm");
            Fleetari = GameObject.Find("REPAIRSHOP");
            Grandma = GameObject.Find("JOBS/Mummola");
            // Walks TRAFFIC/VehiclesDirtRoad, then Rally, then FITTAN. Each step throws if the
            // step before it returned null.
            GreenCar = GameObject.Find("TRAFFIC/VehiclesDirtRoad").transform.FindChild("Rally").transform.FindChild("FITTAN").gameObject;
            Home = GameObject.Find("YARD/Building");
            JokkeOld = GameObject.Find("JOBS/HouseDrunk");
            JokkeNew = GameObject.Find("JOBS/HouseDrunkNew");
            Mansion = GameObject.Find("DINGONBIISI");
            Pigman = GameObject.Find("CABIN/Cabin");
            Train = GameObject.Find("TRAIN");
            BoatGuy = GameObject.Find("TRAFFIC/Lake/AIboat1");
            ShitHouse1 = GameObject.Find("JOBS/HouseShit1");
            ShitHouse2 = GameObject.Find("JOBS/HouseShit2");
            ShitHouse3 = GameObject.Find("JOBS/HouseShit3");
            ShitHouse4 = GameObject.Find("JOBS/HouseShit4");
            ShitHouse5 = GameObject.Find("JOBS/HouseShit5");
            // Each junk car comes from a GameObject variable of the FSM on the JunkYardJob child
            // of REPAIRSHOP. That FSM is looked up again on each of the four lines.
            JunkCar1 = Fleetari.transform.Find("JunkYardJob").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("JunkCar1").Value;
            JunkCar2 = Fleetari.transform.Find("JunkYardJob").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("JunkCar2").Value;
            JunkCar3 = Fleetari.transform.Find("JunkYardJob").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("JunkCar3").Value;
            JunkCar4 = Fleetari.transform.Find("JunkYardJob").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("JunkCar4").Value;
            Strawberry = GameObject.Find("JOBS/StrawberryField");
            // Vehicles are found by their full root names, bracketed text included, so any change
            // to those names leaves the property null.
            Ferndale = GameObject.Find("FERNDALE(1630kg)");
            Hayosiko = GameObject.Find("HAYOSIKO(1500kg, 250)");
            Kekmet = GameObject.Find("KEKMET(350-400psi)");
            KekmetTrailer = GameObject.Find("FLATBED");
            Jonnez = GameObject.Find("JONNEZ ES(Clone)");
            Ruscko = GameObject.Find("RCO_RUSCKO12(270)");
            // Find reads the slash in this name as a path, so the object is matched by its name.
            Gifu = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == "GIFU(750/450psi)");
            Boat = GameObject.Find("BOAT");
            Satsuma = GameObject.Find("SATSUMA(557kg, 248)");
            // Descends the player rig through Pivot, AnimPivot, Camera and FPSCamera, then takes
            // the PlayerSpeed float from the FSM on FPSCamera.
            PlayerSpeed = PLAYER.transform.Find("Pivot").transform.Find("AnimPivot").transform.Find("Camera").transform.Find("FPSCamera").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmFloat("PlayerSpeed");
        }
    }
}

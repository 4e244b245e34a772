/*
 * Replaces highway traffic with a modded spawner. Settings are registered with the loader and read
 * once at load. At load, the asset bundle is unpacked, modded routes and brake zones go under the
 * traffic node, and vanilla highway cars are disabled. A configured car spawner, a unique car
 * spawner and helper components sharing the spawner are then added. Vanilla special vehicles are
 * switched off by disabling actions inside an existing PlayMaker state machine. Two debug helpers
 * find the nearest waypoint and spawn one car by hand.
 */
using MSCLoader;
using System;
using System.CodeDom;
using System.Linq;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class TrafficCarExpansion : Mod
    {
        public override string ID => "TrafficCarExpansion";
        public override string Name => "Traffic Car Expansion";
        public override string Author => "Telvavia";
        public override string Version => "1.02";
        public override string Description => "A mod that greatly expands upon the highway traffic, aiming to increase the variety and intelligence of AI cars";

        SettingsSliderInt min_spawns; // traffic spawn settings
        SettingsSliderInt max_spawns;
        SettingsCheckBox disable_regen;
        SettingsCheckBox sleep_regen;

        SettingsCheckBox disable_fittan; // default traffic settings
        SettingsCheckBox disable_caravan;
        SettingsCheckBox disable_menace;

        public override void ModSetup()
        {
            SetupFunction(Setup.OnLoad, Mod_OnLoad);
            SetupFunction(Setup.ModSettings, Mod_Settings);
            SetupFunction(Setup.Update, Mod_Update);
        }

        void Mod_Settings()
        {
            Settings.AddText(this, $"Settings will take effect only after game reload");
            Settings.AddHeader(this, $"Mod vehicle spawn settings");
            // Checked means regeneration stays on; Mod_OnLoad sets DontRegenCars only when this
            // box is cleared.
            disable_regen = Settings.AddCheckBox(this, "disable_regen", "Regenerate cars everytime highway is entered", true);
            sleep_regen = Settings.AddCheckBox(this, "sleep_regen", "Regenerate cars on sleeping", true);
            // Both sliders span 10 to 25 cars, with the minimum defaulting to 10 and the maximum
            // to 25.
            min_spawns = Settings.AddSlider(this, "min_spawns", "Minimum amount of traffic cars that can be spawned during daytime", 10, 25, 10);
            max_spawns = Settings.AddSlider(this, "max_spawns", "Maximum amount of traffic cars that can be spawned at once", 10, 25, 25);
            Settings.AddHeader(this, $"Disable vanilla highway vehicles");
            disable_fittan = Settings.AddCheckBox(this, "disable_fittan", "Disable Red Highway Fittan", true);
            // This note appears only when that mod is present, which matches the check in
            // Mod_OnLoad that keeps the caravan actions enabled.
            if (ModLoader.IsModPresent("MooseHunter")) Settings.AddText(this, "Note: Regardless of the setting, Caravan Pölsa will not be disabled with Moose Hunter mod active, to prevent incompatibilities");
            disable_caravan = Settings.AddCheckBox(this, "disable_caravan", "Disable Caravan Pölsa", true);
            disable_menace = Settings.AddCheckBox(this, "disable_menace", "Disable Green Menace", true);
        }

        void Mod_OnLoad() // init and such
        {
            // load modded objects
            var assets = LoadAssets.LoadBundle(Properties.Resources.bundle);
            var carspawner = assets.LoadAsset<GameObject>("CarSpawner.prefab");
            var uniqueCarSpawner = assets.LoadAsset<GameObject>("UniqueCarSpawner.prefab");
            var brakezonesNew = assets.LoadAsset<GameObject>("Brakezones_Modded.prefab");
            var routesNew = assets.LoadAsset<GameObject>("Routes_Modded.prefab");
            // Unload(false) releases the bundle itself but keeps the four prefabs loaded above,
            // which are instantiated below.
            assets.Unload(false);

            // parent them where they need to be parented
            var traff = GameObject.Find("TRAFFIC"); // detects traffic node
            var cars = traff.transform.Find("VehiclesHighway").gameObject;

            // adds routes/brakezones
            var newBrakezones = GameObject.Instantiate(brakezonesNew); // instantiate the modded route(see function for specifics)
            newBrakezones.name = "Brakezones_Modded";
            // ParentObj zeroes the local transform, so the modded brake zones and routes sit
            // exactly at the Routes node's origin with unit scale.
            ParentObj(newBrakezones.transform, traff.transform.Find("Routes"));

            var newRoutes = GameObject.Instantiate(routesNew); // instantiate the modded route(see function for specifics)
            newRoutes.name = "Routes_Modded";
            ParentObj(newRoutes.transform, traff.transform.Find("Routes"));

            // spawns mod spawner(deletes vanilla ones), spawns unique car spawner
            var attach = cars.AddComponent<DisableVanillaCars>(); // adds handler to disable vanilla cars
            attach.Disable();

            var NewCarSpawner = GameObject.Instantiate(carspawner); // spawns the car spawner thing
            NewCarSpawner.transform.SetParent(cars.transform);
            NewCarSpawner.name = "TrafficModCarSpawner";

            var CarHolder = new GameObject("TrafficModCars"); // holds mod cars
            ParentObj(CarHolder.transform, cars.transform);
            // Every field is assigned before the spawner is activated: the parent for spawned
            // cars, the sun FSM's Night bool, sleep respawn, regeneration and the car count
            // limits.
            CarSpawner handler = NewCarSpawner.GetComponent<CarSpawner>();
            handler.parent = CarHolder.transform; // assigns object it needs to parent spawned cars to
            handler.night = GameObject.Find("MAP").transform.Find("SUN/Pivot/SUN").GetPlayMaker("Color").FsmVariables.FindFsmBool("Night"); // assigns night variable
            handler.RespawnOnSleep = sleep_regen.GetValue(); // changed settings available for traffic spawning
            // Regeneration is turned off only when the checkbox is cleared; when it is checked,
            // DontRegenCars keeps whatever value the prefab had.
            if (!disable_regen.GetValue()) handler.DontRegenCars = true;
            handler.minCars = min_spawns.GetValue();
            handler.maxCars = max_spawns.GetValue();
            NewCarSpawner.SetActive(true);

            var UniqueSpawner = GameObject.Instantiate(uniqueCarSpawner); // spawns the unique car spawner thing
            UniqueSpawner.transform.SetParent(NewCarSpawner.transform);
            UniqueSpawner.name = "UniqueCarSpawner";

            // Both helper components get the same spawner handler, and the sleep handler also gets
            // the UniqueCarManager found on the unique spawner.
            var facty = traff.AddComponent<PerajarviDecider>(); // decides whether we add the truck or the unique car
            facty.spawner = handler;
            facty.setup = true;

            var sleepAttach = traff.AddComponent<DespawnCarsOnSleep>();
            sleepAttach.spawner = handler;
            sleepAttach.manager = UniqueSpawner.GetComponent<UniqueCarManager>();

            // Only the loaded prefab objects are destroyed; the instances created from them stay
            // in the scene.
            GameObject.Destroy(carspawner);
            GameObject.Destroy(uniqueCarSpawner);
            GameObject.Destroy(brakezonesNew);
            GameObject.Destroy(routesNew);

            // disable default traffic
            var FSM = cars.GetPlayMaker("GreenMenace"); // gets vanilla green menace fsm
            FSM.InitializeFSM(); // for some reason, this script has issues with the FSM initializing itself. It is only here to be sure that the script decides whether to enable/disable any actions.
            // Actions are disabled by their position in each state's action list. The indices 1, 3
            // and 4 here, and 0 in the Car state, therefore depend on the vanilla FSM keeping that
            // order.
            var state = FSM.GetState("Check day"); // gets specific state from FSM

            if (disable_fittan.GetValue()) state.Actions[1].Enabled = false;
            if (disable_caravan.GetValue())
            {
                if (!ModLoader.IsModPresent("MooseHunter")) // compatibility check
                {
                    state.Actions[3].Enabled = false;
                    state.Actions[4].Enabled = false;
                }
            }
            if (disable_menace.GetValue()) FSM.GetState("Car").Actions[0].Enabled = false;
        }

        void Mod_Update()
        {

        }

        void ParentObj(Transform obj, Transform parent)
        {
            // After SetParent, zeroing local position and rotation and setting unit scale places
            // obj exactly on the parent's origin and axes.
            obj.SetParent(parent);
            obj.localPosition = Vector3.zero;
            obj.localEulerAngles = Vector3.zero;
            obj.localScale = Vector3.one;

        }

        void GetDistance() // debug function used for determining closest waypoint of truck trailer
        {
            // A linear search over the children of Routes/Highway for the one closest to the
            // player. At least one waypoint must lie within 999999 units, or the log line has no
            // waypoint to name.
            float dist = 999999;
            Transform TheChosenWaypoint = null;
            foreach (Transform waypoint in GameObject.Find("TRAFFIC").transform.Find("Routes/Highway"))
            {
                float NewDistance = Vector3.Distance(waypoint.position, GameObject.Find("PLAYER").transform.position);
                if (NewDistance < dist)
                {
                    dist = NewDistance;
                    TheChosenWaypoint = waypoint;
                }
            }

            ModConsole.LogWarning("CLOSEST ROUTE OBJECT: " + TheChosenWaypoint.name + ", DISTANCE FROM PLAYER: " + dist);
        }

        void SpawnRndVehicle(int point) // debug function
        {
            var spawner = GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway/TrafficModCarSpawner").GetComponent<CarSpawner>();
            float chance = UnityEngine.Random.value;

            GameObject car; int index;

            // One roll picks the tier: below 0.9 is common (90%), below 0.995 is rare (9.5%), and
            // anything else is very rare (0.5%). The index is then drawn uniformly, because the
            // int form of Random.Range excludes its upper bound.
            if (chance < 0.9f)
            {
                index = UnityEngine.Random.Range(0, spawner.CommonCars.Length);
                car = GameObject.Instantiate(spawner.CommonCars[index]);
            }
            else if (chance < 0.995f)
            {
                index = UnityEngine.Random.Range(0, spawner.RareCars.Length);
                car = GameObject.Instantiate(spawner.RareCars[index]);
            }
            else
            {
                index = UnityEngine.Random.Range(0, spawner.VeryRareCars.Length);
                car = GameObject.Instantiate(spawner.VeryRareCars[index]);
            }

            car.transform.SetParent(GameObject.Find("TRAFFIC").transform);

            // General stuff
            car.transform.position = spawner.SpawnPos[point];
            car.transform.eulerAngles = spawner.SpawnRot[point];
            car.transform.localScale = Vector3.one;

            var StartSetup = car.GetComponent<VehicleSpawnSetup>(); // gets the setup and sets it up properly
            StartSetup.rot2 = spawner.SpawnRot2[point];
            // Setup runs last, after placement, with the second rotation and Regular flag set
            // first and the route entered at the matching waypoint.
            StartSetup.Regular = true;
            StartSetup.SetupVehicle(spawner.SpawnWaypoint[point]);
        }
    }
}

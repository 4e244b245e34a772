/*
 * Lets the player open a map window with a keybind, pick an explored destination and be moved
 * there, with the clock and the player's needs advanced as if the trip had taken that long. The
 * constructor builds a fixed node graph. OnLoad attaches FastTravelBehaviour to the player,
 * creates exploration triggers and restores the explored flags written by OnSave or OnNewGame. A
 * map button calls SelectNode, which sums the path length and derives a travel time that PromptGui
 * and CalculateTravel turn into an hour range and predicted needs. Travel passes the time, target
 * and needs to FastTravelBehaviour.Teleport and closes the window.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using MSCLoader;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace FastTravel
{
    public class FastTravel : Mod
    {
        public override string ID => "FastTravel";
        public override string Name => "FastTravel";
        public override string Author => "moddev";
        public override string Version => "1.0.1";
        public override bool UseAssetsFolder => true;
        
        /// <summary>
        /// Real seconds of travel are multiplied by this to get game seconds. PromptGui and
        /// FastTravelBehaviour.SetSimulation both divide the product by 3600 to get game hours.
        /// </summary>
        public static readonly float gameTimeSpeedMultiplier = 12;
        /// <summary>
        /// Defaults to T with Left Control as the modifier, and is registered with MSCLoader in
        /// OnLoad.
        /// </summary>
        private readonly Keybind showGuiKeyBind = new Keybind("FastTravelGuiKey", "Fast Travel Gui", KeyCode.T, KeyCode.LeftControl);
        /// <summary>
        /// Holds every node by id. It is filled once in the constructor, and its dictionary is
        /// shared with PathFinder, the collider setup and the save code.
        /// </summary>
        private NodeList nodeList = new NodeList();
        
        private Rect mainGui;
        private Rect promptGui;
        private bool isWindowShown;
        private Texture2D progressBar;
        private Texture2D progressBarWarning;
        private Texture2D mapTexture;
        private float mapSize;
        private GameObject player;
        private PathFinder pathFinder;
        private Node selectedNode;
        /// <summary>
        /// distance is the summed length, in world units, of the last selected path. time is that
        /// distance divided by the player's movement speed, in real seconds.
        /// </summary>
        private float distance;
        private float time;

        /// <summary>
        /// This component lives on the PLAYER object, so its transform is the player's.
        /// </summary>
        private FastTravelBehaviour fastTravelBehaviour;

        /// <summary>
        /// needsUpdateDelay is the length in seconds of one needs tick, and each needs multiplier
        /// below is how much that need rises per tick during travel. A trip of time seconds
        /// therefore counts as time / 45 ticks.
        /// </summary>
        private readonly float needsUpdateDelay = 45f;
        private readonly float needsThirstMultiplier = 1.83f;
        private readonly float needsHungerMultiplier = 1.42f;
        private readonly float needsStressMultiplier = 1.2f;
        private readonly float needsUrineMultiplier = 0.24f;
        private readonly float needsFatigueMultiplier = 0.98f;
        private readonly float needsDirtinessMultiplier = 0.27f;
        /// <summary>
        /// Alcohol uses its own 4.15-second tick, and both drunk values fall rather than rise by
        /// their multipliers per tick.
        /// </summary>
        private readonly float needsAlcoholDelay = 4.15f;
        private readonly float needsAlcoholMultiplier = 0.0055226f;
        private readonly float needsAlcoholAdjustedMultiplier = 0.0053f;
        
        public FastTravel()
        {
            // The side of the square map is the smaller screen side less a 50 px margin, capped at
            // 800. At 1920x1080, min(1870, 1030, 800) = 800, so mapSize is 750 and the window is
            // 750 wide and 800 high at (585, 140). The extra 50 px holds the title and Close
            // button above the map, which FastTravelGui draws at y = 50. Screen size is read only
            // here.
            float size = Mathf.Min(Screen.width - 50, Screen.height - 50, 800f);
            mapSize = size - 50;
            mainGui = new Rect(Screen.width / 2 - mapSize / 2, Screen.height / 2 - size / 2, mapSize, size);
            // The prompt is a fixed 240x300 box centred on the screen.
            promptGui = new Rect(Screen.width / 2 - 120, Screen.height / 2 - 150, 240, 300);
            
            // The graph is complete before OnLoad runs, so CreateCollider and the save restore in
            // OnLoad find every node already present.
            ConfigureNodes();
        }

        /// <summary>
        /// Builds the fixed travel graph. The Vector2 is a position on the 1024-pixel map image,
        /// scaled by mapPositionScaled, and the Vector3 is the teleport target in world space.
        /// Passing true makes the node a visible destination with a map button and an exploration
        /// trigger. Nodes left invisible, many of them at Vector2.zero, get neither. Ids must be
        /// unique, because NodeList.Add throws on a repeat.
        /// </summary>
        private void ConfigureNodes()
        {
            // Nodes
            nodeList.Add(new Node("home", "Home", new Vector2(422, 554),
                new Vector3(-15.6f, -0.3f, 23.3f), true));
            nodeList.Add(new Node("kesselinpera_main", "Kesselinpera Main", new Vector2(567, 554), new Vector3(464f, -1.5f, -2.7f)));
            nodeList.Add(new Node("kesselinpera_roadend", "Kesselinpera Road End", new Vector2(718, 840),
                new Vector3(1087f, 4.1f, -936.4f)));
            nodeList.Add(new Node("grandma", "Grandma", new Vector2(564, 957), new Vector3(435.6f, 2f, -1320.4f), true));
            nodeList.Add(new Node("grandma_corner", "Grandma Corner", new Vector2(452, 934),
                new Vector3(-29.7f, -2.9f, -1227.4f)));
            nodeList.Add(new Node("rykipohja", "Rykipohja", new Vector2(278, 661), new Vector3(-674.9f, 0.9f, -363.3f)));
            nodeList.Add(new Node("berry_field", "Berry Field", new Vector2(128, 745),
                new Vector3(-1167.4f, 0.6f, -654.9f), true));
            nodeList.Add(new Node("berry_field_corner", "Berry Field Corner", new Vector2(156, 770),
                new Vector3(-1211.4f, 6.5f, -703.3f)));
            nodeList.Add(new Node("airport_berry_junction", "Airport Berry Junction", new Vector2(84, 742),
                new Vector3(-1511.9f, 10f, -605.9f)));
            nodeList.Add(new Node("airport", "Airport Start", new Vector2(130, 815),
                new Vector3(-1324.2f, 1.7f, -858.4f)));
            nodeList.Add(new Node("airport_main", "Airport", new Vector2(270, 855), new Vector3(-741, 2.6f, -896),
                true));
            nodeList.Add(new Node("airport_landfill_junction", "Airport Landfill Junction", new Vector2(229, 792),
                new Vector3(-842.4f, 2.6f, -779.7f)));
            nodeList.Add(new Node("landfill", "Landfill", new Vector2(272, 755),
                new Vector3(-785.8f, 11.9f, -647.4f), true));
            nodeList.Add(new Node("bus_stop_rykipohja", "Bus Stop", new Vector2(60, 700),
                new Vector3(-1638.3f, -1.3f, -437.1f), true));
            nodeList.Add(new Node("highway_1", "Highway 1", Vector2.zero,
                new Vector3(-1676.3f, 4.8f, -1046.3f)));
            nodeList.Add(new Node("highway_2", "Highway 2", Vector2.zero,
                new Vector3(-537f, 2.3f, -1335.5f)));
            nodeList.Add(new Node("highway_3", "Highway 3", Vector2.zero,
                new Vector3(842.7f, 10.9f, -1370.2f)));
            nodeList.Add(new Node("bus_stop_loppentie", "Bus Stop", new Vector2(910, 885),
                new Vector3(1820.5f, -7.5f, -1088.3f), true));
            nodeList.Add(new Node("loppentie_junction", "Loppentie Junction", Vector2.zero,
                new Vector3(1849.4f, 4.8f, -935.9f)));
            nodeList.Add(new Node("highway_4", "Highway 4", Vector2.zero,
                new Vector3(2102f, 2.2f, -1006.3f)));
            nodeList.Add(new Node("highway_5", "Highway 5", Vector2.zero,
                new Vector3(2175.2f, 9.8f, 585.8f)));
            nodeList.Add(new Node("bus_stop_loppe", "Bus Stop", new Vector2(852, 258), new Vector3(1645.7f, 9.9f, 958.7f), true));
            nodeList.Add(new Node("fleetari", "Fleetari", new Vector2(840, 340), new Vector3(1548.7f, 4.8f, 729.6f), true));
            nodeList.Add(new Node("loppe_corner", "Loppe Corner", Vector2.zero,
                new Vector3(1942.3f, 5f, 394.5f)));
            nodeList.Add(new Node("highway_6", "Highway 6", Vector2.zero,
                new Vector3(486.2f, 15.1f, 1605.3f)));
            nodeList.Add(new Node("highway_7", "Highway 7", Vector2.zero,
                new Vector3(-1608.1f, 6.1f, 1614.4f)));
            nodeList.Add(new Node("city_junction", "City Junction", Vector2.zero,
                new Vector3(-1693.4f, 3.4f, 1004.3f)));
            nodeList.Add(new Node("city", "City", new Vector2(90, 193),
                new Vector3(-1529.8f, 3.2f, 1184f), true));
            nodeList.Add(new Node("city_suburb", "City Suburb", Vector2.zero,
                new Vector3(-1116.9f, 1f, 1322.1f)));
            nodeList.Add(new Node("ventti_corner", "Ventti Corner", Vector2.zero,
                new Vector3(-146.5f, 0, 1255.5f)));
            nodeList.Add(new Node("ventti", "Ventti", new Vector2(407, 243),
                new Vector3(-170.1f, -3.9f, 1025.3f), true));
            nodeList.Add(new Node("dancePavillion", "Pavilion", new Vector2(570f, 149f),
                new Vector3(461f, 9.7f, 1354.2f), true));

            // Neighborhoods
            nodeList.Neighbors("home", "kesselinpera_main");
            // Each call links two nodes in both directions, so the order of ids in a pair does not
            // matter. An id that was not added above throws here.
            nodeList.Neighbors("kesselinpera_main", "kesselinpera_roadend");
            nodeList.Neighbors("kesselinpera_roadend", "grandma");
            nodeList.Neighbors("grandma", "grandma_corner");
            nodeList.Neighbors("grandma_corner", "rykipohja");
            nodeList.Neighbors("rykipohja", "berry_field");
            nodeList.Neighbors("berry_field", "berry_field_corner");
            nodeList.Neighbors("berry_field_corner", "airport_berry_junction");
            nodeList.Neighbors("airport_berry_junction", "airport");
            nodeList.Neighbors("airport", "airport_landfill_junction");
            nodeList.Neighbors("airport_landfill_junction", "landfill");
            // This closes a loop back to rykipohja. With the links at loppentie_junction and
            // city_junction, this gives more than one route between several destinations.
            nodeList.Neighbors("landfill", "rykipohja");
            nodeList.Neighbors("airport_landfill_junction", "airport_main");
            nodeList.Neighbors("airport_berry_junction", "bus_stop_rykipohja");
            nodeList.Neighbors("bus_stop_rykipohja", "highway_1");
            nodeList.Neighbors("highway_1", "highway_2");
            nodeList.Neighbors("highway_2", "highway_3");
            nodeList.Neighbors("highway_3", "bus_stop_loppentie");
            nodeList.Neighbors("bus_stop_loppentie", "loppentie_junction");
            nodeList.Neighbors("loppentie_junction", "kesselinpera_roadend");
            nodeList.Neighbors("bus_stop_loppentie", "highway_4");
            nodeList.Neighbors("highway_4", "highway_5");
            nodeList.Neighbors("highway_5", "bus_stop_loppe");
            nodeList.Neighbors("bus_stop_loppe", "fleetari");
            nodeList.Neighbors("fleetari", "loppe_corner");
            nodeList.Neighbors("loppe_corner", "loppentie_junction");
            nodeList.Neighbors("bus_stop_loppe", "highway_6");
            nodeList.Neighbors("highway_6", "highway_7");
            nodeList.Neighbors("highway_7", "city_junction");
            nodeList.Neighbors("city_junction", "bus_stop_rykipohja");
            nodeList.Neighbors("city_junction", "city");
            nodeList.Neighbors("city", "city_suburb");
            nodeList.Neighbors("city_suburb", "ventti_corner");
            nodeList.Neighbors("ventti_corner", "ventti");
            nodeList.Neighbors("ventti_corner", "dancePavillion");
            nodeList.Neighbors("dancePavillion", "fleetari");
        }

        /// <summary>
        /// Overwrites the save file with an unexplored entry for every node in the graph.
        /// </summary>
        public override void OnNewGame()
        {
            var saveData = new SaveData();
            foreach (var node in nodeList.nodes.Values)
            {
                var saveNode = new SaveDataList();
                saveNode.id = node.id;
                saveNode.isExplored = false;
                saveData.save.Add(saveNode);
            }
            SaveLoad.SerializeSaveFile(this, saveData, "fastTravel.save");
        }

        /// <summary>
        /// Order matters here: the player must be found before the behaviour, PathFinder and
        /// colliders use it. Saved flags are applied last and copied by id. Ids in the file that
        /// have no matching node are skipped, and nodes absent from the file keep their current
        /// flag. If deserializing yields null, no flag is changed.
        /// </summary>
        public override void OnLoad()
        {
            Keybind.Add(this, showGuiKeyBind);
            
            AssetBundle assetBundle = LoadAssets.LoadBundle(this, "fast-travel.unity3d");
            progressBar = assetBundle.LoadAsset<Texture2D>("progress-bar");
            progressBarWarning = assetBundle.LoadAsset<Texture2D>("progress-bar-warning");
            mapTexture = assetBundle.LoadAsset<Texture2D>("map");
            // Unload(false) releases the bundle but keeps the three textures already loaded from
            // it.
            assetBundle.Unload(false);
            
            player = GameObject.Find("PLAYER");
            // Adding the component to PLAYER is what lets Teleport move the player by setting its
            // own transform.
            fastTravelBehaviour = player.AddComponent<FastTravelBehaviour>();
            
            pathFinder = new PathFinder(nodeList.nodes, player);
            
            LoadNodeColliders();
            
            var saveData = SaveLoad.DeserializeSaveFile<SaveData>(this, "fastTravel.save");
            if (saveData != null)
            {
                foreach (var node in saveData.save)
                {
                    if (nodeList.nodes.ContainsKey(node.id))
                    {
                        nodeList.nodes[node.id].isExplored = node.isExplored;
                    }
                }
            }
        }
        

        private void LoadNodeColliders()
        {
            foreach (var node in nodeList.nodes.Values)
            {
                node.CreateCollider();
            }
        }

        public override void ModSettings()
        {
        }

        /// <summary>
        /// Writes one entry per node with its current explored flag, in the format OnLoad reads
        /// back by id.
        /// </summary>
        public override void OnSave()
        {
            var saveData = new SaveData();
            foreach (var node in nodeList.nodes.Values)
            {
                var saveNode = new SaveDataList();
                saveNode.id = node.id;
                saveNode.isExplored = node.isExplored;
                saveData.save.Add(saveNode);
            }
            SaveLoad.SerializeSaveFile(this, saveData, "fastTravel.save");
        }

        /// <summary>
        /// Both windows are drawn on every GUI pass. The prompt is modal and appears over the map
        /// whenever a node is selected. Window ids 0 and 1 keep the two apart.
        /// </summary>
        public override void OnGUI()
        {
            GUI.backgroundColor = Color.black;
            if (isWindowShown)
            {
                GUI.Window(0, mainGui, FastTravelGui, "<color=green>Fast Travel</color>");
            }

            if (selectedNode != null)
            {
                GUI.ModalWindow(1, promptGui, PromptGui, "<color=green>" + selectedNode.name + "</color>");
            }
        }

        public override void Update()
        {
            // canOpen is true while PlayerSeated is set or PlayerCurrentVehicle is not empty.
            bool canOpen = FsmVariables.GlobalVariables.FindFsmBool("PlayerSeated").Value || FsmVariables.GlobalVariables.FindFsmString("PlayerCurrentVehicle").Value != "";
            // This check comes first, so an open window is shut and PlayerInMenu cleared as soon
            // as canOpen turns true. Otherwise the keybind toggles only while canOpen is false,
            // and Escape only acts while the window is open, which means it closes it.
            if (isWindowShown && canOpen)
            {
                // Close Fast Travel if Player enters vehicle
                selectedNode = null;
                isWindowShown = false;
                FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = false;
            }
            else if ((showGuiKeyBind.IsDown() && !canOpen) || (isWindowShown && Input.GetKeyDown(KeyCode.Escape)))
            {
                ToggleGUI();
            }
        }

        private void ToggleGUI()
        {
            // Opening is refused while PlayerInMenu is already set. Closing always goes through.
            if (!isWindowShown && FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value)
            {
                return;
            }

            isWindowShown = !isWindowShown;
            
            if (!isWindowShown)
            {
                // Closing also drops any open prompt.
                selectedNode = null;
            }
                
            // PlayerInMenu is set to match the window, so it is cleared again on close.
            FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = isWindowShown;
        }

        /// <summary>
        /// Draws the map and one button for each node that is both visible and explored. Each
        /// button is 80x30, centred horizontally on the scaled map point and shifted down 35 px,
        /// since the map starts at y = 50. Clicking a button selects that node, which makes OnGUI
        /// open the prompt.
        /// </summary>
        private void FastTravelGui(int id)
        {
            // Map
            GUI.DrawTexture(new Rect(0, 50, mapSize, mapSize), mapTexture);

            // Close
            if (GUI.Button(new Rect(mainGui.width - 70, 10, 60, 30), "Close"))
            {
                ToggleGUI();
            }

            // Travel Locations
            foreach (var node in nodeList.nodes.Values)
            {
                if (node.isVisible && node.isExplored)
                {
                    Vector2 mapPosition = mapPositionScaled(node.mapPosition);
                    if (GUI.Button(new Rect(mapPosition.x - 40, mapPosition.y + 35, 80, 30), node.name))
                    {
                        SelectNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the predicted trip for selectedNode: an hour range, six need bars, a notice, and
        /// then the Travel and Close buttons. The hour figure converts time to game hours, floors
        /// it, raises it to at least 2, and shows one hour either side. For example, time = 1500 s
        /// gives 1500 × 12 / 3600 = 5, shown as 4 - 6 hours. Anything under 2 hours shows as 1 - 3.
        /// </summary>
        private void PromptGui(int id)
        {
            int hours = Mathf.FloorToInt(time * gameTimeSpeedMultiplier / 3600);
            if (hours < 2)
            {
                hours = 2;
            }

            int lowHour = hours - 1;
            int highHour = hours + 1;

            // This is recomputed on every GUI pass from the live need values, so the preview
            // follows the player's needs while the prompt is open.
            Needs travel = CalculateTravel();

            // Time
            GUI.Label(new Rect(20, 20, 100, 30), "Time");
            GUI.Label(new Rect(110, 20, 100, 30), lowHour + " - " + highHour + " hours");

            // Thirst
            GUI.Label(new Rect(20, 50, 100, 30), "Thirst");
            // Bar width is the predicted value in pixels, clamped to 0..100. Above 100 the bar
            // stays full width and switches to the warning texture. The fatigue and dirtiness bars
            // below always use the normal texture.
            GUI.DrawTexture(new Rect(110, 55, Mathf.Clamp(travel.thirst, 0, 100), 20),
                travel.thirst <= 100 ? progressBar : progressBarWarning);

            // Hunger
            GUI.Label(new Rect(20, 80, 100, 30), "Hunger");
            GUI.DrawTexture(new Rect(110, 85, Mathf.Clamp(travel.hunger, 0, 100), 20),
                travel.hunger <= 100 ? progressBar : progressBarWarning);

            // Stress
            GUI.Label(new Rect(20, 110, 100, 30), "Stress");
            GUI.DrawTexture(new Rect(110, 115, Mathf.Clamp(travel.stress, 0, 100), 20),
                travel.stress <= 100 ? progressBar : progressBarWarning);

            // Urine
            GUI.Label(new Rect(20, 140, 100, 30), "Urine");
            GUI.DrawTexture(new Rect(110, 145, Mathf.Clamp(travel.urine, 0, 100), 20),
                travel.urine <= 100 ? progressBar : progressBarWarning);

            // Fatigue
            GUI.Label(new Rect(20, 170, 100, 30), "Fatigue");
            GUI.DrawTexture(new Rect(110, 175, Mathf.Clamp(travel.fatigue, 0, 100), 20), progressBar);

            // Dirtiness
            GUI.Label(new Rect(20, 200, 100, 30), "Dirtiness");
            GUI.DrawTexture(new Rect(110, 200, Mathf.Clamp(travel.dirtiness, 0, 100), 20), progressBar);

            // User Notification
            string notification = "";
            // The checks run in order, so the danger warning replaces Too close when both apply.
            if (distance < 500f)
            {
                notification = "Too close";
            }

            if (travel.thirst > 100 || travel.hunger > 100 || travel.stress > 100 || travel.urine > 100)
            {
                notification = "WARNING: Dangerous levels";
            }

            GUI.Label(new Rect(20, 230, 200, 30), notification);

            // Travel button
            if (distance > 200f && GUI.Button(new Rect(120, 260, 50, 30), "Travel"))
            {
                Travel(travel);
            }

            if (GUI.Button(new Rect(180, 260, 50, 30), "Close"))
            {
                // Clearing the selection closes only the prompt; the map window stays open.
                selectedNode = null;
            }
        }

        /// <summary>
        /// Map positions are given on a 1024-pixel image and scaled to the drawn size. With mapSize
        /// 750 the factor is about 0.732, so home at (422, 554) lands at about (309, 406).
        /// </summary>
        private Vector2 mapPositionScaled(Vector2 mapPosition)
        {
            return mapPosition * (mapSize / 1024f); // Assuming original map size is 1024
        }

        /// <summary>
        /// Predicts need values after time seconds of travel. Each need rises by (time / 45) ticks
        /// times its multiplier. Both drunk values fall by (time / 4.15) ticks times theirs,
        /// floored at 0. For time = 1500 there are 33.3 ticks, so thirst rises by about 61. The
        /// alcohol timer is about 361.4, so PlayerDrunk drops by about 2.0. Rising needs are not
        /// capped, which is what lets PromptGui show values over 100.
        /// </summary>
        private Needs CalculateTravel()
        {
            Needs needs;
            float multiplier = time / needsUpdateDelay;
            float alchoholUpdateTimer = time / needsAlcoholDelay;

            needs.thirst = FsmVariables.GlobalVariables.FindFsmFloat("PlayerThirst").Value + multiplier * needsThirstMultiplier;
            needs.hunger = FsmVariables.GlobalVariables.FindFsmFloat("PlayerHunger").Value + multiplier * needsHungerMultiplier;
            needs.stress = FsmVariables.GlobalVariables.FindFsmFloat("PlayerStress").Value + multiplier * needsStressMultiplier;
            needs.urine = FsmVariables.GlobalVariables.FindFsmFloat("PlayerUrine").Value + multiplier * needsUrineMultiplier;
            needs.fatigue = FsmVariables.GlobalVariables.FindFsmFloat("PlayerFatigue").Value + multiplier * needsFatigueMultiplier;
            needs.dirtiness = FsmVariables.GlobalVariables.FindFsmFloat("PlayerDirtiness").Value + multiplier * needsDirtinessMultiplier;
            needs.alcohol = Mathf.Max(0, FsmVariables.GlobalVariables.FindFsmFloat("PlayerDrunk").Value - (alchoholUpdateTimer * needsAlcoholMultiplier));
            needs.alcoholAdjusted = Mathf.Max(0, FsmVariables.GlobalVariables.FindFsmFloat("PlayerDrunkAdjusted").Value - alchoholUpdateTimer * needsAlcoholAdjustedMultiplier);

            return needs;
        }

        /// <summary>
        /// selectedNode is read before ToggleGUI, because ToggleGUI clears it when closing. The
        /// teleport then runs on its own coroutine after the window is already shut.
        /// </summary>
        private void Travel(Needs needs)
        {
            fastTravelBehaviour.Teleport(time, selectedNode.worldPosition, needs);
            ToggleGUI();
        }

        /// <summary>
        /// Calls pathFinder.Find for node, then sums the straight-line lengths between consecutive
        /// entries of pathFinder.nodePath. A path of fewer than two nodes gives a distance of 0.
        /// time is that distance divided by the current PlayerMovementSpeed, and it is the value
        /// PromptGui, CalculateTravel and Teleport all use.
        /// </summary>
        private void SelectNode(Node node)
        {
            selectedNode = node;
            pathFinder.Find(node);

            distance = 0f;
            float speed = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMovementSpeed").Value;

            for (int i = 0; i < pathFinder.nodePath.Count - 1; i++)
            {
                Node currentNode = pathFinder.nodePath[i];
                Node nextNode = pathFinder.nodePath[i + 1];
                distance += (currentNode.worldPosition - nextNode.worldPosition).magnitude;
            }

            time = distance / speed;
        }
    }
}

using MSCLoader;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Spawns at most one truck at a fixed point and removes it on request. Spawned and truck
    /// together stop a second copy from appearing.
    /// </summary>
    public class TruckSpawner : MonoBehaviour
    {
        public CarSpawner spawner; // Car spawner (parented object that holds navigation parameters and spawn points for cloned cars)
        public GameObject prefab;

        public Vector3 SpawnPos;
        public Vector3 SpawnRot; // rotation for regular driving direction, and for Overtaking objects
        public Vector3 SpawnRot2; // rotation for reverse driving direction
        public int SpawnWaypoint;

        public float SpawnChance = 0.75f;

        GameObject truck;

        public bool Spawned = false;

        /// <summary>
        /// Does nothing while a truck exists or a spawn is already under way.
        /// </summary>
        public void DecideSpawnTruck() // outside method calls this
        {
            if (!Spawned && truck == null) // failsafes
            {
                StartCoroutine(SpawnTruck()); // start spawn coroutine
            }
        }

        IEnumerator SpawnTruck() // this is a copy of spawning code from CarSpawner.cs, modified to spawn a singular truck
        {
            float chance = Random.value;

            if (chance < SpawnChance) // failsafe to calculate chance to spawn
            {
                // Set before the first wait, so calls that arrive during the wait are turned away.
                // If the roll fails, Spawned stays false and the next call rolls again.
                Spawned = true; // sets indicator to true to prevent double spawning

                // The radius is 4 units around SpawnPos. Each collider whose name contains
                // "carcollider" adds a 3-second wait, so two matches delay the spawn by 6 seconds.
                var CheckCols = Physics.OverlapSphere(SpawnPos, 4f); // spawn check to see if the space is clear
                foreach(var col in CheckCols)
                {
                    var nam = col.name.ToLower();
                    if (nam.Contains("carcollider")) // if check fails, delay spawn
                    {
                        yield return new WaitForSeconds(3);
                    }
                }

                // Values above 0.5 keep the regular direction, which is about half of all spawns.
                float DirectionChance = Random.value;

                truck = Instantiate(prefab); // instantiate new clone, set it up
                truck.transform.SetParent(spawner.parent);
                truck.transform.position = SpawnPos;

                // random chance to determine driving direction
                if (DirectionChance > 0.5) truck.transform.eulerAngles = SpawnRot;
                else
                {
                    truck.transform.eulerAngles = SpawnRot2;
                    // Reverse spawns need an "Overtaking" child that carries both Overtaking and
                    // AiNavigation. The lanes are mirrored: -2 for its own lane and 2 for passing.
                    var ot = truck.transform.Find("Overtaking");
                    var ott = ot.GetComponent<Overtaking>();
                    var navi = ot.GetComponent<AiNavigation>();
                    navi.ReverseDirection = true; // reverses ai vision of ai controls so it drives properly in a different direction
                    navi.LanePosition = -2f; // sets lane position so the truck is in the left lane
                    ott.MyLane = -2f;
                    ott.LanePassing = 2f;
                }

                // Reset after parenting so the truck keeps its prefab size whatever the parent's
                // scale.
                truck.transform.localScale = Vector3.one;

                // setup
                truck.GetComponent<VehicleSpawnSetup>().SetupVehicle(SpawnWaypoint);

                // rename to fix garbage/menu spawning
                truck.name = truck.name.Replace("(Clone)", "").Trim();
            }
        }

        public void DespawnTruck() // outside method calls this
        {
            if (Spawned) // failsafe
            {
                // A spawn still waiting for a clear point is cancelled with the truck.
                StopAllCoroutines();
                if (truck != null) Destroy(truck);
                // Cleared even if the truck was already destroyed elsewhere, so a later call can
                // spawn again.
                Spawned = false;
            }
        }
    }
}

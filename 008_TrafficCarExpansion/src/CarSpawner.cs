/*
 * Spawns and removes randomized highway traffic cars at a set of numbered spawn points.
 * SpawnTrafficCars picks a car count from the time of day and starts one SpawnCar coroutine per
 * car; it also asks the two truck spawners to decide on their trucks. Each coroutine claims a free
 * point in HasSpawnedCar, waits if a car collider is already there, then builds the car and frees
 * the point again after 7 seconds. DespawnTrafficCars clears carsSpawned, the car list and all
 * flags. RespawnCars and the sleep path run a despawn followed by a spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace TrafficCarExpansion
{
    public class CarSpawner : MonoBehaviour
    {
        [Header("List of cars that are spawned in the game (Dont change in editor)")]
        public List<GameObject> CarList = new List<GameObject>();

        [Header("Minimum and maximum Car spawn amounts (Dont change in editor)")]
        public int MinimumCarSpawns = 10;
        /// <summary>
        /// SpawnTrafficCars overwrites both bounds whenever night is set, so editor values only
        /// matter while night is null.
        /// </summary>
        public int MaximumCarSpawns = 20;

        [Header("Amount of cars to spawn (Do not change in editor)")]
        public int CarsToSpawn = 10;

        [Header("Traffic spawn positions and rotations with starting waypoint")]

        public Vector3[] SpawnPos;
        /// <summary>
        /// SpawnRot, SpawnRot2, SpawnWaypoint and HasSpawnedCar are read with the index chosen from
        /// SpawnPos, so each must be at least as long as SpawnPos.
        /// </summary>
        public Vector3[] SpawnRot;
        public Vector3[] SpawnRot2;
        public int[] SpawnWaypoint;
        /// <summary>
        /// Marks a spawn point as claimed. SpawnCar sets the flag, CheckpointClear clears it after
        /// 7 seconds, and DespawnTrafficCars clears all of the flags.
        /// </summary>
        public bool[] HasSpawnedCar;

        [Header("Car Prefabs")]
        public GameObject[] CommonCars;
        public GameObject[] RareCars;
        public GameObject[] VeryRareCars;

        [Header("Truck Spawners")]
        public TruckSpawner Boxtruck;
        public TruckSpawner Logtruck;

        [Header("Mod settings (Dont change in editor)")]
        public bool RespawnOnSleep = true;
        public bool DontRegenCars = false;

        [Header("Objects set up in code (do not change these in editor)")]

        public Transform parent;
        /// <summary>
        /// A PlayMaker bool set from outside. When it is set and true, the spawn range switches to
        /// the night bounds.
        /// </summary>
        public FsmBool night;

        public bool carsSpawned = false;

        /// <summary>
        /// These are the daytime bounds for Random.Range, whose int overload excludes the maximum,
        /// so 10 and 25 give 10 to 24 cars.
        /// </summary>
        public int minCars = 10;
        public int maxCars = 25;

        /// <summary>
        /// Latch that keeps a second sleep respawn from starting while SleepRespawnC is still
        /// running.
        /// </summary>
        private bool SleepRespawn;

        public void SpawnTrafficCars()
        {
            // The guard keeps repeated calls, including the one from OnEnable, from spawning a
            // second set before a despawn.
            if (!carsSpawned)
            {
                if(night != null)
                {
                    if (night.Value)
                    {
                        // Random.Range(8, 10) gives 8 or 9 cars at night.
                        MinimumCarSpawns = 8;
                        MaximumCarSpawns = 10;
                    }
                    else
                    {
                        MinimumCarSpawns = minCars;
                        MaximumCarSpawns = maxCars;
                    }
                }
                CarsToSpawn = UnityEngine.Random.Range(MinimumCarSpawns, MaximumCarSpawns);
                // Example: with 12 spawn points and a roll of 18, the result is 12, so no more
                // cars are started than there are points to claim.
                CarsToSpawn = Mathf.Clamp(CarsToSpawn, MinimumCarSpawns, SpawnPos.Length); //so we dont have an infinite loop

                // The parent is looked up only once and then kept for every later spawn.
                if (parent == null) parent = GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway/TrafficModCars");
                if (CarList.Count > 0) CarList.Clear();

                for (int i = 0; i < CarsToSpawn; i++)
                {
                    // Each coroutine runs on its own up to its first yield, so it claims its point
                    // before the next one starts looking.
                    StartCoroutine(SpawnCar());
                }

                Boxtruck.DecideSpawnTruck();
                Logtruck.DecideSpawnTruck();

                // The flag is set even while coroutines are still paused; a despawn that clears it
                // makes those coroutines quit.
                carsSpawned = true;
            }
        }

        IEnumerator SpawnCar()
        {
            // pause before spawning if something is occuping the spawn position

            int index;

            // Rerolls until it finds an unclaimed point. This relies on fewer claims than spawn
            // points being in effect at once.
            do
            {
                index = UnityEngine.Random.Range(0, SpawnPos.Length);
            }
            while (HasSpawnedCar[index]);

            // The point is claimed before any yield so that concurrent SpawnCar coroutines cannot
            // pick it too.
            HasSpawnedCar[index] = true;

            float CarChance = UnityEngine.Random.value;
            bool pause = false;
            // The 2 unit sphere finds any collider whose name contains carcollider, and a match
            // causes a single 3 second wait.
            Collider[] CheckCols = Physics.OverlapSphere(SpawnPos[index], 2f);

            foreach (Collider col in CheckCols)
            {
                string nam = col.name.ToLower();
                if (nam.Contains("carcollider"))
                {
                    pause = true;
                }
            }

            if (pause) yield return new WaitForSeconds(3f);

            // A despawn during the pause cleared this point and the list, so no car is made.
            if (pause && !carsSpawned) yield break;

            GameObject car;
            int CarIndex;

            // CarChance is rolled before the pause. Below 0.9 gives a common car (90%), 0.9 to
            // 0.995 a rare one (9.5%), and the rest a very rare one (0.5%).
            if (CarChance < 0.9f)
            {
                CarIndex = UnityEngine.Random.Range(0, CommonCars.Length);
                car = Instantiate<GameObject>(CommonCars[CarIndex]);
            }
            else if (CarChance < 0.995f)
            {
                CarIndex = UnityEngine.Random.Range(0, RareCars.Length);
                car = Instantiate<GameObject>(RareCars[CarIndex]);
            }
            else
            {
                CarIndex = UnityEngine.Random.Range(0, VeryRareCars.Length);
                car = Instantiate<GameObject>(VeryRareCars[CarIndex]);
            }

            car.transform.SetParent(parent);
            car.transform.position = SpawnPos[index];
            car.transform.eulerAngles = SpawnRot[index];
            // Resets scale after parenting so the parent's scale cannot change the car's size.
            car.transform.localScale = Vector3.one;
            VehicleSpawnSetup vss = car.GetComponent<VehicleSpawnSetup>();
            // The Regular flag with rot2 lets SetupVehicle replace the rotation set on the line
            // above when the navigation runs in reverse.
            vss.rot2 = SpawnRot2[index];
            vss.Regular = true;
            vss.SetupVehicle(SpawnWaypoint[index]);

            // Runs alongside this coroutine and restores the car's throttle 8 seconds later.
            StartCoroutine(ThrottleControlSpawn(car));

            CarList.Add(car);

            car.name = car.name.Replace("(Clone)", "").Trim();
            // Appends a number from 0 to 9999, so two cars can still end up with the same name.
            car.name = car.name + "_" + UnityEngine.Random.Range(0, 10000).ToString();
            

            // Frees the point 7 seconds after spawning, so later spawns can reuse it.
            StartCoroutine(CheckpointClear(index));
        }

        public void DespawnTrafficCars()
        {
            // Cleared first so that SpawnCar coroutines waiting out their pause quit instead of
            // adding cars to the emptied list.
            carsSpawned = false;
            foreach (GameObject go in CarList)
            {
                Destroy(go);
            }

            if (CarList.Count > 0) CarList.Clear();

            // Releases every point right away, without waiting for any pending CheckpointClear.
            for (int i = 0; i < HasSpawnedCar.Length; i++)
            {
                HasSpawnedCar[i] = false;
            }

            Boxtruck.DespawnTruck();
            Logtruck.DespawnTruck();
        }

        private void OnEnable()
        {
            if (!carsSpawned) SpawnTrafficCars();
        }

        private void OnDisable()
        {
            // When DontRegenCars is set the cars survive the disable, and because carsSpawned
            // stays true, OnEnable does not spawn a second set.
            if(!DontRegenCars) DespawnTrafficCars();
        }

        public void RespawnCars()
        {
            StartCoroutine(RespawnCoroutine());
        }

        IEnumerator RespawnCoroutine()
        {
            DespawnTrafficCars();

            // The 5 second gap separates the despawn from the new spawn.
            yield return new WaitForSeconds(5f);

            SpawnTrafficCars();
        }

        public void StartSleepRespawn()
        {
            if (RespawnOnSleep)
            {
                // Only the first call starts the coroutine; calls made while it runs only set the
                // latch again.
                if (!SleepRespawn) StartCoroutine(SleepRespawnC());
                SleepRespawn = true;
            }
        }

        IEnumerator SleepRespawnC()
        {
            SleepRespawn = true;

            yield return new WaitForSeconds(1f);

            RespawnCars();

            // The latch stays on for about 51 seconds in total, so repeated sleep signals in that
            // time trigger no new respawn.
            yield return new WaitForSeconds(50f);

            SleepRespawn = false;
        }

        IEnumerator CheckpointClear(int index)
        {
            yield return new WaitForSeconds(7f);
            // Returns early when a despawn has already released the point.
            if (!HasSpawnedCar[index]) yield break;
            HasSpawnedCar[index] = false;
        }

        IEnumerator ThrottleControlSpawn(GameObject car)
        {
            AiControls controls = car.GetComponent<AiControls>();
            float throttle = controls.ThrottleAccel;

            // Spawned cars start with throttle 0.85, or 0.5 when maxPower is at least 230.
            controls.ThrottleAccel = 0.85f;

            //if overpowered, but shouldn't spin at the start
            if (car.GetComponent<Drivetrain>().maxPower >= 230f) controls.ThrottleAccel = 0.5f;

            //wait for speed up
            yield return new WaitForSeconds(8f);

            // A despawn may have destroyed the car meanwhile.
            if (car == null) yield break;

            //return original throttle
            controls.ThrottleAccel = throttle;
            // Restores the saved throttle on the Overtaking child as its DefaultThrottle too,
            // which requires a child named Overtaking.
            car.transform.Find("Overtaking").GetComponent<Overtaking>().DefaultThrottle = throttle;
        }
    }
}

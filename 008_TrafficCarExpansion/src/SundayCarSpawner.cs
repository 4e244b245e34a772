using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Spawns one muscle car at a fixed point on day 7 from hour 7, with SpawnChance odds.
    /// </summary>
    public class SundayCarSpawner : MonoBehaviour
    {
        public UniqueCarManager manager;
        public GameObject[] MusclePrefabs;
        public Vector3 Pos;
        public Vector3 Rot;
        public int Waypoint;
        public float SpawnChance = 0.4f;

        private GameObject SpawnedCar;
        private bool Spawned = false;
        private bool enabledBefore = false;
        public Transform parent;

        /// <summary>
        /// Rolls once in Awake. enabledBefore, set by the OnEnable that follows Awake, lets later
        /// enables roll again.
        /// </summary>
        private void Awake()
        {
            StartCoroutine(SpawnMuscle());
        }

        private void OnEnable()
        {
            if (!Spawned && enabledBefore) StartCoroutine(SpawnMuscle());
            enabledBefore = true;
        }

        /// <summary>
        /// On day 7 the car survives a disable and Spawned stays true, so no second car appears. On
        /// other days it is destroyed and Spawned is reset. A spawn cut short by the disable, with
        /// no car yet, resets Spawned too.
        /// </summary>
        private void OnDisable()
        {
            if (Spawned && SpawnedCar != null)
            {
                if (manager.day.Value != 7)
                {
                    Destroy(SpawnedCar);
                    Spawned = false;
                }
            }
            else
            {
                Spawned = false;
            }
        }

        IEnumerator SpawnMuscle()
        {
            if (!Spawned & SpawnedCar == null)
            {
                // time is an int compared with 6f, so hour 6 fails and hour 7 passes.
                if (manager.day.Value == 7 && manager.time.Value > 6f)
                {
                    float chance = UnityEngine.Random.value;

                    if (chance < SpawnChance)
                    {
                        // Set before any wait so a re-enable during the wait cannot start another
                        // car.
                        Spawned = true;
                        //pause if already has a car
                        Collider[] CheckCols = Physics.OverlapSphere(Pos, 2f);
                        // Waits 3 s for each matching collider within 2 m.
                        foreach (Collider col in CheckCols)
                        {
                            string nam = col.name.ToLower();
                            if (nam.Contains("carcollider"))
                            {
                                yield return new WaitForSeconds(3f);
                            }
                        }

                        int CarIndex = UnityEngine.Random.Range(0, MusclePrefabs.Length);
                        SpawnedCar = Instantiate<GameObject>(MusclePrefabs[CarIndex]);

                        SpawnedCar.transform.SetParent(parent);
                        SpawnedCar.transform.position = Pos;
                        SpawnedCar.transform.eulerAngles = Rot;
                        SpawnedCar.transform.localScale = Vector3.one;

                        // The prefab must have VehicleSpawnSetup. The car is not added to
                        // manager.SpawnedCarsList, so DespawnUniqueCars leaves it; OnDisable here
                        // removes it.
                        SpawnedCar.GetComponent<VehicleSpawnSetup>().SetupVehicle(Waypoint);

                        SpawnedCar.name = SpawnedCar.name.Replace("(Clone)", "").Trim();
                    }
                }
            }
        }
    }
}

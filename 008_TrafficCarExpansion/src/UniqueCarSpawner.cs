/*
 * Spawns one unique car at a fixed location, with a chance roll that can run on each enable or be
 * started from outside through SpawnDecider, and registers the car with the UniqueCarManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using MSCLoader;

namespace TrafficCarExpansion
{
    public class UniqueCarSpawner : MonoBehaviour
    {
        private UniqueCarManager manager;
        public float Chance;
        public GameObject prefab;
        public Vector3 SpawnLoc;
        public Vector3 SpawnRot;
        public int SpawnWaypoint;
        public bool OnEnableChance = false;
        public bool spawned = false;
        private bool setup = false;
        public Transform parent;

        private void Awake()
        { 
            // The manager is taken from this object or else from its parent; a spawner with
            // neither cannot register.
            manager = gameObject.GetComponent<UniqueCarManager>();

            if (manager == null)
                manager = gameObject.transform.parent.gameObject.GetComponent<UniqueCarManager>();

            // Registering here lets DespawnUniqueCars reset this spawner's spawned flag.
            manager.Spawners.Add(this);

            setup = true;
        }

        private void OnEnable()
        {
            // Rolls on enable only when enabled, when the object is active in the hierarchy, and
            // when fewer than 3 unique cars exist.
            if (OnEnableChance)
                if (gameObject.activeInHierarchy)
                    if(manager.CarsSpawned < 3)
                        if (setup) SpawnDecider();
        }

        public void SpawnDecider()
        {
            // spawned blocks further rolls until the manager resets it.
            if (!spawned)
            {
                float chance = UnityEngine.Random.value;

                if (chance < Chance)
                {
                    StartCoroutine(SpawnVehicle());
                }
            }
        }

        IEnumerator SpawnVehicle()
        {
            // Set before any yield, so rolls made during the wait cannot start a second spawn.
            spawned = true;

            Collider[] CheckCols = Physics.OverlapSphere(SpawnLoc, 2f);
            foreach (Collider col in CheckCols)
            {
                string nam = col.name.ToLower();
                if (nam.Contains("carcollider"))
                {
                    // The wait comes inside the loop, so each matching collider adds 3 seconds;
                    // two hits give 6. The sphere is not checked again afterwards.
                    yield return new WaitForSeconds(3f);
                }
            }

            GameObject car = Instantiate<GameObject>(prefab);

            car.transform.SetParent(parent);
            car.transform.position = SpawnLoc;
            car.transform.eulerAngles = SpawnRot;
            car.transform.localScale = Vector3.one;
            car.GetComponent<VehicleSpawnSetup>().SetupVehicle(SpawnWaypoint);

            car.name = car.name.Replace("(Clone)", "").Trim();

            // Registers the car so DespawnUniqueCars can destroy it and so it counts toward the
            // limit in OnEnable.
            manager.SpawnedCarsList.Add(car);
            manager.CarsSpawned++;
        }
    }
}

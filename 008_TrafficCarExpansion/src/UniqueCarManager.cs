/*
 * Tracks unique cars created by the registered UniqueCarSpawner components and despawns all of
 * them at once, either on request or one second after a sleep signal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using MSCLoader;

namespace TrafficCarExpansion
{
    public class UniqueCarManager : MonoBehaviour
    {
        [Header("Do not modify below in editor!")]
        public int CarsSpawned = 0;
        public List<GameObject> SpawnedCarsList;
        /// <summary>
        /// Filled by each UniqueCarSpawner in its Awake.
        /// </summary>
        public List<UniqueCarSpawner> Spawners;

        public bool SleepDespawn = false;
        public FsmInt time;
        public FsmInt day;

        private void Awake()
        {
            time = PlayMakerExtensions.GetPlayMaker(GameObject.Find("MAP").transform.Find("SUN/Pivot/SUN"), "Color").FsmVariables.FindFsmInt("Time");
            day = FsmVariables.GlobalVariables.FindFsmInt("GlobalDay");
        }

        public void DespawnUniqueCars()
        {
            // Returns at once when the count is zero. Otherwise it resets the count, destroys each
            // listed car and lets every spawner roll again.
            if (CarsSpawned > 0)
            {
                CarsSpawned = 0;

                foreach (GameObject car in SpawnedCarsList)
                    Destroy(car);

                foreach (UniqueCarSpawner spawner in Spawners)
                    spawner.spawned = false;
            }
        }

        public void StartSleepDespawn()
        {
            // Only the first call starts the coroutine, and the flag keeps later calls out for
            // about 51 seconds.
            if (!SleepDespawn) StartCoroutine(SleepDespawnC());
            SleepDespawn = true;
        }

        IEnumerator SleepDespawnC()
        {
            SleepDespawn = true;

            // The one second delay puts the despawn after the sleep signal rather than in the same
            // frame.
            yield return new WaitForSeconds(1f);

            DespawnUniqueCars();

            yield return new WaitForSeconds(50f);

            SleepDespawn = false;
        }
    }
}

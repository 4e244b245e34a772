using UnityEngine;

namespace TrafficCarExpansion
{
    public class DrunkSpawner : MonoBehaviour
    {
        public UniqueCarManager manager;
        public UniqueCarSpawner spawner;

        private void Awake()
        {
            Spawn();
        }

        // enabledBefore is set after the first OnEnable, which follows Awake, so the first load
        // rolls once.
        private void OnEnable()
        {
            if(enabledBefore) Spawn();
            enabledBefore = true;
        }

        /// <summary>
        /// Only rolls at hour 4 or earlier, or 22 or later. Changes to Chance stay on the spawner.
        /// </summary>
        private void Spawn()
        {
            if (!spawner.spawned)
            {
                if (manager.time.Value <= 4 || manager.time.Value >= 22)
                {
                    // From day 5 on, Chance becomes 0.4 unless it is exactly 1. Before day 5, a
                    // Chance from 0.3 to 0.9 becomes 0.2.
                    if (spawner.Chance != 1f && manager.day.Value > 4) spawner.Chance = 0.4f;

                    if (manager.day.Value < 5 && spawner.Chance >= 0.3f && spawner.Chance <= 0.9f) spawner.Chance = 0.2f;

                    if (manager.time.Value > 4 && manager.time.Value < 22) spawner.Chance = 0f;

                    spawner.SpawnDecider();
                }
            }

            if (spawner.spawned)
            {
                // From hour 6 until 22 this despawns every unique car the manager tracks, not just
                // this spawner's.
                if (manager.time.Value >= 6 && manager.time.Value < 22) manager.DespawnUniqueCars();
            }
        }

        private bool enabledBefore = false;
    }
}

/*
 * Rolls once whether to spawn a prop, then picks which of two prop groups it comes from using
 * Props1Chance and Props2Chance.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class PropRandomizerRng : MonoBehaviour
    {
        [Header("Spawn chance 0-1 (e.x 20% = 0.2)")]
        public float SpawnChance;

        [Header("Props 1 + spawn chance. Total of Chance1 and Chance2 must be 1!")]
        public float Props1Chance = 0.7f;
        [Header("Props 2 + spawn chance")]
        public float Props2Chance = 0.3f; //1-P1

        public GameObject[] props1;
        public GameObject[] props2;

        private GameObject picked;

        void Start()
        {
            float chance = Random.value;

            if (chance < SpawnChance)
            {
                // A separate roll from the spawn roll. Example: SpawnChance 0.5, Props1Chance 0.7
                // and Props2Chance 0.3 give props1 35% and props2 15% overall.
                float selection = Random.value;

                if (selection < Props1Chance)
                {
                    // Range(int, int) returns an int that excludes the max.
                    int index = UnityEngine.Random.Range(0, props1.Length);
                    picked = props1[index];

                    // Null entries in either group act as empty picks.
                    if (picked != null) picked.SetActive(true);
                }
                else if (selection < Props1Chance + Props2Chance)
                {
                    // Reached for selection values from Props1Chance up to the sum of both
                    // chances.
                    int index = UnityEngine.Random.Range(0, props2.Length);
                    picked = props2[index];

                    if (picked != null) picked.SetActive(true);
                }
            }
        }
    }
}

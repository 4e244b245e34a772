/*
 * May activate one random prop from props at start, with probability SpawnChance.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class PropRandomizer : MonoBehaviour
    {
        [Header("Spawn chance 0-1 (e.x 20% = 0.2)")]
        public float SpawnChance;
        public GameObject[] props;

        private GameObject picked;
        private int index;

        void Start()
        {
            float chance = Random.value;
            // Random.value lies in 0 to 1, so a SpawnChance of 0.2 passes about 20% of the time
            // and a SpawnChance of 0 never passes.
            if (chance < SpawnChance)
            {
                index = UnityEngine.Random.Range(0, props.Length);
                picked = props[index];

                // A null slot counts as an empty pick; with one null among four, a quarter of
                // successful rolls show nothing.
                if (picked != null) picked.SetActive(true);
            }
        }
    }
}

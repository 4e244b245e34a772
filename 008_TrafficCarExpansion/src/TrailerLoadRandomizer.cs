/*
 * Decides at start whether a trailer shows a cover, a random load, or neither.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class TrailerLoadRandomizer : MonoBehaviour
    {
        private float Chance;
        public GameObject Cover;
        public GameObject[] Loads;

        void Start()
        {
            Chance = Random.value;

            // Rolls from 0.02 to 0.75 show the cover, about 73%; rolls of 0.75 and higher show
            // nothing, about 25%.
            if (Chance > 0.02f & Chance < 0.75f) Cover.SetActive(true);
            else if (Chance <= 0.02f)
            {
                // Reached for about 2% of rolls; Loads must not be empty.
                int index = UnityEngine.Random.Range(0, Loads.Length);
                Loads[index].SetActive(true);
            }
        }
    }
}

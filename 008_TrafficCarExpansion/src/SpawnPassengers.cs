/*
 * Randomly shows passengers at start: first the front passenger, and only then the rear ones, each
 * with its own roll.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class SpawnPassengers : MonoBehaviour
    {
        public GameObject FrontPassenger;
        public GameObject[] RearPassengers;

        private void Start()
        {
            float chance = UnityEngine.Random.value;
            // The front passenger appears 30% of the time, and rear passengers are only rolled in
            // that case.
            if (chance < 0.3f)
            {
                FrontPassenger.SetActive(true);
                if (FrontPassenger.activeSelf)
                {
                    if (RearPassengers.Length > 0)
                    {
                        foreach (GameObject o in RearPassengers)
                        {

                            float chance2 = UnityEngine.Random.value;
                            // Each rear seat draws its own threshold from 0.1 to 0.5, so on
                            // average a rear passenger appears with a probability of about 0.3.
                            float percent = UnityEngine.Random.Range(0.1f, 0.5f);
                            if (chance2 < percent) o.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}

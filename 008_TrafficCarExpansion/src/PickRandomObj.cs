/*
 * Activates one randomly chosen object from obj at start.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class PickRandomObj : MonoBehaviour
    {
        public GameObject[] obj;

        private GameObject picked;

        void Start()
        {
            int index = Random.Range(0, obj.Length);
            picked = obj[index];

            // A null slot falls back to the first entry, so obj[0] must not be null.
            if (picked != null) picked.SetActive(true);
            else obj[0].SetActive(true);
        }

    }
}

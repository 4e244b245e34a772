/*
 * About 15% of cars get the wagon meshes at start, with meshes[i] going to filter[i], so meshes
 * must have at least as many entries as filter.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
	public class Edm500Wagon : MonoBehaviour
    {
        public MeshFilter[] filter;
        public Mesh[] meshes;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.15f) SetWagon(); // low chance to be overrepresented in traffic
        }

        public void SetWagon()
        {
            for (int i = 0; i < filter.Length; i++)
            {
                filter[i].mesh = meshes[i];
            }
        }
    }
}

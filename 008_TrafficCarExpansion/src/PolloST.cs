/*
 * About one car in twenty gets the ST meshes at start, with meshes[i] going to filters[i], so
 * meshes needs an entry for every filter.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class PolloST : MonoBehaviour
    {
        public Mesh[] meshes;
        public MeshFilter[] filters;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.05f) SetST(); // low chance to be overrepresented in traffic
        }

        public void SetST()
        {
            for (int i = 0; i < filters.Length; i++)
            {
                filters[i].mesh = meshes[i];
            }
        }
    }
}

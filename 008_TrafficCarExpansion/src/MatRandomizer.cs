/*
 * Puts one randomly chosen material from mats on this object's MeshRenderer at start.
 */
using UnityEngine;

namespace TrafficCarExpansion
{ 
    public class MatRandomizer : MonoBehaviour
    {

        private MeshRenderer rend;
        private int index = 0;
        public Material[] mats;

        void Start()
        {
            rend = gameObject.GetComponent<MeshRenderer>();
            index = Random.Range(0, mats.Length);
            rend.material = mats[index];
        }
    }
}

using UnityEngine;

namespace NewJob
{
    /// <summary>
    /// Orange crate: its trigger child counts the oranges dropped in, and the crate is full (llena)
    /// once nummanzanas reaches maxmanzanas, one tree's worth.
    /// </summary>
    public class CajaManzana2Behaviour : MonoBehaviour
    {
        public int maxmanzanas = 25;
        public int nummanzanas;
        public bool llena;
        public bool spawneado;
        public bool cajanollena;

        void Start()
        {
            foreach (Collider trigger in GetComponentsInChildren<Collider>())
            {
                if (trigger.isTrigger)
                {
                    trigger.gameObject.AddComponent<NaranjaTrigger>();
                }
            }
        }

        void Update()
        {
            llena = nummanzanas >= maxmanzanas;
        }
    }
}

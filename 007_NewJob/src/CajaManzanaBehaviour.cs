using UnityEngine;

namespace NewJob
{
    /// <summary>
    /// Apple crate: its trigger child counts the apples dropped in, and the crate is full (llena)
    /// once nummanzanas reaches maxmanzanas, one tree's worth.
    /// </summary>
    public class CajaManzanaBehaviour : MonoBehaviour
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
                    trigger.gameObject.AddComponent<ManzanaTrigger>();
                }
            }
        }

        void Update()
        {
            llena = nummanzanas >= maxmanzanas;
        }
    }
}

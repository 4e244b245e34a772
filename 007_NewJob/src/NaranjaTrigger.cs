/*
 * Fills a CajaManzana2Behaviour box: each entering Manzana2Behaviour object adds one to the root
 * box's nummanzanas and is destroyed while the box is not full.
 */
using UnityEngine;

namespace NewJob
{
    public class NaranjaTrigger : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.GetComponent<Manzana2Behaviour>() != null)
            {
                // Requires a CajaManzana2Behaviour on the transform root.
                if (!transform.root.GetComponent<CajaManzana2Behaviour>().llena)
                {
                    transform.root.GetComponent<CajaManzana2Behaviour>().nummanzanas ++;
                    Object.Destroy(collider.gameObject);
                }
            }
        }
        // Update is called once per frame
        private void Update()
        {
        }
    }
}

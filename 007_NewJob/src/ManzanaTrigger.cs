/*
 * Counts fruit dropped into a box: a ManzanaBehaviour collider entering this trigger raises the
 * root box's nummanzanas by one and is destroyed, unless the box is already full.
 */
using UnityEngine;

namespace NewJob
{
    public class ManzanaTrigger : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.GetComponent<ManzanaBehaviour>() != null)
            {
                // The box is looked up on the transform root, so this trigger must sit under an
                // object carrying CajaManzanaBehaviour.
                if (!transform.root.GetComponent<CajaManzanaBehaviour>().llena)
                {
                    transform.root.GetComponent<CajaManzanaBehaviour>().nummanzanas ++;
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

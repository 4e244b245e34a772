/*
 * Marks its node explored the first time an object tagged Player enters the trigger. Entries are
 * ignored once the node is explored, or when no node is set.
 */
using UnityEngine;

namespace FastTravel
{
    public class NodeColliderBehaviour : MonoBehaviour
    {
        public Node node;
        
        void Start()
        {
        }

        void Update()
        {
        }

        void OnTriggerEnter(Collider other)
        {
            if (node == null || node.isExplored)
            {
                return;
            }
            
            if (other.gameObject.tag == "Player")
            {
                node.isExplored = true;
            }
        }
    }
}

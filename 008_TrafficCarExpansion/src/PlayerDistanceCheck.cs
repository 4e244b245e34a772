using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Keeps PlayerDistance at this object's distance to PLAYER.
    /// </summary>
    public class PlayerDistanceCheck : MonoBehaviour
    {
        public float PlayerDistance;
        private Transform player;

        void Start()
        {
            player = GameObject.Find("PLAYER").transform;
        }

        void Update()
        {
            PlayerDistance = Vector3.Distance(transform.position, player.position);
        }
    }
}

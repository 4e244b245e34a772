using UnityEngine;

namespace Minimap
{
    public class MinimapCompassFollow : MonoBehaviour
    {
        ////////////////////////////////////////////////////////////
        //MinimapCompassFollow
        //This class rotate the compass on the minimap bsed on player facing direction.
        //
        //Private Variables
        private Transform player { get; set; }
        ////////////////////////////////////////////////////////////
        private void Start()
        {
            player = MSCGameObjectList.PLAYER.transform;
        }

        private void Update()
        {
            // Player yaw (world Y) goes into this object's Z, the in-plane turn of a flat element.
            // Its own X and Y are kept.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, player.eulerAngles.y);
        }
    }
}

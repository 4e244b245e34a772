/*
 * Moves this object over the player each frame while keeping its own height, and turns it with the
 * player's heading unless the minimap is locked.
 */
using UnityEngine;

namespace Minimap
{
    public class MinimapPlayerFollow : MonoBehaviour
    {
        ////////////////////////////////////////////////////////////
        //MinimapPlayerFollow
        //This class follow the player position and facing direction.
        //
        //Public Variables
        public Transform player { get; set; }
        ////////////////////////////////////////////////////////////
        private void Update()
        {
            transform.position = new Vector3(player.position.x, transform.position.y, player.position.z);
            if (ModLoader_Settings.lockMinimapChkBox.GetValue() == false)
            {
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, player.eulerAngles.y, transform.eulerAngles.z);
            }
            else
            {
                // Locked mode fixes the yaw at 0 degrees, so the map stops turning with the
                // player.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0.0f, transform.eulerAngles.z);
            }
        }
    }
}

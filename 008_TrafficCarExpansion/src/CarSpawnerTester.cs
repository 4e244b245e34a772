/*
 * Debug helper: pressing keypad 5 teleports PLAYER to the CarSpawner slot at IndexToTP, copying
 * both its position and rotation.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class CarSpawnerTester : MonoBehaviour
    {
        public CarSpawner spawner;
        public GameObject player;

        private void Start()
        {
            player = GameObject.Find("PLAYER");
            spawner = GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway/TrafficModCarSpawner").GetComponent<CarSpawner>();
        }

        /// <summary>
        /// Set from the inspector. It must be a valid index into both SpawnPos and SpawnRot, or the
        /// keypress throws.
        /// </summary>
        public int IndexToTP = 0;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Keypad5))
            {
                player.transform.position = spawner.SpawnPos[IndexToTP];
                player.transform.eulerAngles = spawner.SpawnRot[IndexToTP];
            }
        }
    }
}

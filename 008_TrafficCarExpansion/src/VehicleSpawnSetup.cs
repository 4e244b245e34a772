/*
 * Activates a freshly placed traffic car: sets its start waypoint, enables its driving parts and,
 * for regular traffic, picks the reverse rotation when needed.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class VehicleSpawnSetup : MonoBehaviour
    {
        public AiControls controls;
        public AiStuckDetecter detecter;
        public AiNavigation navi;
        public RandomizeDirection direction;

        public GameObject[] ToEnable;

        /// <summary>
        /// CarSpawner sets Regular; without it the rot2 override is skipped.
        /// </summary>
        public bool Regular = false;

        public Vector3 rot2;

        public void SetupVehicle(int waypoint)
        {
            navi.WaypointStart = waypoint;
            // The optional direction component is randomized before the ReverseDirection check
            // below reads navi.
            if (direction != null) direction.Randomize();
            foreach (GameObject go in ToEnable) go.SetActive(true);

            detecter.enabled = true;
            controls.DisableControls = false;
            // Sets brake force to zero and enables the controls in the same call.
            controls.BrakeForce = 0f;

            if (Regular && navi.ReverseDirection)
            {
                // Overrides the rotation the caller set just before, using the spawn point's
                // second rotation.
                gameObject.transform.eulerAngles = rot2;
            }
        }
    }
}

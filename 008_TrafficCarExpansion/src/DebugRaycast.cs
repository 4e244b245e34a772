using UnityEngine;

namespace TrafficCarExpansion
{
    public class DebugRaycast : MonoBehaviour
    {
        void Update()
        {
            // Draws a red 50-unit line along this object's forward axis each frame.
            Vector3 rayOutput = transform.forward * 50;
            Debug.DrawRay(transform.position, rayOutput, Color.red);
        }
    }
}

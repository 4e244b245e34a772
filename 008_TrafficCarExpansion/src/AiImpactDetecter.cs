using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Brakes the car when it collides with something.
    /// </summary>
    public class AiImpactDetecter : MonoBehaviour
    {
        public AiBrakeOnImpact braking;

        void OnCollisionEnter()
        {
            // Unity sends collisions to disabled behaviours too, so the detector checks itself.
            if (enabled) braking.CheckAndStartCoroutine();
        }
    }
}

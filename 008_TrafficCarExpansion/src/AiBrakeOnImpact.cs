using System.Collections;
using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Brakes fully for 3 s. IsBraking holds meanwhile, and calls during that time start nothing.
    /// </summary>
    public class AiBrakeOnImpact : MonoBehaviour
    {
        public AiControls controls;
        public bool IsBraking = false;

        public void CheckAndStartCoroutine()
        {
            if (!IsBraking) StartCoroutine(Brake());
        }

        IEnumerator Brake()
        {
            IsBraking = true;
            controls.BrakeForce = 1f;
            yield return new WaitForSeconds(3f);
            controls.BrakeForce = 0f;
            IsBraking = false;
        }
    }
}

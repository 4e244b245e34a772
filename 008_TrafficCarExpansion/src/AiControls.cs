using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Drives the car toward its AiNavigation target. Below SpeedMin it uses ThrottleAccel, up to
    /// SpeedMax ThrottleCruise, and above that it coasts. Any BrakeForce cuts the throttle, and
    /// DisableControls brakes fully.
    /// </summary>
    public class AiControls : MonoBehaviour
    {
        public AiNavigation navi;

        public float ThrottleAccel = 0.75f;
        public float ThrottleCruise = 0.5f;
        public float SpeedMin;
        public float SpeedMax;
        public float BrakeForce;
        public float SpeedCurrentKMH;
        public bool DisableControls;

        void Update()
        {
            float throttle = 0f;
            float brake = DisableControls ? 1f : BrakeForce;
            if (brake == 0f)
            {
                if (SpeedCurrentKMH < SpeedMin) throttle = ThrottleAccel;
                else if (SpeedCurrentKMH < SpeedMax) throttle = ThrottleCruise;
            }

            // Full throttle gains 15 km/h a second, full brake loses 30, and rolling loses 2.
            SpeedCurrentKMH += (throttle * 15f - brake * 30f - 2f) * Time.deltaTime;
            if (SpeedCurrentKMH < 0f) SpeedCurrentKMH = 0f;

            if (SpeedCurrentKMH > 0f)
            {
                transform.LookAt(navi.Target.transform);
                transform.position += transform.forward * (SpeedCurrentKMH / 3.6f * Time.deltaTime);
            }
        }
    }
}

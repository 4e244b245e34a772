using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// A car that stays under 1 km/h for 30 s without braking is stuck, and is put on its
    /// navigation target.
    /// </summary>
    public class AiStuckDetecter : MonoBehaviour
    {
        private AiControls controls;
        private float timer;

        void Start()
        {
            controls = gameObject.GetComponent<AiControls>();
        }

        void Update()
        {
            if (controls.SpeedCurrentKMH < 1f && controls.BrakeForce == 0f && !controls.DisableControls)
                timer += Time.deltaTime;
            else
                timer = 0;

            if (timer >= 30f)
            {
                timer = 0;
                transform.position = controls.navi.Target.transform.position;
            }
        }
    }
}

using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Shifts up a gear above UpshiftRpm and down a gear below half of it. Only the forward gears
    /// are used: gearRatios holds reverse at 0 and neutral at 1.
    /// </summary>
    public class AiShifting : MonoBehaviour
    {
        public Drivetrain dt;
        public float UpshiftRpm = 5500f;

        void Update()
        {
            if (dt.rpm > UpshiftRpm && dt.gear < dt.gearRatios.Length - 1) dt.gear++;
            else if (dt.rpm < UpshiftRpm / 2f && dt.gear > 2) dt.gear--;
        }
    }
}

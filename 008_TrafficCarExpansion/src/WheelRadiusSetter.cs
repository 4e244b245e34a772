/*
 * Sets every listed wheel's radius to SetTo on Start. SetTires does the same work and can be
 * called again at any time.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class WheelRadiusSetter : MonoBehaviour
    {
        public float SetTo;
        public Wheel[] wheels;

        void Start()
        {
            SetTires();
            foreach (Wheel w in wheels)
                w.radius = SetTo;
        }

        public void SetTires()
        {
            foreach (Wheel w in wheels)
                w.radius = SetTo;
        }
    }
}

using System.Collections;
using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// A trigger ahead of the car. When a warning triangle enters it, the car slows to 30-40 km/h
    /// in its passing lane for 5 s, then returns to its own lane and speeds.
    /// </summary>
    public class AiTriangleDetecter : MonoBehaviour
    {
        public Overtaking overtaking;
        private Coroutine avoidRoutine;

        void OnTriggerEnter(Collider other)
        {
            // Unity sends triggers to disabled behaviours too, so the detector checks itself.
            // Another car's detector trigger is named like a triangle too, and is left out.
            if (enabled && avoidRoutine == null && other.name.ToLower().Contains("triangle") && other.GetComponent<AiTriangleDetecter>() == null)
                avoidRoutine = StartCoroutine(AvoidTriangle());
        }

        IEnumerator AvoidTriangle()
        {
            overtaking.blinkers.Blinker(1);
            overtaking.navi.LanePosition = overtaking.LanePassing;
            overtaking.controls.SpeedMin = 30;
            overtaking.controls.SpeedMax = 40;
            yield return new WaitForSeconds(5f);
            overtaking.blinkers.Blinker(0);
            overtaking.navi.LanePosition = overtaking.MyLane;
            overtaking.Reset();
            avoidRoutine = null;
        }

        /// <summary>
        /// Called by Overtaking.StopAllOvertakes, which then restores the lane and speeds itself.
        /// </summary>
        public void StopCoroutines()
        {
            StopAllCoroutines();
            avoidRoutine = null;
        }
    }
}

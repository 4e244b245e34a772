/*
 * Ten seconds after Start, sets the joint's break force and break torque both to Strength. Until
 * then the joint keeps the limits it already had.
 */
using UnityEngine;
using System.Collections;

namespace TrafficCarExpansion
{
    public class SetJointStrength : MonoBehaviour
    {
        public Joint joint;
        public float Strength;

        void Start()
        {
            StartCoroutine(setup());
        }

        IEnumerator setup()
        {
            yield return new WaitForSeconds(10);
            joint.breakForce = Strength;
            joint.breakTorque = Strength;
        }
    }
}

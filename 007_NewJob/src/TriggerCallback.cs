/*
 * Forwards Unity's trigger enter, exit and stay messages to assignable delegates. Each delegate is
 * invoked directly, so all three must be set before trigger events arrive.
 */
using System;
using UnityEngine;

namespace NewJob
{
    public class TriggerCallback : MonoBehaviour
    {
        public System.Action<Collider> onTriggerEnter;
        public System.Action<Collider> onTriggerExit;
        public System.Action<Collider> onTriggerStay;

        void OnTriggerEnter(Collider other)
        {
            onTriggerEnter(other);
        }

        void OnTriggerExit(Collider other)
        {
            onTriggerExit(other);
        }

        void OnTriggerStay(Collider other)
        {
            onTriggerStay(other);
        }
    }
}

/*
 * When a joint on this object breaks, the object is detached from its parent and keeps its world
 * pose.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class JointNull : MonoBehaviour
    {
        void OnJointBreak()
        {
            transform.SetParent(null);
        }
    }
}

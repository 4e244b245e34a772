/*
 * Debug dump of the CARAVAN joint settings. Pressing V finds the CharacterJoint on
 * TRAFFIC/VehiclesHighway/CARAVAN and writes its anchors, axes, spring and limit values,
 * projection settings and break thresholds to the mod console as warnings, one value per line.
 */
using UnityEngine;
using MSCLoader;

namespace TrafficCarExpansion
{
    public class test : MonoBehaviour
    {
        public CharacterJoint j;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.V))
                Check();
        }

        public void Check()
        {
            // The lookup runs again on every press, so the output reflects the joint as it is now.
            // GameObject.Find returns null when CARAVAN is missing or inactive, and the next line
            // then throws.
            j = GameObject.Find("TRAFFIC/VehiclesHighway/CARAVAN").GetComponent<CharacterJoint>();

            ModConsole.LogWarning("Anchor: " + j.anchor.ToString());
            ModConsole.LogWarning("Axis: " + j.axis.ToString());
            ModConsole.LogWarning("Auto: " + j.autoConfigureConnectedAnchor.ToString());
            ModConsole.LogWarning("Connected Anchor: " + j.connectedAnchor.ToString());
            ModConsole.LogWarning("Swing Axis: " + j.swingAxis.ToString());
            // twistLimitSpring and swingLimitSpring are SoftJointLimitSpring structs, and the four
            // limits are SoftJointLimit structs. Each struct is printed field by field so every
            // value gets its own console line.
            ModConsole.LogWarning("Twist limit spring: " + j.twistLimitSpring.spring.ToString());
            ModConsole.LogWarning("Twist limit damper: " + j.twistLimitSpring.damper.ToString());
            ModConsole.LogWarning("Low twist limit: " + j.lowTwistLimit.limit.ToString());
            ModConsole.LogWarning("Low twist limit bouncy: " + j.lowTwistLimit.bounciness.ToString());
            ModConsole.LogWarning("Low twist limit distance: " + j.lowTwistLimit.contactDistance.ToString());
            ModConsole.LogWarning("High twist limit: " + j.highTwistLimit.limit.ToString());
            ModConsole.LogWarning("High twist limit bouncy: " + j.highTwistLimit.bounciness.ToString());
            ModConsole.LogWarning("High twist limit distance: " + j.highTwistLimit.contactDistance.ToString());
            ModConsole.LogWarning("Swing limit spring: " + j.swingLimitSpring.spring.ToString());
            ModConsole.LogWarning("Swing limit damper: " + j.swingLimitSpring.damper.ToString());
            ModConsole.LogWarning("Swing 1 limit: " + j.swing1Limit.limit.ToString());
            ModConsole.LogWarning("Swing 1 limit bouncy: " + j.swing1Limit.bounciness.ToString());
            ModConsole.LogWarning("Swing 1 limit distance: " + j.swing1Limit.contactDistance.ToString());
            ModConsole.LogWarning("Swing 2 limit: " + j.swing2Limit.limit.ToString());
            ModConsole.LogWarning("Swing 2 limit bouncy: " + j.swing2Limit.bounciness.ToString());
            ModConsole.LogWarning("Swing 2 limit distance: " + j.swing2Limit.contactDistance.ToString());
            // Projection snaps the connected body back once it strays beyond projectionDistance or
            // projectionAngle.
            ModConsole.LogWarning("Enable projection: " + j.enableProjection.ToString());
            ModConsole.LogWarning("Projection distance: " + j.projectionDistance.ToString());
            ModConsole.LogWarning("Projection angle: " + j.projectionAngle.ToString());
            // breakForce and breakTorque are the thresholds above which the physics engine breaks
            // the joint.
            ModConsole.LogWarning("Break force: " + j.breakForce.ToString());
            ModConsole.LogWarning("Break torque: " + j.breakTorque.ToString());
        }
    }
}

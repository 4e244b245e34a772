/*
 * Toggles a free-camera mode with the Y key. On each press it parents the player to this object or
 * releases it, and mirrors the mode into the global PlayerStop flag.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class DebugCam : MonoBehaviour
    {
        GameObject Player;
        FsmBool stop;

        void Start()
        {
            Player = GameObject.Find("PLAYER");
            stop = FsmVariables.GlobalVariables.FindFsmBool("PlayerStop");
        }

        bool yes = false;
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Y))
            {
                yes = !yes;
                Player.transform.SetParent(yes ? transform : null);
                // Entering snaps the player onto this object. Leaving puts the player at this
                // object's world position with only its yaw kept, so the player stands upright.
                Player.transform.localPosition = yes ? Vector3.zero : transform.position;
                Player.transform.localEulerAngles = yes ? Vector3.zero : new Vector3(0, Player.transform.eulerAngles.y, 0);
                stop.Value = yes;
                
            }
        }
    }
}

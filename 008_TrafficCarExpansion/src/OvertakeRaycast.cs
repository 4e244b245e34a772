using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;
namespace TrafficCarExpansion
{
    /// <summary>
    /// Each frame casts forward for rayDistance (150 m). The hit collider's parent is taken as the
    /// vehicle; its "Steering" FSM, or else its "Speed" FSM, supplies Lane and SpeedKMH.
    /// </summary>
    public class OvertakeRaycast : MonoBehaviour
    {

        public RaycastHit hitInfo;
        public float rayDistance = 150.0f;
        public LayerMask layerMask = -1;

        public bool hasHit = false;
        public bool VehicleDetected = false;
        public GameObject collider;
        public GameObject vehicle;

        private PlayMakerFSM othersteering;
        public float OtherLane;
        public float OtherSpeed;
        private bool FsmGet;
        private float dist;


        void Start()
        {
            hitInfo = new RaycastHit();

        }

        void Update()
        {
            //Get raycast
            hasHit = Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hitInfo, rayDistance, layerMask.value);

            if (hasHit == true)
            {
                //Get gameobject, the parent
                GameObject col = hitInfo.collider.gameObject;
                Transform parCol = hitInfo.collider.gameObject.transform.parent;

                if (collider != col)
                    collider = col;

                if (parCol != null)
                {
                    if (vehicle != parCol.gameObject)
                    {
                        vehicle = parCol.gameObject;
                        // FsmGet and VehicleDetected are cleared whenever the parent changes, so
                        // values are never read from or reported for the previous vehicle.
                        FsmGet = false;
                        VehicleDetected = false;
                    }
                }

                if (vehicle != null)
                {
                    if (vehicle.GetComponent<PlayMakerFSM>() != null)
                    {
                        PlayMakerFSM[] FSMs = vehicle.GetComponents<PlayMakerFSM>();
                        //Check if other vehicle has Steering FSMs for Lane and SpeedKMH data, if "Steering" is not found, search "Speed" - to detect emergency/police cars
                        PlayMakerFSM fsmRP1 = FSMs.FirstOrDefault(x => x.FsmName == "Steering");
                        if (fsmRP1 != null)
                        {
                            othersteering = fsmRP1;
                            FsmGet = true;
                        }
                        else
                        {
                            //RP2: Misc vehicles controlled by Speed FSM
                            PlayMakerFSM fsmRP2 = FSMs.FirstOrDefault(x => x.FsmName == "Speed");
                            if (fsmRP2 != null)
                            {
                                othersteering = fsmRP2;
                                FsmGet = true;
                            }
                        }
                    }
                }
            }
            else
                VehicleDetected = false;

            // A miss sets VehicleDetected false, but this block sets it true again while FsmGet
            // holds. Detection therefore lasts until the vehicle is 180 m or more away, or
            // destroyed, when all references are cleared.
            if (FsmGet == true)
            {
                //If Steering FSM found: take lane and speed value
                OtherLane = othersteering.FsmVariables.FindFsmFloat("Lane").Value;
                OtherSpeed = othersteering.FsmVariables.FindFsmFloat("SpeedKMH").Value;
                VehicleDetected = true;
                dist = vehicle != null ? (transform.position - vehicle.transform.position).magnitude : 180;
                if (dist >= 180)
                {

                    FsmGet = false;
                    VehicleDetected = false;
                    collider = null;
                    vehicle = null;
                    othersteering = null;
                }
            }
        }
    }
}

/*
 * Copies the four delivered flags of the junk yard FSM on REPAIRSHOP into static properties every
 * frame, so other code can read them without a reference to this component. They stay false until
 * some instance has run Update.
 */
using UnityEngine;

namespace Minimap
{
    public class MinimapJunkCarStatus : MonoBehaviour
    {
        ////////////////////////////////////////////////////////////
        //MinimapJunkCarStatus
        //This class reads the delivery status of the junk cars.
        //
        //Private Variables
        private PlayMakerFSM playmaker;
        //
        //Public Variables
        public static bool JunkCar1Delivered { get; private set; }
        public static bool JunkCar2Delivered { get; private set; }
        public static bool JunkCar3Delivered { get; private set; }
        public static bool JunkCar4Delivered { get; private set; }
        ////////////////////////////////////////////////////////////

        public void Start()
        {
            // Needs MSCGameObjectList.Fleetari to be set before this component starts.
            playmaker = MSCGameObjectList.Fleetari.transform.Find("JunkYardJob").GetComponent<PlayMakerFSM>();
        }

        public void Update()
        {
            // The flag variables are looked up by name again on every frame.
            JunkCar1Delivered = playmaker.FsmVariables.GetFsmBool("JunkCar1Delivered").Value;
            JunkCar2Delivered = playmaker.FsmVariables.GetFsmBool("JunkCar2Delivered").Value;
            JunkCar3Delivered = playmaker.FsmVariables.GetFsmBool("JunkCar3Delivered").Value;
            JunkCar4Delivered = playmaker.FsmVariables.GetFsmBool("JunkCar4Delivered").Value;
        }
    }
}

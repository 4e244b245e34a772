using UnityEngine;
using HutongGames.PlayMaker;
using MSCLoader;
////////////////THIS SCRIPT WILL CREATE A TEMP FSMs IN CARS TO ALLOW COMMUNICATION BETWEEN PLAYMAKER FUNCTIONS AND NORMAL CS FUNCTIONS////////////
////////////Param1: FsmFloat called "Lane"/////////Reason: Lane detection by AS Highways and Traffic Controllers
////////////Param2: FsmFloat called "SpeedKMH"/////////Reason: Speedometer detection of other cars.
namespace TrafficCarExpansion
{
    /// <summary>
    /// Publishes this car's lane and speed as "Lane" and "SpeedKMH" on an FSM named "Steering".
    /// These are the names OvertakeRaycast reads from the car ahead.
    /// </summary>
    public class LaneCheckFSM : MonoBehaviour
    {
        public GameObject car;
        public AiNavigation navi;
        public AiControls throttle;
        
        private PlayMakerFSM blank;
        private FsmFloat LanePos;
        private FsmFloat SpeedKMH;

        void Start()
        {
            blank = car.AddComponent<PlayMakerFSM>();
            blank.FsmName = "Steering";
            blank.AddVariable(new FsmFloat("Lane"));
            LanePos = blank.FsmVariables.FindFsmFloat("Lane");
            blank.AddVariable(new FsmFloat("SpeedKMH"));
            SpeedKMH = blank.FsmVariables.FindFsmFloat("SpeedKMH");

            
        }

        /// <summary>
        /// Copied every frame so other cars read current values.
        /// </summary>
        void Update()
        {
            LanePos.Value = navi.LanePosition;
            SpeedKMH.Value = throttle.SpeedCurrentKMH;
        }
    }
}

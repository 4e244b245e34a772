/*
 * Watches the PlayerSleeps global and, when it becomes true, asks the traffic spawner to respawn
 * and the unique car manager to despawn.
 */
using UnityEngine;
using MSCLoader;
using HutongGames.PlayMaker;

namespace TrafficCarExpansion
{
    public class DespawnCarsOnSleep : MonoBehaviour
    {
        public CarSpawner spawner;
        public UniqueCarManager manager;

        private FsmBool sleeping;
        public FsmInt time;
        public FsmInt day;

        private bool set = false;

        private void Awake()
        {
            sleeping = FsmVariables.GlobalVariables.FindFsmBool("PlayerSleeps");
            // time and day are looked up here through the SUN object's Color FSM and the GlobalDay
            // global.
            time = PlayMakerExtensions.GetPlayMaker(GameObject.Find("MAP").transform.Find("SUN/Pivot/SUN"), "Color").FsmVariables.FindFsmInt("Time");
            day = FsmVariables.GlobalVariables.FindFsmInt("GlobalDay");
        }

        void Update()
        {
            // Nothing happens if the PlayerSleeps global was not found.
            if(sleeping != null)
            {
                if (sleeping.Value && !set)
                {
                    // While PlayerSleeps stays true, set flips every frame, so the calls below
                    // repeat every other frame; the SleepRespawn and SleepDespawn latches on the
                    // callees stop these repeats from starting new coroutines.
                    set = true;

                    if (spawner.RespawnOnSleep) 
                    { 
                        spawner.StartSleepRespawn();
                    }
                    // The manager's SleepDespawn flag is checked here and is checked again inside
                    // StartSleepDespawn.
                    if(!manager.SleepDespawn)
                    {
                        manager.StartSleepDespawn();
                    }
                }
                else if (set) set = false;
            }
        }
    }
}

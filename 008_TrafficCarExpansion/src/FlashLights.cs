/*
 * Lets an AI car flash its headlights at the player. Update checks that the player is within 100
 * of this car and 200 to 1100 from the police checkpoint. PlayerStop must be set, the player must
 * be faster than 60 in another non-zero lane, and this car must be above 60 km/h, not overtaking,
 * outside night and not already flashing. The coroutine then rolls a 17% chance that also needs
 * the checkpoint active. lights.Disable is held for the whole sequence and released at its end or
 * on OnDisable.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using MSCLoader;
using System.Collections;

namespace TrafficCarExpansion
{
    public class FlashLights : MonoBehaviour
    {
        public Headlights lights;
        public PlayerDistanceCheck distCheck;
        public AiControls controls;
        public Overtaking overtaking;
        GameObject cops;
        GameObject checkpoint;
        HutongGames.PlayMaker.FsmFloat distancePlayer;
        HutongGames.PlayMaker.FsmBool driving;
        HutongGames.PlayMaker.FsmFloat lane;
        HutongGames.PlayMaker.FsmFloat playerSpeed;

        void Start()
        {
            cops = GameObject.Find("TRAFFIC").transform.Find("Police").gameObject;
            // The checkpoint comes from the Police PlayMaker FSM, and its distance to the player
            // comes from that checkpoint's Traps FSM, so both FSMs must exist at Start.
            checkpoint = cops.GetPlayMaker("Police").FsmVariables.FindFsmGameObject("CopCheckpoint").Value.gameObject;
            distancePlayer = checkpoint.GetPlayMaker("Traps").FsmVariables.FindFsmFloat("Distance");
            driving = FsmVariables.GlobalVariables.FindFsmBool("PlayerStop");
            lane = FsmVariables.GlobalVariables.FindFsmFloat("PlayerRoadLane");
            playerSpeed = GameObject.Find("PLAYER").transform.Find("Pivot/AnimPivot/Camera/FPSCamera").GetPlayMaker("PlayerFunctions").FsmVariables.FindFsmFloat("PlayerSpeed");
        }

        void Update()
        {
            if (distCheck.PlayerDistance < 100 && distancePlayer.Value > 200 && distancePlayer.Value < 1100 && driving.Value && lane.Value != overtaking.MyLane && playerSpeed.Value > 60 && lane.Value != 0)
            {
                // lites stops a second coroutine from starting while one is still running.
                if (controls.SpeedCurrentKMH > 60 && !overtaking.IsOvertaking && !lights.night.Value && !lights.Disable && !lites)
                    StartCoroutine(yes());
            }
        }

        bool lites = false;
        IEnumerator yes()
        {
            // A failed roll never yields, so the coroutine finishes inside StartCoroutine and both
            // flags are cleared before Update returns.
            lites = true;
            lights.Disable = true;
            float chance = Random.value;
            // On success: two 0.25 s flashes with a 0.2 s gap, then a 30 s hold that keeps both
            // flags set and so blocks new attempts.
            if (chance < 0.17f && checkpoint.activeInHierarchy)
            {
                lights.lights.SetActive(true);
                yield return new WaitForSeconds(0.25f);
                lights.lights.SetActive(false);
                yield return new WaitForSeconds(0.2f);
                lights.lights.SetActive(true);
                yield return new WaitForSeconds(0.25f);
                lights.lights.SetActive(false);
                yield return new WaitForSeconds(30);
            }
            lights.Disable = false;
            lites = false;
        }

        /// <summary>
        /// If the object is deactivated in the middle of a sequence, the coroutine stops without
        /// reaching its end, so the flags are cleared here too.
        /// </summary>
        private void OnDisable()
        {
            lights.Disable = false;
            lites = false;
        }
    }
}

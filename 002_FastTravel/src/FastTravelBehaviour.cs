/*
 * Performs the teleport on the player object. A timed coroutine freezes the player, closes the
 * view with the sleep-eyes animation and mutes the game. It then writes the precomputed needs and
 * advances the clock, moves the player, and reverses the fade. Start must have run before
 * Teleport, because it looks up the eyes object the coroutine uses.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

namespace FastTravel
{
    public class FastTravelBehaviour : MonoBehaviour
    {
        private GameObject sleepEyes;
        private Animation eyesAnimation;
    
        void Start()
        {
            sleepEyes = GameObject.Find("PLAYER/Pivot/AnimPivot/Camera/FPSCamera/FPSCamera/SleepEyes");
            eyesAnimation = sleepEyes.GetComponent<Animation>();
        }

        void Update()
        {
        }

        public void Teleport(float time, Vector3 position, Needs needs)
        {
            StartCoroutine(FinishTeleport(time, position, needs));
        }

        /// <summary>
        /// The waits add up to about 11 seconds (3 + 2 + 3 + 3). Needs and clock are set while the
        /// screen is dark and muted. The position changes 3 seconds later, just before sound
        /// returns and the eyes open, and PlayerStop stays set for the whole sequence.
        /// </summary>
        private IEnumerator FinishTeleport(float time, Vector3 position, Needs needs)
        {
            FsmVariables.GlobalVariables.FindFsmBool("PlayerStop").Value = true;
            sleepEyes.SetActive(true);
            eyesAnimation.Play("sleep_on", PlayMode.StopAll);
            yield return new WaitForSeconds(3);
            FsmVariables.GlobalVariables.FindFsmFloat("GameVolume").Value = 0;
            yield return new WaitForSeconds(2);
            SetSimulation(time, needs);
            yield return new WaitForSeconds(3);
            transform.position = position;
            FsmVariables.GlobalVariables.FindFsmFloat("GameVolume").Value = 1;
            eyesAnimation.Play("sleep_off", PlayMode.StopAll);
            yield return new WaitForSeconds(3);
            sleepEyes.SetActive(false);
            FsmVariables.GlobalVariables.FindFsmBool("PlayerStop").Value = false;
        }

        /// <summary>
        /// Writes the needs from CalculateTravel unchanged, then moves the sun's Time forward by
        /// whole game hours, at least 1. An odd result is rounded up to even, a value past 24 wraps
        /// into the next day, and a day past 7 returns to 1. For example, time 1500 gives 18000
        /// game seconds, or 5 hours. From 22 that makes 27, rounded up to 28, so Time becomes 4 and
        /// GlobalDay increases by one.
        /// </summary>
        private void SetSimulation(float time, Needs needs)
        {
            // Time passed during travel
            float timePassed = time * FastTravel.gameTimeSpeedMultiplier;
            
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerThirst").Value = needs.thirst;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerHunger").Value = needs.hunger;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerStress").Value = needs.stress;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerUrine").Value = needs.urine;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerFatigue").Value = needs.fatigue;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerDirtiness").Value = needs.dirtiness;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerDrunk").Value = needs.alcohol;
            FsmVariables.GlobalVariables.FindFsmFloat("PlayerDrunkAdjusted").Value = needs.alcoholAdjusted;
            
            // Time
            PlayMakerFSM sun = GameObject.Find("MAP/SUN/Pivot/SUN").GetComponent<PlayMakerFSM>();
            int currentTime = sun.FsmVariables.FindFsmInt("Time").Value;
            int currentDay = FsmVariables.GlobalVariables.FindFsmInt("GlobalDay").Value;
            int timeToAdd = Mathf.Max(1, Mathf.FloorToInt(timePassed / 3600));
            
            currentTime = currentTime + timeToAdd;
            if (currentTime % 2 != 0)
            {
                currentTime++;
            }

            if (currentTime > 24)
            {
                currentTime -= 24;
                currentDay++;
            }

            if (currentDay > 7)
            {
                currentDay = 1;
            }

            FsmVariables.GlobalVariables.FindFsmInt("GlobalDay").Value = currentDay;
            sun.FsmVariables.FindFsmInt("Time").Value = currentTime;

            // The event is sent only after both Time and GlobalDay have been written.
            sun.SendEvent("WAKEUP");
        }
        
    }
}

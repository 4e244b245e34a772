/*
 * Decides and drives overtakes for one AI car. Update watches OvertakeRaycast, and a car ahead in
 * its own lane starts the Overtake coroutine. That coroutine brakes, follows at the other car's
 * speed, gives up, or passes by sliding navi.LanePosition from MyLane to LanePassing and back
 * while overriding the AiControls speed band and throttles. During a pass, CheckAbort lets Update
 * start AbortOvertake if a car is seen in the passing lane. Reset and Randomize restore or reroll
 * the speed band, aggression and impatience limit, and StopAllOvertakes, also called from
 * OnDisable, cancels everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace TrafficCarExpansion
{
    public class Overtaking : MonoBehaviour
    {

        public OvertakeRaycast raycast;
        public AiControls controls;
        public AiNavigation navi;
        public AiBrakeOnImpact braking;
        public AiTriangleDetecter triangle;

        public Transform MyVehicle;
        public TurnSignals blinkers;
        /// <summary>
        /// These three flags gate Update; CarGoesToPerajarvi also reads IsOvertaking before it
        /// takes the exit.
        /// </summary>
        public bool IsOvertaking = false;
        public bool CheckAbort = false;
        public bool AbortingOvertake = false;
        /// <summary>
        /// Counts follow attempts; once it reaches ImpatienceLimit, a pass is forced even at a
        /// small speed difference.
        /// </summary>
        public int Impatience = 0;               
        public int ImpatienceLimit = 20;

        /// <summary>
        /// The speed difference in km/h at or above which a pass starts without following;
        /// Randomize rolls it between AggressionMin and AggressionMax.
        /// </summary>
        public float Aggression;

        /// <summary>
        /// Rerolled by Reset to between 19 and 50 m; it is the lower clamp on the gap at which a
        /// pass begins.
        /// </summary>
        float MinPassDistance = 19;
        float DefaultCruise = 0.5f;
        public float DefaultThrottle = 0.75f;
        /// <summary>
        /// MyLane is the home lateral offset and LanePassing the passing one, both in
        /// navi.LanePosition units.
        /// </summary>
        public float MyLane;
        public float LaneDrive;
        public float LanePassing;
        public float SpeedMin = 75.0f;
        public float SpeedMax = 110.0f;
        /// <summary>
        /// This car's own speed band, written to controls by Reset and Randomize.
        /// </summary>
        float MyMin = 90.0f;
        float MyMax = 100.0f;
        public float AggressionMin = 5;
        public float AggressionMax = 30;
        private float SpeedDifference;
        private Coroutine overtakeRoutine;
        private Coroutine abortRoutine;
        float TimerSpeedReset = 0;
        private bool PauseOvertaking = false;
        private float PauseTimer = 0;
        public bool IsAmis = false;

        private GameObject otherVehicle;
        private float Distance;

        void Awake()
        {
            // controls must already be assigned when Awake runs, because its cruise and
            // acceleration throttles become the defaults that Reset restores.
            DefaultCruise = controls.ThrottleCruise;
            DefaultThrottle = controls.ThrottleAccel;
            Reset();
            Randomize();
        }

        /// <summary>
        /// Starts an overtake only when idle, not braking and not in the pause after Reset, and
        /// only when the car ahead is within 0.5 of MyLane. A non-null overtakeRoutine prevents a
        /// second coroutine.
        /// </summary>
        void Update()
        {
            //Speed to lane 1 if possible and other car is found.
            if (IsOvertaking == false && AbortingOvertake == false && braking.IsBraking == false && PauseOvertaking == false)
            {
                if (raycast.VehicleDetected == true)
                {
                    if (Mathf.Abs(raycast.OtherLane - MyLane) <= 0.5)
                    {
                        if (overtakeRoutine == null)
                            overtakeRoutine = StartCoroutine(Overtake());
                    }
                }
            }

            if (IsOvertaking == true)
            {
                //Track distance to the other vehicle; one destroyed meanwhile counts as far away
                Distance = otherVehicle != null ? (MyVehicle.position - otherVehicle.transform.position).magnitude : 180;
            }

            if (CheckAbort == true && !AbortingOvertake)
            {
                if (raycast.VehicleDetected == true)
                {
                    // Aborts only when the detected car is within 0.5 of the passing lane;
                    // abortRoutine prevents a second abort coroutine.
                    if (Mathf.Abs(LanePassing - raycast.OtherLane) <= 0.5)
                    {
                        if (abortRoutine == null)
                            abortRoutine = StartCoroutine(AbortOvertake());
                    }
                }
            }

            if (controls.SpeedMin < 65)
            {
                TimerSpeedReset += Time.deltaTime;
                if (TimerSpeedReset > 25)      //Randomize Speeds every 25 seconds in townloop
                {
                    Randomize();
                    TimerSpeedReset = 0;
                }
            }

            if (PauseOvertaking == true && IsOvertaking == false)
            {
                PauseTimer += Time.deltaTime;
                if (PauseTimer > 1)
                {
                    PauseOvertaking = false;
                    PauseTimer = 0;
                }
            }
        }

        /// <summary>
        /// Every exit path clears overtakeRoutine, and IsOvertaking once it has been set, so Update
        /// can start the next attempt.
        /// </summary>
        IEnumerator Overtake()
        {
            //Speed cannot be below 35 kmh.
            if (controls.SpeedCurrentKMH < 35)
            {
                Impatience = 0;
                overtakeRoutine = null;
                yield break;
            }

            //Set this veh as other vehicle
            otherVehicle = raycast.vehicle;
            if (otherVehicle == null)
            {
                Impatience = 0;
                overtakeRoutine = null;
                yield break;
            }

            Distance = (MyVehicle.position - otherVehicle.transform.position).magnitude;

            //Check distance: If distance = 150 or higher - break
            if (Distance >= 150)
            {
                otherVehicle = null;
                Impatience = 0;
                overtakeRoutine = null;
                yield break;
            }


            //Try to detect a car for 2.5 seconds: if not -> break
            if (raycast.hasHit == false)
            {
                float DetectTimer = 0;
                while (true)
                {
                    DetectTimer += Time.deltaTime;
                    if (raycast.hasHit == true)
                    {
                        break;
                    }
                    else if (DetectTimer >= 2.5f)
                    {
                        otherVehicle = null;
                        overtakeRoutine = null;
                        yield break;
                    }
                    yield return null;
                }
            }
            
            //Start overtake
            IsOvertaking = true;
            PauseOvertaking = true;
            // Own speed minus the other car's, in km/h; for example 100 and 85 give 15.
            SpeedDifference = controls.SpeedCurrentKMH - raycast.OtherSpeed;

            //Other vehicle is nearly stopped: brake instead of overtaking
            if (raycast.OtherSpeed < 20)
            {
                braking.CheckAndStartCoroutine();
                IsOvertaking = false;
                overtakeRoutine = null;
                yield break;
            }

            if (Distance < 20 )
            {
                //Tail effect: If other vehicle distance is less than 20, brake if possible for 15 seconds (or for lower speed).
                float diffe = 20 / Distance;
                diffe = Mathf.Clamp(diffe, 0, 1);
                controls.BrakeForce = diffe;
                // The brake holds for at least 2 s, then until speed is 3 km/h below the other
                // car's or 15 s pass, followed by another 2 s before Update may try again.
                float TargetSpeed = raycast.OtherSpeed - 3;
                yield return new WaitForSeconds(2);
                float timerBrake = 0;
                while (true)
                {
                    timerBrake += Time.deltaTime;
                    if (timerBrake >= 15 || controls.SpeedCurrentKMH < TargetSpeed)
                    {
                        break;
                    }
                    yield return null;
                }
                controls.BrakeForce = 0;
                yield return new WaitForSeconds(2);
                IsOvertaking = false;
                overtakeRoutine = null;
                yield break;
            }

            // Example: with Aggression 18 and SpeedDifference 15, a slower car ahead is followed
            // unless one of the forcing conditions below holds.
            if (SpeedDifference < Aggression)
            {
                bool BreakLoop = false;
                //Skip following when an overtake is forced
                if (SpeedDifference >= 22 || (raycast.OtherSpeed <= 60 && controls.SpeedCurrentKMH >= 82) || Impatience >= ImpatienceLimit)
                {
                    BreakLoop = true;
                }

                //Mimic other car's speed
                if (BreakLoop == false)
                {
                    if (raycast.OtherSpeed < controls.SpeedCurrentKMH) 
                    {
                        controls.ThrottleCruise = 0.2f; //Acceleration a bit to avoid swerving limbo
                        // Following band example: an 80 km/h car ahead gives 77 to 81.5. Each
                        // follow adds 1 to Impatience and ends after 1 s, so Update starts a fresh
                        // attempt while the car stays ahead.
                        controls.SpeedMin = raycast.OtherSpeed - 3;
                        controls.SpeedMax = raycast.OtherSpeed + 1.5f;
                        Impatience++;
                        yield return new WaitForSeconds(1);
                        IsOvertaking = false;
                        overtakeRoutine = null;
                        //Reset to original speeds if distance is over 140 meters
                        if (Distance > 140)
                            Reset();
                        yield break;
                    }
                }
            }

            // This is reached when the follow branch declined; since Aggression is at least 5 by
            // default, a car that is not faster than the other and is not forced ends in the else
            // branch.
            if (SpeedDifference >= Aggression || SpeedDifference >= 22 || (raycast.OtherSpeed <= 60 && controls.SpeedCurrentKMH >= 82) || Impatience >= ImpatienceLimit || (IsAmis == true && controls.SpeedCurrentKMH > raycast.OtherSpeed))
            {
                // Gap example: SpeedDifference 15 gives 30 m, kept if MinPassDistance is under 30,
                // while 40 gives 80, clamped to 55. IsAmis cars use 60–250 m and can wait from up
                // to 150 m.
                float PassDistance = SpeedDifference * 2.0f;
                PassDistance = Mathf.Clamp(PassDistance, MinPassDistance, 55);
                float WaitDistanceCheck = 2.0f;
                float PassDistLimit = 55;
                //Longer pass distances for AmiHighway.
                if (IsAmis == true)
                {
                    PassDistLimit = 150;
                    PassDistance = Mathf.Clamp(PassDistance, 60, 250);          //Min limit of 60
                    WaitDistanceCheck = 0.1f;
                    Impatience = 0;
                }

                if (Impatience >= ImpatienceLimit)
                {
                    controls.ThrottleAccel = 1.0f;
                    controls.SpeedMin = raycast.OtherSpeed;
                    controls.SpeedMax = raycast.OtherSpeed + 20.0f;
                    WaitDistanceCheck = 8;        //Prevent spam
                }
                    

                while (true)
                {
                    // Waits frame by frame until the gap falls below PassDistance; if the gap
                    // exceeds PassDistLimit, the attempt is abandoned after WaitDistanceCheck
                    // seconds with a Reset.
                    if (Distance >= PassDistance)
                    {
                        if (Distance > PassDistLimit)
                        {
                            yield return new WaitForSeconds(WaitDistanceCheck);
                            Reset();
                            IsOvertaking = false;
                            overtakeRoutine = null;
                            yield break;
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                    else
                        break;
                }
                controls.ThrottleAccel = 1.0f;
                // The 441–444 band lies far above the other bands set in these files, so with full
                // throttle it does not hold the car back during the pass.
                controls.SpeedMin = 441;
                controls.SpeedMax = 444;
                //moving left lane
                float timer = 0;
                blinkers.Blinker(1);
                yield return new WaitForSeconds(0.1f);
                // LanePosition moves linearly from MyLane to LanePassing over 2.5 s, reaching
                // halfway at 1.25 s; from 1.2 s, CheckAbort lets Update abort if the passing lane
                // is occupied.
                while (timer < 2.5f)
                {
                    timer += Time.deltaTime;
                    navi.LanePosition = Mathf.Lerp(MyLane, LanePassing, (timer / 2.5f));
                    //Start distance checking
                    if (timer >= 1.2f)
                        CheckAbort = true;
                    yield return null;
                }
                //Return in right lane
                timer = 0;
                // The car stays in the passing lane until the other car is within 5 m or 6 s have
                // passed, with Blinker(0) after 1 s.
                while (true)
                {
                    timer += Time.deltaTime;
                    if (timer > 1)
                    {
                        blinkers.Blinker(0);
                    }
                    if (timer > 6)
                    {
                        break;
                    }
                    if (Distance < 5)
                    {
                        break;
                    }
                    yield return null;
                }
                //Back in right lane
                timer = 0;
                // Then it waits for a gap over 10 m before moving back; a destroyed other vehicle
                // counts as 180 m in Update, which ends this wait.
                while (true)
                {
                    if (Distance > 10)
                    {
                        break;
                    }
                    yield return null;
                }
                // The car returns to its own band with a low cruise throttle, and abort checks
                // stop before the 2.5 s slide back to MyLane.
                controls.ThrottleCruise = 0.2f;
                controls.SpeedMin = MyMin;
                controls.SpeedMax = MyMax;
                blinkers.Blinker(2);
                CheckAbort = false;
                while (timer < 2.5f)
                {
                    timer += Time.deltaTime;
                    navi.LanePosition = Mathf.Lerp(LanePassing, MyLane, (timer / 2.5f));
                    yield return null;
                }
                yield return new WaitForSeconds(0.2f);
                blinkers.Blinker(0);
                yield return new WaitForSeconds(1.8f);
                // Reset also starts the 1 s pause, so the next attempt cannot begin immediately.
                Reset();
                otherVehicle = null;
                IsOvertaking = false;
                overtakeRoutine = null;
            }
            else
            {
                Impatience++;
                Reset();
                IsOvertaking = false;
                overtakeRoutine = null;
            }
        }

        public void Reset()
        {
            PauseOvertaking = true;
            PauseTimer = 0;
            controls.SpeedMin = MyMin;
            controls.SpeedMax = MyMax;
            controls.ThrottleCruise = DefaultCruise;
            controls.ThrottleAccel = DefaultThrottle;
            // Float Random.Range can return any value from 19 to 50.
            MinPassDistance = UnityEngine.Random.Range(19f, 50f);
            Impatience = 0;

            // A SpeedMax below 60 means a town speed range, so every Reset rerolls there;
            // elsewhere a reroll happens with 20% chance.
            if (SpeedMax < 60)           //Town rng
            {
                Randomize();
            }
            float chance = UnityEngine.Random.value;
            if (chance < 0.2)
                Randomize();
        }

        public void Randomize()
        {
            Aggression = UnityEngine.Random.Range(AggressionMin, AggressionMax);
            // The int overload excludes its upper bound, giving a limit from 45 to 159.
            ImpatienceLimit = UnityEngine.Random.Range(45, 160);
            MyMin = UnityEngine.Random.Range(SpeedMin, SpeedMax);
            // Example: MyMin 90 plus an offset of 8 gives a 90–98 band.
            MyMax = MyMin + UnityEngine.Random.Range(1f, 21f);
            controls.SpeedMin = MyMin;
            controls.SpeedMax = MyMax;
            // With a limit of 1, a single follow makes the next attempt of an IsAmis car forced.
            if (IsAmis == true)
                ImpatienceLimit = 1;
        }

        /// <summary>
        /// StopAllCoroutines ends Overtake and AbortOvertake at any step. The lane snaps back to
        /// MyLane and the handles are cleared so Update can start again. A BlinkerState of 3 is
        /// left as it is. The brake that a pass or an abort was holding is released.
        /// </summary>
        public void StopAllOvertakes()
        {
            if (blinkers.BlinkerState != 3)
                blinkers.Blinker(0);
            StopAllCoroutines();
            if (IsOvertaking || AbortingOvertake)
                controls.BrakeForce = 0;
            if (triangle != null)
                triangle.StopCoroutines();
            navi.LanePosition = MyLane;
            IsOvertaking = false;
            AbortingOvertake = false;
            CheckAbort = false;
            overtakeRoutine = null;
            abortRoutine = null;
            Reset();
        }

        IEnumerator AbortOvertake()
        {
            AbortingOvertake = true;
            CheckAbort = false;
            // The pass is stopped and its handle and flag are cleared first; AbortingOvertake
            // keeps Update from starting a new Overtake meanwhile.
            StopCoroutine(overtakeRoutine);
            overtakeRoutine = null;
            IsOvertaking = false;
            blinkers.Blinker(0);
            yield return new WaitForSeconds(0.1f);
            // The lane snaps straight back to MyLane, then full brake holds until speed is below
            // 90 km/h or 3 s pass.
            navi.LanePosition = MyLane;
            controls.BrakeForce = 1;
            float timer = 0;
            while (true)
            {
                timer += Time.deltaTime;
                if (controls.SpeedCurrentKMH < 90 || timer > 3)
                {
                    break;
                }
                yield return null;
            }
            controls.BrakeForce = 0;
            Reset();
            abortRoutine = null;
            AbortingOvertake = false;
        }

        void OnDisable()
        {
            // Disabling the component, as CarGoesToPerajarvi does before a route change, cancels
            // any pass or abort.
            StopAllOvertakes();
        }
    }
}

/*
 * Sends one highway car on a scripted detour into town and back, using a single coroutine that
 * Start launches. The coroutine waits for highway waypoints 1699–1704, then moves the car's
 * AiNavigation onto modded routes. It steps through those routes by watching WaypointStart and
 * sets speed band, brake and blinkers at fixed indices. It picks the town loop or the gas pump
 * route at random, then puts the car back on the reversed highway, hands it to the decider's
 * traffic parent and spawner list, clears the decider's flags and removes itself. OnDisable and a
 * pump-zone poll in Update share state with the coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

////////////FOR ALL CODES///////////////////////////
namespace TrafficCarExpansion
{
    ////////////CAR INITIAL PROGRAMMING///////////////
    public class CarGoesToPerajarvi : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start so OnDisable can destroy the whole vehicle, not just this component.
        /// </summary>
        private GameObject car;
        public PerajarviDecider decider;
        public AiControls controls;
        public AiNavigation navi;
        public Overtaking overtaking;
        public TurnSignals blinkers;
        public AiStuckDetecter detecter;
        public AiTriangleDetecter triangle;
        public AiImpactDetecter impact;
        private Transform engSound;
        private Transform smonk;

        /// <summary>
        /// True only while the car is off the highway; OnDisable destroys the car only in that
        /// state.
        /// </summary>
        private bool IsGoing = false;
       

        void Start()
        {
            car = gameObject;
            controls = gameObject.GetComponent<AiControls>();
            // Navigation and overtaking are on the child named Overtaking, not on the car root.
            navi = gameObject.transform.Find("Overtaking").gameObject.GetComponent<AiNavigation>();
            overtaking = gameObject.transform.Find("Overtaking").gameObject.GetComponent<Overtaking>();
            triangle = gameObject.transform.Find("TriangleDetecter").GetComponent<AiTriangleDetecter>();
            blinkers = overtaking.blinkers;
            detecter = gameObject.GetComponent<AiStuckDetecter>();
            impact = gameObject.GetComponent<AiImpactDetecter>();
            // Relies on navi.Routes already being set, which AiNavigation does in its own Start.
            decider = navi.Routes.parent.GetComponent<PerajarviDecider>();
            // The coroutine runs up to its first yield right here, before engSound and smonk are
            // looked up below; they are first used only in the gas pump branch.
            StartCoroutine(GoToTown());

            //Sounds for stop
            engSound = gameObject.transform.Find("LOD/EngineSound");
            smonk = gameObject.transform.Find("LOD/DieselSmonk");
           
        }

        /// <summary>
        /// Each while loop yields once per frame until navi.WaypointStart reaches a threshold or
        /// the speed crosses a limit, so every number below is an index or a speed on the route
        /// active at that point.
        /// </summary>
        System.Collections.IEnumerator GoToTown()
        {
            //Wait for turn to be available
            while (true)
            {
                // The six-index window gives the car several frames to qualify; a car that is
                // overtaking or at 130 km/h or more keeps waiting in this loop.
                if (navi.WaypointStart >= 1699 && navi.WaypointStart <= 1704 
                    && overtaking.IsOvertaking == false && controls.SpeedCurrentKMH < 130f)
                {
                    break;
                }
                yield return null;
            }

            // From here on the car is off the highway, so OnDisable removes it.
            IsGoing = true;

            //Disable Overtaking, TriangleDetecter and put it on the route into town
            overtaking.enabled = false;
            triangle.enabled = false;
            navi.WaypointStart = 1704;
            // navi is disabled so its Update cannot advance or wrap WaypointStart while the route,
            // indices and Target are replaced; the same disable, 0.05 s wait and re-enable pattern
            // is used at every route change below.
            navi.enabled = false;
            navi.ReverseDirection = false;
            navi.WaypointStart = 3;
            navi.WaypointEnd = 67;
            // ForceWaypoint does not change LanePosition, so lane 0 is written to navi and to
            // Overtaking separately right after it.
            navi.ForceWaypoint(navi.Routes.transform.Find("Routes_Modded").transform.Find("Route_IntoTown"), 0);
            navi.LanePosition = 0;
            overtaking.MyLane = 0;
            yield return new WaitForSeconds(0.05f);
            navi.enabled = true;
            blinkers.Blinker(2);

            //Brake to speed of 15-20 for turn.
            if (controls.SpeedCurrentKMH >= 80)
            {
                controls.BrakeForce = 0.4f;
            }
            controls.SpeedMin = 15;
            controls.SpeedMax = 20;
            while (true)
            {
                if (navi.WaypointStart < 21)
                {
                    if (controls.SpeedCurrentKMH <= 60)
                    {
                        controls.BrakeForce = 0;
                    }
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            // After index 21 the brake goes back to 0.4 until the car is below 35 km/h, and to 0.6
            // while it is above 80.
            controls.BrakeForce = 0.4f;
            while (true)
            {
                if (controls.SpeedCurrentKMH > 80)
                {
                    controls.BrakeForce = 0.6f;
                }
                if (controls.SpeedCurrentKMH >= 35)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            controls.BrakeForce = 0;
            while (true)
            {
                if (navi.WaypointStart < 35)
                {       
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            // From index 35 the band is 45–55 km/h.
            controls.SpeedMin = 45;
            controls.SpeedMax = 55;
            blinkers.Blinker(0);


            //Speed to avoid puddle
            while (true)
            {
                if (navi.WaypointStart < 63)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }

            //35% chance of going to gas station
            float chance = UnityEngine.Random.value;
            if (chance < 0.65f)
            {
                //Back to TownLoop
                navi.enabled = false;
                // The town loop runs from index 0 to 320, and the thresholds that follow are
                // indices on that route.
                navi.WaypointStart = 0;
                navi.WaypointEnd = 320;
                navi.ForceWaypoint(navi.Routes.transform.Find("Routes_Modded").transform.Find("Route_TownLoop"), 0);
                yield return new WaitForSeconds(0.05f);
                navi.enabled = true;

                while (true)
                {
                    if (navi.WaypointStart < 21)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                // At index 21 the car brakes at 0.3 until below 20 km/h, then coasts with the
                // brake released until index 36.
                controls.BrakeForce = 0.3f;
                blinkers.Blinker(2);
                while (true)
                {
                    if (controls.SpeedCurrentKMH < 20)
                    {
                        break;
                    }
                    yield return null;
                }
                controls.BrakeForce = 0;
                while (true)
                {
                    if (navi.WaypointStart < 36)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);
                while (true)
                {
                    if (navi.WaypointStart < 238)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }

                //Sharp left turn
                controls.BrakeForce = 0.3f;
                blinkers.Blinker(2);
                while (true)
                {
                    if (controls.SpeedCurrentKMH > 20)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                controls.BrakeForce = 0;
                while (true)
                {
                    if (navi.WaypointStart < 250)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);
                while (true)
                {
                    if (navi.WaypointStart < 287)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }

                //Steep right turn
                controls.BrakeForce = 0.5f;
                blinkers.Blinker(2);
                while (true)
                {
                    if (controls.SpeedCurrentKMH > 20)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                controls.BrakeForce = 0;
                while (true)
                {
                    if (navi.WaypointStart < 296)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);

                //Back to up to highway
                controls.SpeedMin = 100;
                controls.SpeedMax = 110;
                while (true)
                {
                    if (navi.WaypointStart < 303)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(1);
                while (true)
                {
                    if (navi.WaypointStart < 313)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);
            }
            else //Gas station
            {
                //To the gas pump route
                navi.enabled = false;
                navi.WaypointStart = 0;
                navi.WaypointEnd = 110;
                navi.ForceWaypoint(navi.Routes.transform.Find("Routes_Modded").transform.Find("Route_GasPump"), 0);
                yield return new WaitForSeconds(0.05f);
                navi.enabled = true;
                while (true)
                {
                    if (navi.WaypointStart < 8)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                // At index 8 the car brakes at 0.4 down to 25 km/h, then holds a 20–25 band and
                // drops to 5–10 at index 13.
                blinkers.Blinker(1);
                //Slow down
                controls.BrakeForce = 0.4f;
                while (true)
                {
                    if (controls.SpeedCurrentKMH <= 25)
                    {
                        break;
                    }
                    yield return null;
                }
                controls.BrakeForce = 0f;
                controls.SpeedMin = 20;
                controls.SpeedMax = 25;
                
                while (true)
                {
                    if (navi.WaypointStart < 13)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                controls.SpeedMin = 5;
                controls.SpeedMax = 10;

                //Check if there is a player car arrive simultaneously at gas pump zone. If player not detected - proceed as normal
                Collider[] checkCols = Physics.OverlapSphere(new Vector3(-1560f, 3f, 1176f), 3);
                foreach (Collider col in checkCols)
                {
                    string colName = col.name.ToLower();
                    if (colName.Contains("carcollider"))
                    {
                        MSCLoader.ModConsole.LogWarning("WARNING-Car was detected in gas pumps zone! (remove this msg)");
                        yield return new WaitForSeconds(0.1f);
                        CheckPumps = true;
                    }
                }

                //Waiting for gaspump closing
                while (true)
                {
                    if (navi.WaypointStart < 16)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                //Disable blinker and put car into position. Car "waits" its turn by slowing down.
                blinkers.Blinker(0);
                // With RequiredDistance 1, navi advances only within 1 m of each waypoint for the
                // tight pump approach; stuck and impact detection stay off until the stop ends.
                navi.RequiredDistance = 1;
                detecter.enabled = false;
                // While CheckPumps holds, the car stands with full brake; Update clears the flag
                // once a poll finds no car collider at the pumps, and this loop then releases the
                // brake.
                if (CheckPumps)
                {
                    controls.BrakeForce = 1;
                }
                impact.enabled = false;
                while (true)
                {
                    if (CheckPumps)
                    {
                        yield return null;
                    }
                    else
                    {
                        controls.BrakeForce = 0f;
                        break;
                    }
                }
               

                controls.SpeedMin = 5;
                controls.SpeedMax = 10;
                while (true)
                {
                    if (navi.WaypointStart < 17)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                
                //Disable navi and wait
                navi.enabled = false;
                yield return new WaitForSeconds(0.05f);
                navi.WaypointStart = 32;
                navi.ForceWaypoint(navi.Routes.transform.Find("Routes_Modded").transform.Find("Route_GasPump"), 0);


                while (true)
                {
                    float distToCheckPos = (navi.Waypoint.transform.position - transform.position).magnitude;
                    if (distToCheckPos > 1)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
               
                controls.BrakeForce = 1;
                if (engSound != null)
                {
                    engSound.gameObject.SetActive(false);
                }
                // smonky records whether the smoke was active, so only smoke that was on is
                // switched back on after the stop.
                bool smonky = false;
                if (smonk != null)
                {
                    if(smonk.gameObject.activeSelf == true)
                        smonky = true;
                }
                if(smonky == true)
                    smonk.gameObject.SetActive(false);
                // Float Random.Range gives a stop of 45 to 60 seconds with engine sound and smoke
                // hidden.
                yield return new WaitForSeconds(UnityEngine.Random.Range(45f, 60f));
                if (engSound != null)
                {
                    engSound.gameObject.SetActive(true);
                }
                if (smonky == true)
                {
                    smonk.gameObject.SetActive(true);
                }
                    

                // Resuming restores navi, both detectors and the RequiredDistance of 5, with a 25
                // km/h cap.
                blinkers.Blinker(2);
                navi.enabled = true;
                detecter.enabled = true;
                impact.enabled = true;
                navi.RequiredDistance = 5;
                controls.BrakeForce = 0;
                controls.SpeedMax = 25;
                while (true)
                {
                    if (navi.WaypointStart < 46)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0); 
                //Back to highway
                controls.SpeedMin = 45;
                controls.SpeedMax = 55;
                
                while (true)
                {
                    if (navi.WaypointStart < 84)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }

                //Sharp left turn to upper highway
                controls.BrakeForce = 0.5f;
                blinkers.Blinker(2);
                while (true)
                {
                    if (controls.SpeedCurrentKMH > 20)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                controls.BrakeForce = 0;
                while (true)
                {
                    if (navi.WaypointStart < 92)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);
                controls.SpeedMin = 100;
                controls.SpeedMax = 110;
                while (true)
                {
                    if (navi.WaypointStart < 100)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                //Signal and end
                blinkers.Blinker(1);
                while (true)
                {
                    if (navi.WaypointStart < 108)
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
                blinkers.Blinker(0);
            }

            //Move car to Traffic object for persistent traffic
            gameObject.transform.SetParent(decider.trafficParent.transform);
            // Together with the reparenting, adding the car to the spawner's CarList hands it over
            // to the spawner's traffic.
            decider.spawner.CarList.Add(gameObject);
            
            //Go back to highway
            navi.enabled = false;
            // The car rejoins the highway in reverse at index 1658 in lane -2, with 1888 as the
            // end of its index range.
            navi.ReverseDirection = true;
            navi.WaypointStart = 1658;
            navi.WaypointEnd = 1888;
            navi.ForceWaypoint(navi.Routes.transform.Find("Highway"), -2);
            navi.LanePosition = -2;
            overtaking.MyLane = -2;
            yield return new WaitForSeconds(0.05f);
            navi.enabled = true;
            // Overtaking is re-enabled, then reset and re-randomized, so it starts from fresh
            // speed targets instead of the town values.
            overtaking.enabled = true;
            overtaking.Reset();
            overtaking.Randomize();
            triangle.enabled = true;
            // IsGoing is cleared before Destroy(this), because destroying the component calls
            // OnDisable, which then leaves the car in place and only clears the decider flags.
            IsGoing = false;

            // WaitTimer is reset only here; OnDisable clears pause and CarIsGoing but not the
            // timer.
            decider.pause = false;
            decider.CarIsGoing = false;
            decider.WaitTimer = 0;
            Destroy(this);
        }

        void OnDisable()
        {
            if (IsGoing == true)
                Destroy(car);
            // The decider's pause and CarIsGoing flags are cleared in every case, whether or not
            // the car is destroyed.
            decider.pause = false;
            decider.CarIsGoing = false;
        }

        //Check gas pump zone if someone else is there 
        private bool CheckPumps = false;
        /// <summary>
        /// Poll state for the pump zone: Timer counts up to TimerLimit seconds between checks, and
        /// CarAtPumps holds the result of the last check.
        /// </summary>
        private float Timer = 0;
        private float TimerLimit = 2.0f;
        private bool PauseTimer = false;
        private bool CarAtPumps = false;
        void Update()
        {
            // Example: with CheckPumps set, Timer passes 2 after about two seconds of frames; a
            // check that still finds a car collider restarts the count, while one that finds none
            // clears CheckPumps and ends the coroutine's wait.
            if (CheckPumps && !PauseTimer)
            {
                Timer += Time.deltaTime;
                if (Timer >= TimerLimit)
                {
                    CarAtPumps = false;
                    PauseTimer = true;
                    Timer = 0;
                    Collider[] checkCols = Physics.OverlapSphere(new Vector3(-1560f, 3f, 1176f), 3f);
                    foreach (Collider col in checkCols)
                    {
                        string colName = col.name.ToLower();
                        if (colName.Contains("carcollider"))
                        {
                            CarAtPumps = true;
                            PauseTimer = false;
                            Timer = 0;
                            break;
                        }
                    }
                    if (CarAtPumps == false)
                    {
                        CheckPumps = false;
                        PauseTimer = false;
                        Timer = 0;
                    }
                }
            }
        }
    }
}

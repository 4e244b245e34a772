/*
 * Drives an AI car as an erratic driver by writing navi.LanePosition in Update. While the car is
 * not overtaking, it drifts around its own lane at random intervals. If the player is within 350
 * units in a different, non-zero lane, it may swerve once into a fixed lane position. Once the
 * player is farther than 350 it returns to MyLane.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace TrafficCarExpansion
{
    public class DrunkardNavigation : MonoBehaviour
    {
        public AiNavigation navi;
        public AiControls controls;
        public Overtaking overtaking;
        public PlayerDistanceCheck check;
        private float timer;
        private float Limit = 2f;
        private float timer2;
        private float Limit2 = 0.3f;
        private bool attack = false;
        FsmFloat lane;

        void Start()
        {
            lane = FsmVariables.GlobalVariables.FindFsmFloat("PlayerRoadLane");
        }

        void Update()
        {
            if (!overtaking.IsOvertaking)
            {
                timer += Time.deltaTime;

                // The first drift waits two seconds; later intervals are re-rolled between 0.1 and
                // 1 second. No drift happens while attack is set.
                if (timer >= Limit && !attack)
                {
                    timer = 0;
                    Limit = Random.Range(0.1f, 1f);
                    float chance = Random.value;
                    // Upward steps are 0.08 to 0.2 and downward steps 0.01 to 0.2, so drift tends
                    // to raise LanePosition. It snaps back to MyLane at MyLane - 1 or below, or at
                    // MyLane + 1.5 or above. Example: with MyLane 2 it resets at 1 and at 3.5.
                    if (chance < 0.5f)
                        navi.LanePosition = navi.LanePosition + Random.Range(0.08f, 0.2f);
                    else
                        navi.LanePosition = navi.LanePosition - Random.Range(0.01f, 0.2f);

                    if (navi.LanePosition <= overtaking.MyLane - 1f || navi.LanePosition >= overtaking.MyLane + 1.5f)
                        navi.LanePosition = overtaking.MyLane;
                }
            }

            if (check.PlayerDistance < 350 && lane.Value != overtaking.MyLane && lane.Value != 0)
            {
                timer2 += Time.deltaTime;

                // The first roll needs 0.3 seconds of the player being in range. Afterwards Limit2
                // becomes 30, or 900 after a swerve, so a later roll needs that many seconds of
                // in-range time to build up again.
                if (timer2 >= Limit2 && !attack)
                {
                    attack = true;
                    Limit2 = 30f;
                    timer2 = 0;
                    float chance = Random.value;
                    if (chance < 0.7f)
                    {
                        // A 70% roll sends the car to -0.5 when MyLane is 2, and to 0.5 otherwise.
                        if (overtaking.MyLane == 2)
                            navi.LanePosition = -0.5f;
                        else
                            navi.LanePosition = 0.5f;
                        Limit2 = 900f;
                    }
                }
            }

            // Leaving range clears attack and puts the car back on MyLane, which lets drifting
            // resume.
            if (check.PlayerDistance > 350 && attack)
            {
                attack = false;
                navi.LanePosition = overtaking.MyLane;
            }
        }
    }
}

/*
 * Gives a car an even chance of driving its route in reverse, in lane -2 with passing lane 2, and
 * otherwise changes nothing. Start does nothing, so Randomize must be called.
 */
using System;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class RandomizeDirection : MonoBehaviour
    {
        public AiNavigation navi;
        public Overtaking overtaking;
        void Start()
        {

        }
        public void Randomize()
        {
            float chance = UnityEngine.Random.value;
            if (chance < 0.5) //Gives 50% chance for reverse route
            {
                navi.ReverseDirection = true;
                navi.LanePosition = -2;
                overtaking.MyLane = -2;
                overtaking.LanePassing = 2;
            }
        }
    }
}

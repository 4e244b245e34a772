using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Blinks the turn signals: BlinkerState 0 is off, 1 left, 2 right and 3 both.
    /// </summary>
    public class TurnSignals : MonoBehaviour
    {
        public GameObject left;
        public GameObject right;
        public int BlinkerState = 0;

        private float timer;
        private bool on;

        public void Blinker(int state)
        {
            BlinkerState = state;
        }

        void Update()
        {
            // The lamps switch every 0.4 s.
            timer += Time.deltaTime;
            if (timer >= 0.4f)
            {
                timer = 0;
                on = !on;
            }

            left.SetActive(on && (BlinkerState == 1 || BlinkerState == 3));
            right.SetActive(on && (BlinkerState == 2 || BlinkerState == 3));
        }
    }
}

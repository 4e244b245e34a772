/*
 * Drives a turbo sound from engine rpm. Above 1450 rpm, pitch and volume rise linearly with rpm;
 * at or below it the sound is muted.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class TurboSound : MonoBehaviour
    {
        public Drivetrain dt;
        public AudioSource audio;

        float PitchMulti = 0.0001f;
        float PitchAdd = 0.1f;
        float VolMulti = 0.00002f;
        float VolAdd = 0.025f;

        void Update()
        {
            if (dt.rpm > 1450)
            {
                // Example: at 3000 rpm, pitch is 0.3 + 0.1 = 0.4 and volume is 0.06 + 0.025 =
                // 0.085.
                audio.pitch = (dt.rpm * PitchMulti) + PitchAdd;
                audio.volume = (dt.rpm * VolMulti) + VolAdd;
            }
            else
            {
                audio.volume = 0;
                audio.pitch = 0;
            }
        }
    }
}

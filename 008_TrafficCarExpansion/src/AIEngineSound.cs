using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Sets the engine sound's pitch to rpm / PitchDivider, kept within PitchMin and PitchMax.
    /// With AdjustVolume the volume follows the pitch, reaching 1 at PitchMax.
    /// </summary>
    public class AIEngineSound : MonoBehaviour
    {
        public Drivetrain dt;
        public AudioSource enginesound;

        public float PitchMin = 0.5f;
        public float PitchMax = 2f;
        public float PitchDivider = 3500f;
        public bool AdjustVolume = false;

        void Update()
        {
            enginesound.pitch = Mathf.Clamp(dt.rpm / PitchDivider, PitchMin, PitchMax);
            if (AdjustVolume) enginesound.volume = enginesound.pitch / PitchMax;
        }
    }
}

/*
 * Each frame, scales an exhaust particle emitter with the engine. Emission follows rpm times
 * throttle and particle speed follows rpm alone; each is divided and then clamped by the inspector
 * values.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class ExhaustSmoke : MonoBehaviour
    {
        public Drivetrain dt;
        public EllipsoidParticleEmitter smoke;
        private float Rpm2;

        public float EmissionDivider = 30;
        public float VeloDivider = 625;
        public float MinEmis = 0;
        public float MinVelo = 0;
        public float MaxEmis = 999;
        public float MaxVelo = 999;
        private float Emission;
        private float Velo;
        
        void Update()
        {
            Rpm2 = dt.rpm * dt.throttle;
            // Example with the defaults: at 3000 rpm and throttle 0.5, emission is 1500 / 30 = 50
            // and velocity is 3000 / 625 = 4.8.
            Emission = Rpm2 / EmissionDivider;
            Velo = dt.rpm / VeloDivider;
            Emission = Mathf.Clamp(Emission, MinEmis, MaxEmis);
            Velo = Mathf.Clamp(Velo, MinVelo, MaxVelo);
            smoke.maxEmission = Emission;
            smoke.localVelocity = new Vector3(0, 0, Velo);
        }
    }
}

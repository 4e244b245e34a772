/*
 * Randomizes a traffic car's trim in three timed rolls, then the component removes itself one
 * second after the last roll. First there is a 40% chance of the coupe body. After three seconds
 * comes a 30% chance of luxury trim, and after three more a 20% diesel roll that only saloons
 * accept. The coupe flag set by the first roll chooses the luxury meshes and blocks the diesel, so
 * the order of the rolls matters. Each engine change rewrites the drivetrain figures and restarts
 * the engine sound with a new clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Edm300 : MonoBehaviour
    {
        public Drivetrain dt;
        public AiControls contr;
        public AiShifting shifting;
        public AIEngineSound engsound;

        public MeshFilter body;
        public MeshFilter parts;
        public WheelPicker wheels;
        public MeshFilter exhaustpipe;

        public GameObject saloon_parts;
        public GameObject coupe_parts;

        public Mesh coupe_body_poverty;
        public Mesh coupe_parts_poverty;
        public Mesh coupe_body_lux;
        public Mesh coupe_parts_lux;
        public Mesh saloon_body_lux;
        public Mesh saloon_parts_lux;

        public Mesh pipe_6cyl;
        public Mesh pipe_diesel;

        public AudioClip sound_6cyl;
        public AudioClip sound_diesel;

        public GameObject Smonk;

        /// <summary>
        /// SetLuxe and SetDiesel both read this flag, so it has to be set before either of them
        /// runs; nothing here clears it again.
        /// </summary>
        public bool IsCoupe = false;
        public bool IsLux = false;

        void Start()
        {
            StartCoroutine(Edm300Trims());
        }

        public void SetCoupe()
        {
            saloon_parts.SetActive(false);
            coupe_parts.SetActive(true);

            body.mesh = coupe_body_poverty;
            parts.mesh = coupe_parts_poverty;
            IsCoupe = true;
        }


        public void Set6Cyl()
        {
            dt.maxPower = 129;
            dt.maxPowerRPM = 6000;
            dt.maxTorque = 174;
            dt.maxTorqueRPM = 4000;

            exhaustpipe.mesh = pipe_6cyl;

            // sound setup, in case randomized car doesn't have new engine's sound.

            engsound.enginesound.loop = false;
            // The source is stopped before the clip is swapped, then looping is switched back on
            // and Play starts the new clip from the beginning.
            engsound.enginesound.Stop();
            engsound.enginesound.clip = sound_6cyl;
            engsound.PitchMin = 0.4f;
            engsound.PitchMax = 3f;
            engsound.PitchDivider = 3500;
            engsound.AdjustVolume = true;
            engsound.enginesound.loop = true;
            engsound.enginesound.Play();
        }

        public void SetDiesel()
        {
            if (!IsCoupe) // coupes can not get this engine
            {
                dt.maxPower = 86;
                dt.maxPowerRPM = 4800;
                dt.maxTorque = 152;
                dt.maxTorqueRPM = 2500;
                dt.maxRPM = 6000;
                shifting.UpshiftRpm = 4500;
                dt.finalDriveRatio = 3.45f;

                exhaustpipe.mesh = pipe_diesel;


                // sound setup
                engsound.enginesound.loop = false;
                engsound.enginesound.Stop(); // stop clip just in case, since i will replace it
                engsound.enginesound.clip = sound_diesel;
                engsound.enginesound.volume = 0.2f;
                engsound.PitchMin = 0.5f;
                engsound.PitchMax = 2.1f;
                engsound.PitchDivider = 2000;
                engsound.enginesound.loop = true; // play loops
                engsound.enginesound.Play();

                // smonk setup
                Smonk.SetActive(true);
            }
        }

        public void SetLuxe()
        {
            // Hides the first child of each wheel, then fits the second rim from the picker's list
            // at the second rim size.
            foreach (GameObject wheel in wheels.wheels) wheel.transform.GetChild(0).gameObject.SetActive(false);
            // The coupe or saloon luxury meshes are picked from IsCoupe, so SetCoupe must already
            // have run for a coupe to get coupe meshes.
            body.mesh = IsCoupe ? coupe_body_lux : saloon_body_lux;
            parts.mesh = IsCoupe ? coupe_parts_lux : saloon_parts_lux;
            wheels.SetWheels(wheels.rims[1], wheels.rimSizes[1]);
            IsLux = true;

            // engines depend on body type
            float chance = Random.value;
            // Half of luxury cars get the six-cylinder engine, which is about 15% of all cars (0.3
            // × 0.5).
            if (chance < 0.5f) Set6Cyl();
        }

        IEnumerator Edm300Trims()
        {
            float chance = Random.value;
            if (chance < 0.4f) SetCoupe();

            yield return new WaitForSeconds(3); // delay in case script above hasn't initialized repaint functions

            float chance2 = Random.value;
            if (chance2 < 0.3f) SetLuxe();

            yield return new WaitForSeconds(3); // delay in case script above isn't done setting the brand new body
            float chance3 = Random.value;
            // A saloon that already has the six-cylinder engine can still pass this roll. Its
            // diesel figures, exhaust and sound then replace the six-cylinder ones. About 12% of
            // cars end up diesel (0.6 saloons × 0.2).
            if (chance3 < 0.2f) SetDiesel();

            yield return new WaitForSeconds(1);

            Destroy(this); // self destroy
        }
    }
}

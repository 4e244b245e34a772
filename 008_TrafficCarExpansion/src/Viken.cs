/*
 * Randomizes trim once at start with independent rolls, then removes the component and leaves the
 * changes on the car. Half the cars get mudflaps and 30% get extra lights. The badge roll gives
 * 30% the auto badge and another 30% the TD badge with diesel figures, sound and smoke; the other
 * 40% are left unchanged. A roll of 0.4 or less, about 40%, makes the car a wagon.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Viken : MonoBehaviour
    {
        public GameObject flaps;
        public GameObject lights;
        public GameObject badge_auto;
        public GameObject badge_td;

        //car stats
        public Drivetrain dt;
        public AiShifting shifting;
        public GameObject diesel_smonk;
        public AIEngineSound engsound;
        public AudioClip diesel_sound;

        // WAGON SHIT
        public Mesh[] wagon_mesh;
        public MeshFilter[] wagon_filter;
        public MeshCollider[] cols;
        public Mesh wagon_col;
        public GameObject[] lights_sedan;
        public GameObject[] lights_wagon;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.5f) flaps.SetActive(true);

            float chance2 = Random.value;
            if (chance2 < 0.3f) lights.SetActive(true);

            float chance3 = Random.value;
            if (chance3 < 0.3f) badge_auto.SetActive(true);
            else if (chance3 < 0.6f)
            {
                badge_auto.SetActive(false);
                badge_td.SetActive(true);
                dt.maxPower = 112;
                dt.maxPowerRPM = 4800;
                dt.maxTorque = 194;
                dt.maxTorqueRPM = 3000;
                dt.finalDriveRatio = 3.54f;
                shifting.UpshiftRpm = 4500;
                // sound setup
                engsound.enginesound.loop = false;
                // The clip is swapped only after stopping, and Play restarts it looping; volume
                // and pitch are set once it is playing.
                engsound.enginesound.Stop(); // stop clip just in case, since i will replace it
                engsound.enginesound.clip = diesel_sound;
                engsound.enginesound.loop = true; // play loops
                engsound.enginesound.Play();

                engsound.enginesound.volume = 0.2f;
                engsound.PitchMin = 0.5f;
                engsound.PitchMax = 2.1f;
                engsound.PitchDivider = 2000;
                diesel_smonk.SetActive(true);
            }

            float chance4 = Random.value;
            if (chance4 <= 0.4f)
            {
                // wagon_mesh is paired with wagon_filter by index, and every collider in cols gets
                // the single wagon collision mesh.
                for (int i = 0; i < wagon_filter.Length; i++)
                {
                    wagon_filter[i].mesh = wagon_mesh[i];
                }
                foreach (MeshCollider col in cols) col.sharedMesh = wagon_col;
                foreach (GameObject g in lights_sedan) g.SetActive(false);
                foreach (GameObject g in lights_wagon) g.SetActive(true);
            }

            Destroy(this);
        }
    }

}

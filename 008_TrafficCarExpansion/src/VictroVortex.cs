using UnityEngine;

namespace TrafficCarExpansion
{
    public class VictroVortex : MonoBehaviour
    {
        public MeshFilter body;
        public MeshFilter chassis;
        public MeshFilter parts;
        public MeshFilter badging;

        //carstats
        public Mesh GSbadging;
        public Mesh GTIbody;
        public Mesh GTIchassis;
        public Mesh GTIparts;
        public Mesh GTIbadging;
        public Drivetrain dt;
        public AIEngineSound engsound;

        public GameObject[] baseRims;
        public GameObject[] gtiRims;

        // sounds for engine since i don't want to recomplete sound maker with new engine
        public AudioClip sound_gs;
        public AudioClip sound_gti;

        public ColorPicker picker;
        public Color[] GtiColors;

        public GameObject Smonk;

        void Start()
        {
            // Below 0.3 gives the GS (30%) and above 0.9 the GTI (10%). The other 60% keep the
            // base setup.
            float chance = Random.value;
            if (chance < 0.3f) SetGS();
            else if (chance > 0.9f) SetGTI();
        }

        public void SetGS()
        {
            badging.mesh = GSbadging;
            dt.maxPower = 54;
            dt.maxPowerRPM = 5600;
            dt.maxTorque = 90;
            dt.maxTorqueRPM = 2200;
            dt.maxRPM = 8000;
            dt.finalDriveRatio = 3.94f;
            SetEngineSound(sound_gs);
            engsound.PitchMax = 1.6f;
            engsound.PitchDivider = 5000f;
        }

        public void SetGTI()
        {
            foreach (GameObject rim in baseRims) rim.SetActive(false);
            foreach (GameObject rim in gtiRims) rim.SetActive(true);
            body.mesh = GTIbody;
            chassis.mesh = GTIchassis;
            parts.mesh = GTIparts;
            badging.mesh = GTIbadging;
            dt.maxPower = 99;
            dt.maxPowerRPM = 5600;
            dt.maxTorque = 135;
            dt.maxTorqueRPM = 3400;
            dt.maxRPM = 8000;
            // The first entry is reverse (negative) and the second neutral (0), followed by five
            // forward gears. This replaces the whole array.
            dt.gearRatios = new float[] { -3.31f, 0f, 3.55f, 2.14f, 1.43f, 1.12f, 0.89f };
            SetEngineSound(sound_gti); // sound
            engsound.enginesound.volume = 0.65f;
            engsound.PitchMax = 1.7f;
            engsound.PitchDivider = 4500f;
            // Colors is replaced before SetColor so the repaint picks from the GTI palette.
            picker.Colors = GtiColors;
            picker.SetColor(); // make sure the paintable is painted if the SetGTI function gets called after the repaint function
        }

        void SetEngineSound(AudioClip sound)
        {
            engsound.enginesound.loop = false;
            engsound.enginesound.Stop(); // stop clip just in case, since i will replace it
            engsound.enginesound.clip = sound;
            engsound.enginesound.loop = true; // play loops, otherwise they get started at random times.... for they are not kickstarters as the a7 shotovka
            engsound.enginesound.Play();

            // Both trims go through here, so both turn the smoke object off.
            Smonk.SetActive(false);
        }
    }
}

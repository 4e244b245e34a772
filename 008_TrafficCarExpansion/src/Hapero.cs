/*
 * Randomizes accessories once at start with independent rolls: offroad tires 20%, rear seat 60%,
 * bullbar 40%, extra lights 25% and visor 25%. Every car then gets one of three rim meshes.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Hapero : MonoBehaviour
    {
        public GameObject[] stockTires;
        public GameObject[] offroadTires;
        public WheelRadiusSetter setter;

        public GameObject rearSeat;
        public GameObject bullbar;
        public GameObject lights;
        public GameObject visor;

        public MeshFilter[] rims;
        public Mesh rim1;
        public Mesh rim2;
        public Mesh rim3;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.2f) Tires();

            float chance2 = Random.value;
            if (chance2 < 0.6f) rearSeat.SetActive(true);

            float chance3 = Random.value;
            if (chance3 < 0.4f) bullbar.SetActive(true);

            float chance4 = Random.value;
            if (chance4 < 0.25f) lights.SetActive(true);

            float chance5 = Random.value;
            if (chance5 < 0.25f) visor.SetActive(true);

            Rims();
        }

        void Tires()
        {
            foreach (GameObject tire in stockTires) tire.SetActive(false);
            foreach (GameObject tire in offroadTires) tire.SetActive(true);
            // The radius is stored on the setter before SetTires is called, so the swapped tires
            // are sized to 0.355.
            setter.SetTo = 0.355f; // also update radius the NullReference['s list] is piercing my skull
            setter.SetTires();
        }

        void Rims()
        {
            float chance = Random.value;

            // Values below 0.33 give rim1, values from 0.33 up to 0.66 give rim2, and the
            // remaining 0.34 gives rim3; a roll of 0.5, for example, picks rim2.
            if (chance < 0.33f) SetRims(rim1);
            else if (chance < 0.66f) SetRims(rim2);
            else SetRims(rim3);
        }

        void SetRims(Mesh rim)
        {
            foreach (MeshFilter filter in rims) filter.mesh = rim;
        }
    }
}

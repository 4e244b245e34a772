using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Audi80 : MonoBehaviour
    {
        // A. Preedit body
        public GameObject spoilerB3;
        public GameObject spoilerB4;

        public MeshFilter lights;
        public Mesh lights_sport;

        public GameObject trimBase;
        public GameObject fogs;

        public MeshFilter mirrors;
        public MeshFilter handles;

        public Mesh mirrors_painted;
        public Mesh handles_painted;

        public MeshFilter trim_side;
        public Mesh trim_side_painted;

        // B. Postedit body
        public MeshFilter body;
        public MeshFilter interior; // sunroof uses a modded interior to prevent clipping with the new sunroof headliner... also may avoid the car's body looking blown up

        public Mesh body_sunroof;
        public Mesh interior_sunroof;

        public GameObject sunroof_base;
        public GameObject sunroof_closed;
        public GameObject sunroof_open;

        // C. Preedit/postedit shared body
        public MeshFilter bumper;
        public Mesh sport_bumper;
        public GameObject sport_bumper_base;
        public GameObject stock_bumper;
        public GameObject rear_bumper_trim;

        // Shared paint script
        public ColorPicker picker;

        // For some reason sport rims are 15 inch by default
        public WheelPicker wheels;
        public GameObject sport_rim;

        void Start()
        {
            StartCoroutine(chances());
        }

        IEnumerator chances()
        {
            // A. Preedit body
            float SpoilerChance = Random.value;
            // Below 0.1 gives the B4 spoiler (10%), above 0.8 the B3 (20%), otherwise no spoiler
            // (70%).
            if (SpoilerChance < 0.1f) spoilerB4.SetActive(true); // low chance of sport spoiler model
            else if (SpoilerChance > 0.8f) spoilerB3.SetActive(true); // high chance of stock spoiler model

            float lightsChance = Random.value;
            if (lightsChance < 0.2f) lights.mesh = lights_sport; // low chance of using sport front lights

            float fogsChance = Random.value;
            // At 40%, separate fogs replace trimBase.
            if (fogsChance < 0.4f) // low chance of using separate fogs
            {
                trimBase.SetActive(false);
                fogs.SetActive(true);
            }

            // B. Postedit body
            float sunroofChance = Random.value;
            if (sunroofChance < 0.6f) // high chance of getting sunroof
            {
                // change bodyshell with a sunroof
                body.mesh = body_sunroof;
                interior.mesh = interior_sunroof;
                sunroof_base.SetActive(true);
                // Reuses the sunroof roll: below 0.14 the sunroof is open (14%), and from 0.14 to
                // 0.6 it is closed (46%).
                if (sunroofChance < 0.14f) sunroof_open.SetActive(true);
                else sunroof_closed.SetActive(true);
            }

            // wait for paintable meshes to load their materials
            yield return new WaitForSeconds(2);

            // paintables must not be empty. The paint material is read once and shared by the
            // pieces below, so they match the body colour.
            Material mat = picker.paintables[0].material;
            // C. Preedit/postedit shared body
            float mirrorsChance = Random.value;
            // The rolls are nested: mirrors 40%, handles 0.4 × 0.4 = 16%, and side trim with sport
            // bumper and rims 0.16 × 0.3 ≈ 4.8% of cars.
            if (mirrorsChance < 0.4f) // low chance of painted mirrors
            {
                mirrors.mesh = mirrors_painted;
                mirrors.gameObject.GetComponent<MeshRenderer>().sharedMaterial = mat; // paints the mesh being replaced

                float handlesChance = Random.value;
                if (handlesChance < 0.4f) // low chance of painted handles
                {
                    handles.mesh = handles_painted;
                    handles.gameObject.GetComponent<MeshRenderer>().sharedMaterial = mat; // paints the mesh being replaced

                    float trimChance = Random.value;
                    if (trimChance < 0.3f) // low chance of painted side trim AND... 
                    {
                        trim_side.mesh = trim_side_painted;
                        trim_side.gameObject.GetComponent<MeshRenderer>().sharedMaterial = mat; // paints the mesh being replaced

                        // ... AND, Sport bumper preedit. A car that has got a sport body probably has a sport bumper, wouldn't chance that too much.
                        rear_bumper_trim.SetActive(false);
                        stock_bumper.SetActive(false);
                        sport_bumper_base.SetActive(true);
                        bumper.mesh = sport_bumper;

                        // Probable sport rims for sport models, kind of as attachment
                        foreach (GameObject wheel in wheels.wheels) wheel.transform.GetChild(0).gameObject.SetActive(false);
                        wheels.SetWheels(sport_rim, wheels.rimSizes[1]);
                    }
                }
            }
            // Removes only this script. The chosen parts stay.
            Destroy(this);
        }

    }
}

/*
 * Gives about one car in twenty a set of swapped meshes, toggled parts and a moved front plate.
 * Three seconds later, every paintable gets the unrust material and the shared color picker
 * repaints it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class CostoRS : MonoBehaviour
    {
        public Mesh[] meshes;
        public MeshFilter[] filters;
        public GameObject[] disable;
        public GameObject[] enable;

        public ColorPicker picker;
        public Material unrust;
        public Transform frontplate;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.05f) StartCoroutine(SetRS()); // very low chance to be overrepresented in traffic
        }

        IEnumerator SetRS()
        {
            // Filters and meshes are paired by index, so meshes needs at least as many entries as
            // filters.
            for (int i = 0; i < filters.Length; i++)
            {
                filters[i].mesh = meshes[i];
            }

            foreach (GameObject g in disable) g.SetActive(false);
            foreach (GameObject g in enable) g.SetActive(true);

            frontplate.localPosition = new Vector3(0.0f, -0.039f, 1.956f);

            yield return new WaitForSeconds(3);

            foreach (MeshRenderer p in picker.paintables) p.material = unrust;
            picker.SetColor();
        }
    }
}

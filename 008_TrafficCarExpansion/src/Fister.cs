/*
 * About one car in twenty gets the same rim mesh on every rim filter and has its tuning parts
 * enabled. Three seconds later, each paintable gets the unrust material and the color picker
 * repaints it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Fister : MonoBehaviour
    {
        public MeshFilter[] rims;
        public Mesh rim;

        public GameObject tunings;
        public ColorPicker picker;
        public Material unrust;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.05f) StartCoroutine(SetFister());
        }

        IEnumerator SetFister()
        {
            foreach (MeshFilter rimm in rims) rimm.mesh = rim;
            tunings.SetActive(true);

            yield return new WaitForSeconds(3);

            foreach (MeshRenderer p in picker.paintables) p.material = unrust;
            picker.SetColor();
        }
    }
}

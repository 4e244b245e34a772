/*
 * Picks one rim prefab at random and puts its own copy on each wheel, scaled by the size stored at
 * the same index.
 */
using System;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class WheelPicker : MonoBehaviour
    {
        [Header("Where rims will be parented to")]
        public GameObject[] wheels;

        [Header("Rim prefabs")]
        public GameObject[] rims;

        /// <summary>
        /// Paired with rims by index, so rimSizes needs at least as many entries as rims.
        /// </summary>
        [Header("Rim sizes (Vector3)")]
        public Vector3[] rimSizes;

        private GameObject pickedWheel;

        void Start()
        {
            int index = UnityEngine.Random.Range(0, rims.Length);
            pickedWheel = rims[index];
            SetWheels(pickedWheel, rimSizes[index]);
        }


        public void SetWheels(GameObject rim, Vector3 size)
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                GameObject wheel = Instantiate(rim);
                wheel.transform.SetParent(wheels[i].transform);
                // The local position and rotation are zeroed after parenting, so each rim sits
                // exactly on its wheel's pivot.
                wheel.transform.localPosition = Vector3.zero;
                wheel.transform.localEulerAngles = Vector3.zero;
                // The size is applied as local scale, so it stacks with the scale of the wheel it
                // is parented to.
                wheel.transform.localScale = size;
            }
        }
    }
}

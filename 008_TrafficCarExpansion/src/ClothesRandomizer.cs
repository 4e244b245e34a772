/*
 * Gives a character random face, shirt and pants materials by replacing three slots of its
 * renderer's material array at start.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class ClothesRandomizer : MonoBehaviour
    {
        public SkinnedMeshRenderer renderer;
        /// <summary>
        /// Slot indexes in the renderer's materials array; each must be lower than that array's
        /// length.
        /// </summary>
        public int faceIndex = 0;
        public int shirtIndex = 2;
        public int pantsIndex = 1;
        public Material[] faces;
        public Material[] shirts;
        public Material[] pants;

        private int faceInt;
        private int shirtInt;
        private int pantsInt;

        private void Start()
        {
            // Unity returns the materials as an array, so changes made to it take effect only when
            // it is assigned back at the end.
            Material[] mat = renderer.materials;

            faceInt = Random.Range(0, faces.Length);
            shirtInt = Random.Range(0, shirts.Length);
            pantsInt = Random.Range(0, pants.Length);

            mat[faceIndex] = faces[faceInt];
            mat[shirtIndex] = shirts[shirtInt];
            mat[pantsIndex] = pants[pantsInt];

            renderer.materials = mat;
        }
    }
}

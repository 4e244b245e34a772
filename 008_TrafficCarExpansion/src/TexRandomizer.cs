/*
 * Puts one random texture from tex as the main texture of one renderer's own material instance at
 * start.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class TexRandomizer : MonoBehaviour
    {
        public MeshRenderer mat;
        public Texture2D[] tex;

        void Start()
        {
            int index = Random.Range(0, tex.Length);

            mat.material.mainTexture = tex[index];
        }
    }
}

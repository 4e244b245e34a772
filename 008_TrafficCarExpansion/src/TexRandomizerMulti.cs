/*
 * Puts one random texture on several renderers, using a single index so that all of them match.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class TexRandomizerMulti : MonoBehaviour
    {
        public MeshRenderer[] mats;
        public Texture2D[] tex;

        void Start()
        {
            int index = Random.Range(0, tex.Length);

            // Every renderer in mats gets the texture chosen by the same roll.
            foreach(MeshRenderer o in mats) o.material.mainTexture = tex[index];
        }
    }
}

/*
 * Paints a set of renderers with one color picked at random from a fixed palette, at start or
 * whenever SetColor is called.
 */
using System;
using UnityEngine;

namespace TrafficCarExpansion
{
    public class ColorPicker : MonoBehaviour
    {
        /// <summary>
        /// Each renderer gets the same picked color.
        /// </summary>
        public MeshRenderer[] paintables;

        public Color[] Colors = {
        new Color(0.691f, 0.172f, 0.204f),
        new Color(0.404f, 0.404f, 0.404f),
        new Color(0.368f, 0.389f, 0.404f),
        new Color(0.926f, 0.926f, 0.926f),
        new Color(0.327f, 0.412f, 0.279f),
        new Color(0.447f, 0.341f, 0.133f),
        new Color(0.897f, 0.171f, 0.171f),
        new Color(0.625f, 0.221f, 0.221f),
        new Color(0.566f, 0.408f, 0.208f),
        new Color(0.399f, 0.476f, 0.507f),
        new Color(0.571f, 0.773f, 0.801f),
        new Color(0.456f, 0.651f, 0.799f),
        new Color(0.973f, 0.578f, 0.13f),
        new Color(0.624f, 0.016f, 0.021f),
        new Color(0.0284f, 0.005f, 0.016f),
        new Color(0f, 0f, 0f),
        new Color(0.947f, 0.955f, 0.913f),
        new Color(0.0466f, 0.082f, 0.061f),
        new Color(0.0761f, 0.0481f, 0.0273f),
        new Color(0.965f, 0.965f, 0.965f),
        new Color(0.792f, 0.035f, 0f),
        new Color(0.7921f, 0.7882f, 0.7647f),
        new Color(0.4627f, 0.294f, 0.196f),
        new Color(0.0117f, 0.149f, 0.2706f),
        new Color(0.808f, 0.7685f, 0.239f),
        new Color(0.619f, 0.6785f, 0.694f),
        new Color(0.447f, 0.408f, 0.09f),
        new Color(0.7647f, 0.517f, 0.137f),
        new Color(0.6f, 0.874f, 1f),
        new Color(0.168f, 0.33f, 0.03f),
        new Color(0.69f, 0.76f, 0.89f),
        new Color(0.92f, 0.36f, 0f),
        new Color(0.68f, 0.68f, 0.68f),
        new Color(0.3f, 0.63f, 0.66f),
        new Color(1f, 0.7f, 0.24f),
        new Color(0.1f, 0.1f, 0.1f),
        new Color(0.67f, 0.71f, 0.67f),
        new Color(0.5686f, 0.5686f, 0.5686f),
        new Color(0.38f, 0.38f, 0.38f),
        new Color(0.91f, 0.72f, 0.215f),
        new Color(0.08f, 0.126f, 0.25f),
        new Color(0.358f, 0.47f, 0.59f),
        new Color(0.457f, 0.08f, 0.08f),
        new Color(0.8235f, 0.17f, 0.1204f),
        new Color(0.1f, 0.165f, 0.1f),
        new Color(0.8f, 0.8f, 0.8f),
        new Color(1f, 0.24f, 0.24f)
         };
        /// <summary>
        /// Holds the last color chosen, so other code can read the color the car ended up with.
        /// </summary>
        public Color pickedColor;
        private int index;

        void Start()
        {
            SetColor();
        }

        /// <summary>
        /// Public so other code can repaint after replacing the materials; RustRandomizer does this
        /// after it puts on its rust material.
        /// </summary>
        public void SetColor()
        {
            // Each palette entry is equally likely, because the int overload never returns
            // Colors.Length.
            index = UnityEngine.Random.Range(0, Colors.Length);
            pickedColor = Colors[index];

            for (int i = 0; i < paintables.Length; i++)
            {
                // Reading .material gives each renderer its own material instance, so the color
                // does not spread to other cars that share the asset.
                paintables[i].material.color = pickedColor;
            }
        }
    }
}

/*
 * With probability Chance, gives every paintable renderer of the linked ColorPicker the rust
 * material and then repaints it with a new random color.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class RustRandomizer : MonoBehaviour
    {
        [Header("Rust spawn chance in % (ex 0.2 = 20%)")]
        public float Chance;
        public ColorPicker picker;
        public Material rustmat;

        void Start()
        {
            float chance = UnityEngine.Random.value;
            if (chance < Chance) SetRust();
        }

        public void SetRust()
        {
            // The material is swapped before SetColor; the other order would tint the materials
            // that are about to be replaced.
            foreach (MeshRenderer rend in picker.paintables) rend.material = rustmat;
            picker.SetColor();
        }
    }
}

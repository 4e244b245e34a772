/*
 * At start, about 30% of cars swap body, parts and lights to their alternate meshes and lose their
 * mudflaps; the rest keep what they were placed with.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class Fittan133L : MonoBehaviour
    {
        public MeshFilter body;
        public MeshFilter parts;
        public MeshFilter lights;

        public GameObject mudflaps;

        public Mesh body2;
        public Mesh parts2;
        public Mesh lights2;

        void Start()
        {
            float chance = Random.value;
            if (chance < 0.3f) ChangeTrim(); // lower chance so it does not become overrepresented in traffic
        }

        void ChangeTrim()
        {
            body.mesh = body2;
            parts.mesh = parts2;
            lights.mesh = lights2;
            mudflaps.SetActive(false);
        }
    }
}

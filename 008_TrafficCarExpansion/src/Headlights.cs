using UnityEngine;
using HutongGames.PlayMaker;
using MSCLoader;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Keeps the lights on at night and off by day. While Disable is set, the lights are left
    /// alone, so FlashLights can flash them.
    /// </summary>
    public class Headlights : MonoBehaviour
    {
        public GameObject lights;
        public bool Disable = false;
        public FsmBool night;

        void Awake()
        {
            night = GameObject.Find("MAP").transform.Find("SUN/Pivot/SUN").GetPlayMaker("Color").FsmVariables.FindFsmBool("Night");
        }

        void Update()
        {
            if (!Disable) lights.SetActive(night.Value);
        }
    }
}

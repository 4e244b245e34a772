/*
 * On Start, hides some of the game's own traffic vehicles under this object: SVOBODA, TRUCK and
 * FITTAN by direct lookup, plus every child named LAMORE or VICTRO.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class DisableVanillaCars : MonoBehaviour
    {
        void Start()
        {
            Disable();
        }

        bool AddedDisabler = false;
        public void Disable()
        {
            // Each of these three children must exist, or .gameObject throws before the loop runs.
            transform.Find("SVOBODA").gameObject.SetActive(false);
            transform.Find("TRUCK").gameObject.SetActive(false);
            transform.Find("FITTAN").gameObject.SetActive(false);
            // Scanning all children catches every child with a matching name, not just the first
            // one as Find would.
            foreach (Transform obj in transform)
            {
                if (!AddedDisabler)
                {
                    AddedDisabler = true;
                }

                if (obj.name == "LAMORE")
                    obj.gameObject.SetActive(false);
                if (obj.name == "VICTRO")
                    obj.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Attaches a trailer to this car on 6% of spawns. After three seconds it shows the towbar and
 * instantiates the trailer prefab under parent at trailerPos. It then joins the trailer to rig
 * through the trailer's CharacterJoint and wires the trailer's scripts to the towing car.
 */
using UnityEngine;
using System.Collections;

namespace TrafficCarExpansion
{
    public class TrailerSetup : MonoBehaviour
    {
        public GameObject towbar;
        public GameObject trailerPrefab;
        public Vector3 trailerPos;
        public Transform parent;
        public Rigidbody rig;
        public GameObject[] DisableThis;

        void Start()
        {
            float chance = Random.value;

            if (chance <= 0.06f)
                StartCoroutine(SetupTrailer());
        }

        IEnumerator SetupTrailer()
        {
            yield return new WaitForSeconds(3);
            towbar.SetActive(true);
            GameObject trailer = Instantiate(trailerPrefab);
            trailer.transform.SetParent(parent);
            trailer.transform.localPosition = trailerPos;
            trailer.transform.localEulerAngles = Vector3.zero;
            trailer.transform.localScale = Vector3.one;
            trailer.GetComponent<CharacterJoint>().connectedBody = rig;
            // The lane checker and brake lights use the towing car's AiNavigation, AiControls and
            // CarDynamics, so parent must hold these and also have an Overtaking child.
            LaneCheckFSM check = trailer.GetComponent<LaneCheckFSM>();
            check.navi = parent.Find("Overtaking").GetComponent<AiNavigation>();
            check.throttle = parent.GetComponent<AiControls>();
            Brakelights bl = trailer.transform.Find("CarLightsNPC").GetComponent<Brakelights>();
            bl.dyna = parent.GetComponent<CarDynamics>();
            bl.enabled = true;
            trailer.SetActive(true);
            yield return new WaitForSeconds(3);
            // Three seconds after attaching, the trailer's FL and FR children are switched off.
            trailer.transform.Find("FL").gameObject.SetActive(false);
            trailer.transform.Find("FR").gameObject.SetActive(false);
        }
    }
}

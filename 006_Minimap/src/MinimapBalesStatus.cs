/*
 * Publishes the farmer's job state as static values: Start finds the "Job" FSM and the Haybales
 * array-list proxy under MSCGameObjectList.Farmer, and Update re-reads its JobDone bool every
 * frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace Minimap
{
    public class MinimapBalesStatus : MonoBehaviour
    {
        public static bool JobDone { get; private set; }
        public static PlayMakerArrayListProxy PlayMakerArrayListProxy { get; private set; }

        private static PlayMakerFSM Playmaker { get; set; }

        public void Start()
        {
            Playmaker = MSCGameObjectList.Farmer.transform.Find("Job").GetComponent<PlayMakerFSM>();
            PlayMakerArrayListProxy = MSCGameObjectList.Farmer.transform.Find("Job").GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("Haybales").Value.gameObject.GetComponent<PlayMakerArrayListProxy>();
        }

        public void Update()
        {
            JobDone = Playmaker.FsmVariables.FindFsmBool("JobDone").Value;
        }
    }
}

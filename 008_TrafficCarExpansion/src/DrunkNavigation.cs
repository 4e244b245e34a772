/*
 * Makes an AI car weave by moving its navigation target sideways. After a five-second wait it
 * takes the target from navi. From then on, every ResetTimer seconds it shifts the target's local
 * x by a random amount in [-Range, Range].
 */
using UnityEngine;
using System.Collections;

namespace TrafficCarExpansion
{
    public class DrunkNavigation : MonoBehaviour
    {
        public float Range = 0.5f;
        public float ResetTimer = 0.5f;
        private float NewX;
        public Transform target;
        public AiNavigation navi;

        void Start()
        {
            StartCoroutine(corout());
        }

        IEnumerator corout()
        {
            yield return new WaitForSeconds(5);
            target = navi.Target.transform;

            if (target != null)
            {
                while (true)
                {
                    NewX = Random.Range(-Range, Range);
                    // The offsets add up, so the target drifts in a random walk rather than
                    // jittering around a fixed centre.
                    target.localPosition = new Vector3(target.localPosition.x + NewX, target.localPosition.y, target.localPosition.z);
                    yield return new WaitForSeconds(ResetTimer);
                }
            }
        }
    }
}

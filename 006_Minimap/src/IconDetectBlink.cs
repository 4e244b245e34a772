using UnityEngine;

namespace Minimap
{
    /// <summary>
    /// Blinks a job's small and big map icons while its dart is active; otherwise both stay shown.
    /// </summary>
    public class IconDetectBlink : MonoBehaviour
    {
        public GameObject IconObjectSmall;
        public GameObject IconObjectBig;
        public GameObject DartObject;

        private float blinkTime;

        private void Update()
        {
            // A dart that was not found is null and counts as inactive.
            if (DartObject != null && DartObject.activeInHierarchy)
            {
                blinkTime = (blinkTime + Time.deltaTime) % 1f;
            }
            else
            {
                blinkTime = 0f;
            }
            // Shown for the first half of each second, hidden for the second half.
            IconObjectSmall.SetActive(blinkTime < 0.5f);
            IconObjectBig.SetActive(blinkTime < 0.5f);
        }
    }
}

using UnityEngine;

namespace Minimap
{
    /// <summary>
    /// Holds the GameObject's activeInHierarchy as of the last Start, Update or OnDisable.
    /// </summary>
    public class ActiveStatusDetector : MonoBehaviour
    {
        public bool IsActive = false;
        /// <summary>
        /// Sets the value before the first Update, so readers never see the default false on an
        /// active object.
        /// </summary>
        void Start()
        {
            // Initialize the IsActive property with the current state of the GameObject
            IsActive = gameObject.activeInHierarchy;
        }

        void Update()
        {
            // Check if the activeInHierarchy property is true and update the IsActive property accordingly
            if (gameObject.activeInHierarchy == true)
            {
                IsActive = true;
            }
            else
            {
                IsActive = false;
            }
        }

        /// <summary>
        /// Update does not run on an inactive object, so the flag is cleared here when the object
        /// or a parent is deactivated.
        /// </summary>
        void OnDisable()
        {
            IsActive = false;
        }
    }
}

using UnityEngine;

namespace TrafficCarExpansion
{
    /// <summary>
    /// Shows PlateString on the plate's text when enabled. PlateGen sets the string first.
    /// </summary>
    public class RegPlateGen : MonoBehaviour
    {
        public string PlateString;
        public TextMesh text;

        void OnEnable()
        {
            text.text = PlateString;
        }
    }
}

/*
 * Holds a UI Image icon together with an owner GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minimap
{
    public class MinimapObjectsBig
    {
        public Image Icon
        {
            get; set;
        }
        public GameObject Owner
        {
            get; set;
        }
    }
}

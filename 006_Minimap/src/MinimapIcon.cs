/*
 * Pairs the small-map and big-map icon objects of one marker.
 */
using UnityEngine;

namespace Minimap
{
    public class MinimapIcon : MonoBehaviour
    {
        public GameObject SmallIcon;
        public GameObject BigIcon;
    }
}

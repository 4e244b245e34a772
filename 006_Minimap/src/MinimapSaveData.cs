/*
 * Fields that MinimapSaveManager writes to the JSON save file.
 */
using MSCLoader;
using UnityEngine;

namespace Minimap
{
    public class MinimapSaveData
    {
        public Vector2 MinimapSmallPosition;
        public bool MinimapSmallToggleState;
    }
}

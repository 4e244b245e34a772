using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Minimap
{
    /// <summary>
    /// The big map's twin of MinimapControllerSmall: keeps its own static list of icons and draws
    /// them onto the big map renderer each frame.
    /// </summary>
    public class MinimapControllerBig : MonoBehaviour
    {
        public static List<MinimapObjectsBig> mapObjects = new List<MinimapObjectsBig>();
        public Transform playerPos;
        public Camera mapCamera;
        #region Register map object
        /// <summary>
        /// Puts the big icon on the MinimapIcon that the small controller added to the owner, and
        /// adds one only if there is none.
        /// </summary>
        public static void RegisterMapObject(GameObject o, Image i)
        {
            Image newIcon = Instantiate(i);
            mapObjects.Add(new MinimapObjectsBig() { Owner = o, Icon = newIcon });
            MinimapIcon icons = o.GetComponent<MinimapIcon>();
            if (icons == null)
            {
                icons = o.AddComponent<MinimapIcon>();
            }
            icons.BigIcon = newIcon.gameObject;
        }
        #endregion
        #region Remove map object
        public static void RemoveMapObject(GameObject o)
        {
            List<MinimapObjectsBig> newList = new List<MinimapObjectsBig>();

            for (int i = 0; i < mapObjects.Count; i++)
            {
                if (mapObjects[i].Owner == o)
                {
                    // The icon's own clone goes, not just its Image; one destroyed with the scene is skipped.
                    if (mapObjects[i].Icon)
                    {
                        Destroy(mapObjects[i].Icon.gameObject);
                    }
                    continue;
                }
                newList.Add(mapObjects[i]);
            }
            mapObjects.RemoveRange(0, mapObjects.Count);
            mapObjects.AddRange(newList);
        }
        #endregion

        private void DrawMapIcons()
        {
            foreach (MinimapObjectsBig mapObject in mapObjects)
            {
                Vector3 iconPos = mapCamera.WorldToViewportPoint(mapObject.Owner.transform.position);
                mapObject.Icon.transform.SetParent(base.transform);

                RectTransform rectTransform = base.GetComponent<RectTransform>();
                Vector3[] corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                Rect screenSpace = MinimapControllerSmall.RectTransformToScreenSpace(rectTransform);

                iconPos.x = Mathf.Clamp(iconPos.x * screenSpace.width + corners[0].x, corners[0].x, corners[2].x);
                iconPos.y = Mathf.Clamp(iconPos.y * screenSpace.height + corners[0].y, corners[0].y, corners[1].y);
                iconPos.z = 0f;

                mapObject.Icon.transform.position = iconPos;
            }
        }
        private void Update()
        {
            DrawMapIcons();
        }
    }
}

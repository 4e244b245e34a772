/*
 * Places icons on the small minimap. Each registered world object gets its own clone of an icon
 * image, and both are kept in one static list that is shared by every controller instance. Each
 * frame, Update projects every owner's world position through the map camera into the map's
 * rectangle, clamping it to the edges. RemoveMapObject destroys the clones that belong to an owner
 * and drops them from the list. Registration and removal are driven by MakeMapObjects.
 */
using Minimap;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Minimap
{

    /// <summary>
    /// Pairs one icon clone with the world object it tracks.
    /// </summary>
    public class MinimapObjectsSmall
    {
        public Image Icon { get; set; }
        public GameObject Owner { get; set; }
    }

    public class MinimapControllerSmall : MonoBehaviour
    {
        public static List<MinimapObjectsSmall> mapObjects = new List<MinimapObjectsSmall>();
        public Transform playerPos;
        public Camera mapCamera;
        /// <summary>
        /// Holds only the MinimapIcon added by the most recent registration; each call replaces it.
        /// </summary>
        public static MinimapIcon Icons;
        #region Register map object
        /// <summary>
        /// Clones the image so each owner has its own icon, records the pair, and adds a
        /// MinimapIcon component to the owner that points at the clone.
        /// </summary>
        public static void RegisterMapObject(GameObject o, Image i)
        {
            Image newIcon = Instantiate(i);
            mapObjects.Add(new MinimapObjectsSmall() { Owner = o, Icon = newIcon });
            Icons = o.gameObject.AddComponent<MinimapIcon>();
            Icons.SmallIcon = newIcon.gameObject;
        }
        #endregion
        #region Remove map object
        /// <summary>
        /// Builds a list of the entries whose owner is not o, then refills mapObjects in place.
        /// This keeps the same list object that the static field and DrawMapIcons use. If o was
        /// registered more than once, every matching entry is removed.
        /// </summary>
        public static void RemoveMapObject(GameObject o)
        {
            List<MinimapObjectsSmall> newList = new List<MinimapObjectsSmall>();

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

        /// <summary>
        /// Viewport coordinates run from 0 to 1 across the map camera's view. Each one is scaled by
        /// the map rectangle's screen size and shifted by its bottom-left corner (corners[0]). It
        /// is then clamped between that corner and the opposite edges (corners[1] is top-left,
        /// corners[2] is top-right), so objects off the map stay pinned to its border.
        /// </summary>
        private void DrawMapIcons()
        {
            foreach (MinimapObjectsSmall mapObject in mapObjects)
            {
                Vector3 iconPos = mapCamera.WorldToViewportPoint(mapObject.Owner.transform.position);
                mapObject.Icon.transform.SetParent(base.transform);

                RectTransform rectTransform = base.GetComponent<RectTransform>();
                Vector3[] corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                Rect screenSpace = RectTransformToScreenSpace(rectTransform);

                // Example: for a viewport x of 0.5, a width of 200 and a corner x of 100, the icon
                // lands at x 200. A viewport x of 1.3 would give 360, which is clamped down to
                // corners[2].x.
                iconPos.x = Mathf.Clamp(iconPos.x * screenSpace.width + corners[0].x, corners[0].x, corners[2].x);
                iconPos.y = Mathf.Clamp(iconPos.y * screenSpace.height + corners[0].y, corners[0].y, corners[1].y);
                iconPos.z = 0f;

                mapObject.Icon.transform.position = iconPos;

            }
        }
        /// <summary>
        /// Size is the rect scaled by lossyScale, and y is measured from the top of the screen.
        /// DrawMapIcons uses only the width and height.
        /// </summary>
        public static Rect RectTransformToScreenSpace(RectTransform transform)
        {
            Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
            float x = transform.position.x + transform.anchoredPosition.x;
            float y = Screen.height - transform.position.y - transform.anchoredPosition.y;
            return new Rect(x, y, size.x, size.y);
        }
        private void Update()
        {
            DrawMapIcons();
        }
    }
}

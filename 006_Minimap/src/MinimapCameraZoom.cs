using UnityEngine;

namespace Minimap
{
    /// <summary>
    /// While the big map is open, the mouse wheel zooms its camera and dragging with the left
    /// button pans it. ResetPos puts both back to where they were at Start.
    /// </summary>
    public class MinimapCameraZoom : MonoBehaviour
    {
        public Camera BigCam;
        public GameObject map;

        private static Camera cam;
        private static Vector3 startPosition;
        private static float startSize;
        private Vector3 dragOrigin;

        private void Start()
        {
            cam = BigCam;
            startPosition = BigCam.transform.position;
            startSize = BigCam.orthographicSize;
        }

        private void Update()
        {
            if (map.activeSelf == false)
            {
                return;
            }

            // One wheel notch (0.1) zooms by 10%, between a tenth of the start size and the start
            // size.
            float size = BigCam.orthographicSize * (1f - Input.GetAxis("Mouse ScrollWheel"));
            BigCam.orthographicSize = Mathf.Clamp(size, startSize * 0.1f, startSize);

            // Moves the camera so the world point grabbed at the press stays under the mouse.
            if (Input.GetMouseButtonDown(0))
            {
                dragOrigin = BigCam.ScreenToWorldPoint(Input.mousePosition);
            }
            if (Input.GetMouseButton(0))
            {
                BigCam.transform.position += dragOrigin - BigCam.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        public static void ResetPos()
        {
            cam.transform.position = startPosition;
            cam.orthographicSize = startSize;
        }
    }
}

/*
 * Steers a vehicle along a route by keeping a Target object parented to the current waypoint, the
 * child of Route at index WaypointStart, and shifted sideways by LanePosition. Each frame Update
 * measures the distance from the vehicle to that waypoint. Once the vehicle is within
 * RequiredDistance, Update moves the index up or down according to ReverseDirection and wraps it
 * at the ends.
 */
using UnityEngine;
namespace TrafficCarExpansion
{
    public class AiNavigation : MonoBehaviour {

		public float LanePosition = 2f;
        public float Distance;
		public float RequiredDistance = 5.0f;
		public int WaypointStart, WaypointEnd;
		public string RouteName = "Highway";

		public bool ReverseDirection = false;
		public Transform Route;
		public GameObject Vehicle, Target, Waypoint;
        public Transform Routes;

		void Start () {
            Routes = GameObject.Find("TRAFFIC").transform.Find("Routes");
            Route = Routes.transform.Find(RouteName);
             Target = new GameObject ();
            SetWaypoint();
		}
		
		void Update(){

			// Distance is measured to the waypoint itself, not to the lane-offset Target.
			Distance = (Waypoint.transform.position - Vehicle.transform.position).magnitude;

			if (Distance <= RequiredDistance) {

                if (WaypointStart <= WaypointEnd)
                {
                    // SetWaypoint runs before the index moves, so a new index is used only on a
                    // later frame that is still within range; a forward index past WaypointEnd
                    // goes back to 0, and a reverse index below 0 goes back to WaypointEnd.
                    SetWaypoint();
                    if (!ReverseDirection) WaypointStart++; else WaypointStart--;
                }
                else
                {
                    WaypointStart = 0;
                }

				if (ReverseDirection && WaypointStart < 0)
					WaypointStart = WaypointEnd;

            }
		}


        public void SetWaypoint()
        {
            Waypoint = Route.GetChild(WaypointStart).gameObject;

            Target.transform.SetParent(Waypoint.transform);
            Target.transform.localPosition = new Vector3(LanePosition, 0, 0);
            Target.transform.localEulerAngles = Vector3.zero;

        }

        public void ForceWaypoint(Transform route, float lane)
        {
            Route = route;
            Waypoint = Route.GetChild(WaypointStart).gameObject;

            Target.transform.SetParent(Waypoint.transform);
            Target.transform.localPosition = new Vector3(lane, 0, 0);
            Target.transform.localEulerAngles = Vector3.zero;

        }
    }
}

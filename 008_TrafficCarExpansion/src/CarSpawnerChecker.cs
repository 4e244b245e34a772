/*
 * Builds visual markers at startup so spawn points and vehicle positions can be inspected in the
 * scene. It places one unit cube per CarSpawner slot, per direct child of VehiclesHighway, and per
 * truck and unique-car spawner. Each group of cubes sits under a new empty object below TRAFFIC,
 * and the colour shows the source: green for CarSpawner slots, red for highway vehicles, blue for
 * truck and unique-car spawners. It needs the TRAFFIC hierarchy and its TrafficModCarSpawner child
 * to exist when Start runs.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class CarSpawnerChecker : MonoBehaviour
    {
        public CarSpawner spawner;
        private Transform parent;

        private void Start()
        {
            spawner = GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway/TrafficModCarSpawner").GetComponent<CarSpawner>();
            GameObject spawnerChecker = new GameObject("SpawnerChecker");
            spawnerChecker.transform.SetParent(GameObject.Find("TRAFFIC").transform);
            parent = spawnerChecker.transform;

            // SpawnRot is read with the same index as SpawnPos, so it must have at least as many
            // entries. Each cube is named by its slot index so it can be matched back to
            // SpawnPos[i].
            for (int i = 0; i < spawner.SpawnPos.Length; i++)
            {
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.transform.SetParent(parent);
                cube.transform.localScale = new Vector3(1, 1, 1);
                cube.transform.GetComponent<MeshRenderer>().material.color = Color.green;
                cube.name = i.ToString();
                cube.transform.position = spawner.SpawnPos[i];
                cube.transform.eulerAngles = spawner.SpawnRot[i];
            }

            GameObject otherChecker = new GameObject("OtherChecker");
            otherChecker.transform.SetParent(GameObject.Find("TRAFFIC").transform);

            // Iterating a Transform enumerates only its direct children, so each red cube copies
            // the current pose of one immediate child of VehiclesHighway.
            foreach (Transform car in GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway"))
            {
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.transform.SetParent(otherChecker.transform);
                cube.transform.localScale = new Vector3(1, 1, 1);
                cube.transform.GetComponent<MeshRenderer>().material.color = Color.red;
                cube.name = car.name;
                cube.transform.position = car.position;
                cube.transform.eulerAngles = car.eulerAngles;
                // The match is case-insensitive through ToLower. Children such as
                // TrafficModCarSpawner and TrafficModCars lose their marker right after it is
                // made.
                if (cube.name.ToLower().Contains("trafficmod"))
                    Destroy(cube);
            }

            GameObject uniqueChecker = new GameObject("UniqueChecker");
            uniqueChecker.transform.SetParent(GameObject.Find("TRAFFIC").transform);

            // FindObjectsOfTypeAll also returns inactive objects, so spawners on disabled vehicles
            // get markers too.
            TruckSpawner[] truckS = Resources.FindObjectsOfTypeAll<TruckSpawner>();
            UniqueCarSpawner[] carS = Resources.FindObjectsOfTypeAll<UniqueCarSpawner>();

            for (int i = 0; i < truckS.Length; i++)
            {
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.transform.SetParent(uniqueChecker.transform);
                cube.transform.localScale = new Vector3(1, 1, 1);
                cube.transform.GetComponent<MeshRenderer>().material.color = Color.blue;
                cube.name = truckS[i].prefab.name;
                cube.transform.position = truckS[i].SpawnPos;
                cube.transform.eulerAngles = truckS[i].SpawnRot;
            }

            for (int i = 0; i < carS.Length; i++)
            {
                GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.transform.SetParent(uniqueChecker.transform);
                cube.transform.localScale = new Vector3(1, 1, 1);
                cube.transform.GetComponent<MeshRenderer>().material.color = Color.blue;
                cube.name = carS[i].prefab.name;
                cube.transform.position = carS[i].SpawnLoc;
                cube.transform.eulerAngles = carS[i].SpawnRot;
            }

            // One extra marker for the SundayCarSpawner. It is placed at its Pos with a fixed 90
            // degree yaw, because no rotation is read from that spawner, and it keeps the default
            // material colour.
            GameObject cube2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube2.transform.SetParent(uniqueChecker.transform);
            cube2.transform.localScale = Vector3.one;
            cube2.name = "SundayMuscle";
            cube2.transform.position = GameObject.Find("TRAFFIC").transform.Find("VehiclesHighway/TrafficModCarSpawner/UniqueCarSpawner").GetComponent<SundayCarSpawner>().Pos;
            cube2.transform.eulerAngles = new Vector3(0f, 90f, 0f);

        }
    }
}

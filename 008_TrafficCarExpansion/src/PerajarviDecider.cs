/*
 * Now and then picks one spawned traffic car and hands it a CarGoesToPerajarvi component. Once
 * setup is true and the spawner reports carsSpawned, WaitTimer counts up to WaitLimit. A 4% roll
 * then picks a random car in lane -2, skipping names that contain gifu or hayosikopace. A failed
 * roll just restarts the wait.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace TrafficCarExpansion
{
    public class PerajarviDecider : MonoBehaviour
    {
        public CarSpawner spawner;
        private GameObject selectedCar;
        public GameObject trafficParent;
        private GameObject selectedParent;

        private void Start()
        {
            selectedParent = GameObject.Find("TRAFFIC");
            trafficParent = selectedParent.transform.Find("VehiclesHighway/TrafficModCars").gameObject;
            // This overrides the field default of 150. With WaitTimer starting at 50, the first
            // roll comes 40 seconds after counting starts, and later rolls every 90 seconds.
            WaitLimit = 90f;
        }

        public bool setup = false;
        public float WaitTimer = 50;
        public float WaitLimit = 150;
        public bool pause = false;
        public bool CarIsGoing = false;
        void Update()
        {
            if (setup && spawner.carsSpawned && !pause & !CarIsGoing)
            {
                WaitTimer += Time.deltaTime;

                if (WaitTimer >= WaitLimit)
                {
                    // After a successful roll, pause and CarIsGoing stay true until the sent car's
                    // CarGoesToPerajarvi clears them, or here when no car qualifies.
                    pause = true;
                    WaitTimer = 0;
                    float chance = Random.value;
                    if (chance <= 0.04f)
                    {
                        CarIsGoing = true;
                        List<GameObject> list = new List<GameObject>();
                        foreach (GameObject car in spawner.CarList)
                        {
                            // Each car needs an Overtaking child carrying an Overtaking component,
                            // or this lookup throws. The name filters are case-insensitive.
                            if (car.transform.Find("Overtaking").GetComponent<Overtaking>().MyLane == -2 && !car.name.ToLower().Contains("gifu") && !car.name.ToLower().Contains("hayosikopace"))
                            {
                                list.Add(car);
                            }
                        }

                        if (list.Count == 0)
                        {
                            pause = false;
                            CarIsGoing = false;
                            return;
                        }

                        // With integer arguments Range excludes the maximum, so the index always
                        // falls inside the list.
                        int randomCar = UnityEngine.Random.Range(0, list.Count());
                        selectedCar = list[randomCar];
                        // The car leaves the spawner's list and is reparented directly under
                        // TRAFFIC. An inactive car is switched on before the component is added.
                        spawner.CarList.Remove(selectedCar);
                        selectedCar.transform.SetParent(selectedParent.transform);
                        if (!selectedCar.activeSelf)
                            selectedCar.SetActive(true);

                        selectedCar.AddComponent<CarGoesToPerajarvi>();
                    }    
                    else
                        pause = false;
                }
            }
        }
    }
}

/*
 * Links minimap icons to job dart markers found in the scene. Start caches named darts under a
 * fixed YARD path, then SetupBlinkIconsForJobs walks the grandchildren of JOBS and, for holders
 * whose names and enabled checkboxes match, adds an IconDetectBlink holding the holder's small and
 * big icons plus the matching dart. AddDetectorScriptToDart then puts an ActiveStatusDetector on
 * each dart that was found. GrandmaFood, GrandmaFish, Haybale and Combine get detectors but no
 * blink link here.
 */
using MSCLoader;
using System;
using UnityEngine;

namespace Minimap
{
    public class MinimapIconBlink : MonoBehaviour
    {

        #region // GameObjects
        /// <summary>
        /// Set by SetupBlinkIconsForJobs through GameObject.Find, which returns only an active
        /// object named JOBS.
        /// </summary>
        private GameObject JOBS;

        // Farmer

        private GameObject Shit1;
        private GameObject Shit2;
        private GameObject Shit3;
        private GameObject Shit4;
        private GameObject Shit5;
        private GameObject Wood1;

        // Jokke
        private GameObject BoozeJob;

        // Grandma
        private GameObject GrandmaFood;
        private GameObject GrandmaFish;

        // CaneJob
        private GameObject Haybale;
        private GameObject Combine;


        #endregion

        private void Start()
        {

            // GameObject.Find locates only an active YARD; each FindChild step throws if its name
            // is missing, so the whole path must exist before Start runs.
            GameObject JobDarts = UnityEngine.GameObject.Find("YARD").transform.FindChild("Building").transform.FindChild("LIVINGROOM").transform.FindChild("LOD_livingroom").transform.FindChild("MAP").transform.FindChild("Darts").gameObject;


            // A missing dart only logs a warning and yields null, so later steps must tolerate
            // null darts.
            Shit1 = FindChildGameObject(JobDarts, "Shit1");
            Shit2 = FindChildGameObject(JobDarts, "Shit2");
            Shit3 = FindChildGameObject(JobDarts, "Shit3");
            Shit4 = FindChildGameObject(JobDarts, "Shit4");
            Shit5 = FindChildGameObject(JobDarts, "Shit5");
            Wood1 = FindChildGameObject(JobDarts, "Wood1");

            BoozeJob = FindChildGameObject(JobDarts, "BoozeJob");

            GrandmaFood = FindChildGameObject(JobDarts, "GrandmaFood");
            GrandmaFish = FindChildGameObject(JobDarts, "GrandmaFish");

            Haybale = FindChildGameObject(JobDarts, "Haybale");
            Combine = FindChildGameObject(JobDarts, "Combine");

            SetupBlinkIconsForJobs();
            AddDetectorScriptToDart();
        }
        private void SetupBlinkIconsForJobs()
        {
            JOBS = GameObject.Find("JOBS");
            // Scans exactly two levels below JOBS, children and their children; deeper holders are
            // not found.
            foreach (Transform child in JOBS.transform)
            {
                foreach (Transform grandchild in child.transform)
                {
                    if (grandchild.gameObject.name.Contains("IconHolder"))
                    {
                        // Checkbox values are read once per grandchild during Start, so toggling a
                        // setting later adds or removes nothing.
                        if (ModLoader_Settings.Sewage_ChkBox.GetValue())
                        {
                            switch (grandchild.gameObject.name)
                            {
                                // Cases are tried in order with Contains, so the first match wins:
                                // a name like "ShitIconHolder12" contains "ShitIconHolder1" and
                                // gets Shit1.
                                case string name when name.Contains("ShitIconHolder1"):
                                    AddBlinkIcons(grandchild.gameObject, Shit1);
                                    break;
                                case string name when name.Contains("ShitIconHolder2"):
                                    AddBlinkIcons(grandchild.gameObject, Shit2);
                                    break;
                                case string name when name.Contains("ShitIconHolder3"):
                                    AddBlinkIcons(grandchild.gameObject, Shit3);
                                    break;
                                case string name when name.Contains("ShitIconHolder4"):
                                    AddBlinkIcons(grandchild.gameObject, Shit4);
                                    break;
                                case string name when name.Contains("ShitIconHolder5"):
                                    AddBlinkIcons(grandchild.gameObject, Shit5);
                                    break;
                            }
                        }
                        // Separate ifs rather than else-if, so each holder name is tested against
                        // every enabled group.
                        if (ModLoader_Settings.WoodGuy_ChkBox.GetValue())
                        {
                            switch (grandchild.gameObject.name)
                            {
                                case string name when name.Contains("WoodGuyIconHolder"):
                                    AddBlinkIcons(grandchild.gameObject, Wood1);
                                    break;
                            }
                        }
                        // Either of the two Jokke checkboxes enables linking the JokkeIconHolder
                        // to BoozeJob.
                        if (ModLoader_Settings.jokkeold_ChkBox.GetValue() || ModLoader_Settings.jokkenew_ChkBox.GetValue())
                        {
                            switch (grandchild.gameObject.name)
                            {
                                case string name when name.Contains("JokkeIconHolder"):
                                    AddBlinkIcons(grandchild.gameObject, BoozeJob);
                                    break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Requires a MinimapIcon on the holder, otherwise GetComponent returns null and the next
        /// access throws; each call adds another IconDetectBlink, and dartObject may be null if the
        /// dart was not found.
        /// </summary>
        private void AddBlinkIcons(GameObject parent, GameObject dartObject)
        {
            GameObject iconObjectSmall = parent.GetComponent<MinimapIcon>().SmallIcon;
            GameObject iconObjectBig = parent.GetComponent<MinimapIcon>().BigIcon;
            IconDetectBlink iconDetector = parent.AddComponent<IconDetectBlink>();
            iconDetector.IconObjectSmall = iconObjectSmall;
            iconDetector.IconObjectBig = iconObjectBig;
            iconDetector.DartObject = dartObject;
        }
        private void AddDetectorScriptToDart()
        {
            // Create an array of all the gameObjects you need to handle
            GameObject[] dartObjects = new GameObject[]
            {
            Shit1, Shit2, Shit3, Shit4, Shit5, Wood1, BoozeJob,
            GrandmaFood, GrandmaFish, Haybale, Combine
            };

            // Loop through the array and add the detector script to each gameObject
            foreach (var dartObject in dartObjects)
            {
                // Darts that FindChildGameObject could not find are null here, and AddComponent on
                // them would throw.
                if (dartObject == null)
                    continue; // Skip null objects

                dartObject.AddComponent<ActiveStatusDetector>();
            }
        }
        private GameObject FindChildGameObject(GameObject parent, string childName)
        {
            // Find the child by name
            Transform child = parent.transform.Find(childName);
            // Transform.Find matches a direct child by name, or a path when the name contains
            // slashes.
            if (child != null)
            {
                return child.gameObject; // Return the child as a GameObject
            }
            else
            {
                ModConsoleRedirect.ConsolePrint("Child GameObject '" + childName + "' not found under parent '" + parent.name + "'.", ModConsoleRedirect._colorYellow);
                return null; // Return null if the child is not found
            }
        }
    }
}

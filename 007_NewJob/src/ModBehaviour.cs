/*
 * Waits for the game scene to contain the player, then checks for the strawberry field's Berryman
 * object before reading the newjob.unity3d asset bundle from the mod's assets folder. Once the
 * bundle is in memory it spawns the two job prefabs and attaches BaseBehaviour and Base2Behaviour
 * to them. The bundle and instance are kept in statics for other code to reach. On destroy the
 * bundle is unloaded together with the objects loaded from it.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using MSCLoader;

namespace NewJob
{
    public class ModBehaviour : MonoBehaviour
    {
        public static AssetBundle m_bundle;
        private static ModBehaviour m_instance;

        public static ModBehaviour Instance
        {
            get
            {
                return m_instance;
            }
        }

        private void Start()
        {
            // Instance is set before the coroutine starts, so it is available while loading still
            // waits.
            m_instance = this;
            StartCoroutine(SetupMod());
        }

        private IEnumerator SetupMod()
        {
            // Yielding null resumes the loop once per frame, so the checks below run only after
            // the scene has spawned PLAYER.
            while (GameObject.Find("PLAYER") == null) // Wait until GameObject is found in scene
            {
                yield return null;
            }
            // The presence of this object serves as the game version check; without it nothing is
            // loaded.
            if (GameObject.Find("JOBS/StrawberryField/LOD/Functions/Berryman"))
            {
                // assetPath is filled by NewJob.OnLoad before NewJob.Update creates this
                // component.
                string assetFolder = NewJob.assetPath;
                string assetFile = Path.Combine(assetFolder, "newjob.unity3d");
                if (!File.Exists(assetFile))
                {
                    ModConsole.Error("Couldn't find asset bundle from path " + assetFile);
                    yield break;
                }
                else
                {
                    // Reads asset bundle file from asset folder and loads its data to memory.
                    m_bundle = AssetBundle.CreateFromMemoryImmediate(System.IO.File.ReadAllBytes(assetFile));
                    ModConsole.Print(NewJob.nnombre + " loaded successfully. / Autor = " + NewJob.aauthor + " / Version = " + NewJob.vversion);
                    LoadAssets();
                }
            }
            else
            {
                    ModConsole.Error("Wrong version, need experimental version (28.01.2018)");
                yield break;
            }
        }

        /// <summary>
        /// Runs only after m_bundle is set; the spawned controllers are what FindObjectOfType in
        /// NewJob and the trigger scripts look up.
        /// </summary>
        private void LoadAssets()
        {
            // Instantiates and adds Behaviour component to loaded objects.
            Object.Instantiate(m_bundle.LoadAsset<GameObject>("trabajomanzana")).AddComponent<BaseBehaviour>();
            Object.Instantiate(m_bundle.LoadAsset<GameObject>("trabajonaranja")).AddComponent<Base2Behaviour>();
        }

        private void OnDestroy()
        {
            // The bundle is missing when its file or the loader version was wrong.
            if (m_bundle != null)
            {
                m_bundle.Unload(true);
            }
        }
    }
}

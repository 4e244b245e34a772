/*
 * Registers the mod with MSCLoader and publishes its folders, name, author and version through
 * statics for the other classes. Each Update accepts only loader version 1.1.5 exactly. Entering
 * the GAME scene spawns a single ModBehaviour host, after which the two job controllers are looked
 * up until found. OnSave forwards to both controllers, and a settings button deletes their save
 * files.
 */
using System.IO;
using System.Xml.Serialization;
using MSCLoader;
using UnityEngine;

namespace NewJob
{
    public class NewJob : Mod
    {

        private bool m_isLoaded;
        public static string assetPath;
        public static string configPath;
	public static string nnombre;
	public static string aauthor;
	public static string vversion;
        /// <summary>
        /// Compared as an exact string against the running loader version, so any other version,
        /// newer ones included, is refused.
        /// </summary>
        private string minMSCLoaderVersion = "1.1.5";
        private bool versionOK;
        #region "Control"
        private BaseBehaviour control;
	private Base2Behaviour control2;
        #endregion
        private static NewJob m_instance;
        /// <summary>
        /// Pressing this button in the mod settings calls Testing.
        /// </summary>
        Settings borrarsaves = new Settings("borrar", "Clean Saves", Testing);



        public override string ID
        {
            get
            {
                return "NewJob";
            }
        }
        public override string Name
        {
            get
            {
                return "NewJob";
            }
        }
        public override string Author
        {
            get
            {
                return "Tellador";
            }
        }
        public override string Version
        {
            get
            {
                return "0.7";
            }
        }
        public override bool LoadInMenu { get { return false; } }
        public override bool UseAssetsFolder { get { return true; } }

        /// <summary>
        /// Runs before ModBehaviour's coroutine reads assetPath and the name strings, so these
        /// statics must be set here first.
        /// </summary>
        public override void OnLoad()
        {
            m_instance = this;
            assetPath = ModLoader.GetModAssetsFolder(this);
            configPath = ModLoader.GetModConfigFolder(this);
            nnombre = Name;
            aauthor = Author;
            vversion = Version;
        }



        public static NewJob Instance
        {
            get
            {
                return m_instance;
            }
        }

        public override void ModSettings()
        {
            Settings.AddButton(this, borrarsaves);
        }

        /// <summary>
        /// Combines configPath with a fixed file name, so it is valid only after OnLoad has set
        /// configPath.
        /// </summary>
        public static string SaveFilePath
        {
            get
            {
                return Path.Combine(configPath, "NewJob.save");
            }
        }

        /// <summary>
        /// Deletes the two job save files named by the controllers.
        /// </summary>
        public static void Testing()
        {
            File.Delete(BaseBehaviour.SaveFilePathcase);
            File.Delete(Base2Behaviour.SaveFilePathcase);
        }

        /// <summary>
        /// Both controllers must have been found by Update before a save is triggered, or these
        /// calls act on null.
        /// </summary>
        public override void OnSave()
        {
            control.Save();
	    control2.Save();
        }


        public override void Update()
        {
            // The version is re-checked on every Update call rather than cached.
            if (ModLoader.MSCLoader_Ver.ToString() != minMSCLoaderVersion)
            {
                versionOK = false;
            }
            else
            {
                versionOK = true;
            }
            if (versionOK)
            {
                if (Application.loadedLevelName == "GAME")
                {
                    // m_isLoaded ensures one ModBehaviour host per visit to the GAME scene.
                    if (!m_isLoaded)
                    {
                        new GameObject("NewJob").AddComponent<ModBehaviour>();
                        m_isLoaded = true;
                    }

                    if (m_isLoaded)
                    {
                        // Repeated each Update until FindObjectOfType returns the controllers,
                        // which appear only after ModBehaviour loads the bundle.
                        if (control == null)
                        {
                            control = Object.FindObjectOfType<BaseBehaviour>();
                        }
                        if (control2 == null)
                        {
                            control2 = Object.FindObjectOfType<Base2Behaviour>();
                        }
                    }
                }
                else if (Application.loadedLevelName != "GAME" && m_isLoaded)
                {
                    m_isLoaded = false;
                }
            }
            else
            {
                // Logged on every Update call while the version check fails.
                ModConsole.Error("Wrong version of MSCLoader detected. MSCLoader 1.1.5 is supported. If MSCLoader has been updated, contact the mod author.");
            }

        }
    }
}

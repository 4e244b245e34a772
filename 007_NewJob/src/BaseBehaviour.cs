/*
 * Runs an apple-picking job stand. Start places the stand and ten trees at fixed world
 * coordinates, clones the strawberry field's Berryman as this stand's vendor, borrows his voice
 * clips and then calls Load to respawn saved apple boxes. Each frame Update reads the store
 * register's StoreOpen flag. While it is true, the vendor is shown, RayCajas hands out empty
 * boxes, RayDinero pays for delivered full boxes and one display box is hidden per box taken.
 * While it is false, everything is hidden and the daily sales count resets. Voces and the Play
 * coroutines add timed speech with subtitles, and Save writes the boxes back.
 */
namespace NewJob
{
    using HutongGames.PlayMaker;
    using MSCLoader;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// State is shared through public counters: tienecaja counts empty boxes handed out,
    /// cajasllenasmetidas and cajasllenasmetidasenotra count delivered full boxes still unpaid,
    /// acumulado holds the money owed for them, and cajasllenasvendidas counts boxes paid since the
    /// store last closed. Update reads these every frame, so a change made from outside shows on
    /// the next frame.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        public float preciocaja = 50f;
        /// <summary>
        /// Ten display boxes forming the empty-box stack; Update hides them in the order caja2,
        /// caja3 … caja12 as tienecaja rises, so the visible stack shows how many boxes remain.
        /// </summary>
        private GameObject caja2;
        private GameObject caja3;
        private GameObject caja4;
        private GameObject caja5;
        private GameObject caja6;
        private GameObject caja8;
        private GameObject caja9;
        private GameObject caja10;
        private GameObject caja11;
        private GameObject caja12;

        /// <summary>
        /// Collider the mouse ray must hit to take an empty box; it is disabled on every closed
        /// frame and re-enabled on the first open frame after that.
        /// </summary>
        private Collider triggercajas;
        /// <summary>
        /// Spawn point for each new empty box created by RayCajas.
        /// </summary>
        private Transform posicajas;
        /// <summary>
        /// Money object; it is visible only while some delivered full box is unpaid, and clicking
        /// it pays out acumulado.
        /// </summary>
        private GameObject dinerillo;
        /// <summary>
        /// Four full-box props, shown only while the store is open.
        /// </summary>
        private GameObject cajallena1;
        private GameObject cajallena2;
        private GameObject cajallena3;
        private GameObject cajallena4;

        /// <summary>
        /// Ten tree instances, each given an ArbolBehaviour; this class only places them in Start
        /// and does not touch them again.
        /// </summary>
        private ArbolBehaviour mangrovetree1;
        private ArbolBehaviour mangrovetree2;
        private ArbolBehaviour mangrovetree3;
        private ArbolBehaviour mangrovetree4;
        private ArbolBehaviour mangrovetree5;
        private ArbolBehaviour mangrovetree6;
        private ArbolBehaviour mangrovetree7;
        private ArbolBehaviour mangrovetree8;
        private ArbolBehaviour mangrovetree9;
        private ArbolBehaviour mangrovetree10;

        /// <summary>
        /// Root of the stand; every other stand object is looked up under it, so Start must find it
        /// first.
        /// </summary>
        public GameObject oficinamanzana;
        private GameObject triggerraincaseta;
        private GameObject hombre;
        /// <summary>
        /// Copy of the strawberry field's Berryman that acts as this stand's vendor; Update shows
        /// it on open frames and hides it on closed ones.
        /// </summary>
        private GameObject hombreclone;

        public int cajasllenasmetidas;
        public int cajasllenasmetidasenotra;
        /// <summary>
        /// At 10 or more, Update sets hoynomas, which stops RayCajas from handing out boxes;
        /// closing the store resets this count to zero.
        /// </summary>
        public int cajasllenasvendidas;

        private FsmBool m_guiUseBool;
        /// <summary>
        /// Empty boxes taken from the stack, kept between 0 and 10 by RayCajas. It is saved with
        /// the boxes, selects which display boxes Update hides, and decides whether Voces runs its
        /// timer.
        /// </summary>
        public int tienecaja;
        private FsmString m_guiInteractString;
        private TextMesh m_guiSubtitleString;
        /// <summary>
        /// Money owed for delivered full boxes; it is shown on the money object and moved into
        /// PlayerMoney when that object is clicked.
        /// </summary>
        public float acumulado;
        private float[] tiempo;

        /// <summary>
        /// Seconds since the vendor last spoke; Voces adds Time.deltaTime and fires a line once
        /// this passes 40.
        /// </summary>
        public float tiempospeak;
        public bool hoynomas;
        /// <summary>
        /// Copy of the register's StoreOpen flag, refreshed at the top of each Update.
        /// </summary>
        public bool abierto;
        /// <summary>
        /// Set on every closed frame, so the first open frame after it re-activates all props once.
        /// </summary>
        public bool respawnitems;

        private PlayMakerFSM fresas;
        /// <summary>
        /// Voice clips taken from the Berryman's MasterAudio sources; each clip's length also sets
        /// how long its subtitle stays on screen.
        /// </summary>
        private AudioClip hit1;
        private AudioClip hit2;
        private AudioClip hit3;
        private AudioClip mak1;
        private AudioClip mak2;
        private AudioClip mak3;
        private AudioClip vaaja;
        private AudioClip halla;

        /// <summary>
        /// AudioSource on the stand root that plays the timed Voces lines, while payment and
        /// refusal lines use PlayClipAtPoint at the vendor's position.
        /// </summary>
        private AudioSource vozhombre;
        public int random;
        public int random2;

        /// <summary>
        /// Store cash register whose PlayMakerFSM holds the StoreOpen bool that gates the whole
        /// stand.
        /// </summary>
        private GameObject register;
        private GameObject triggercajallena;

        /// <summary>
        /// Every lookup here uses a fixed scene path or child name. If one is absent, the
        /// .gameObject or GetComponent call on the null result throws, and the rest of Start, Load
        /// included, does not run.
        /// </summary>
        private void Start()
        {
            oficinamanzana = transform.Find("oficinamanzana").gameObject;
            // Places the stand at a fixed world position, turned 70 degrees about the vertical
            // axis. The tree coordinates below are also in world space, so moving the stand does
            // not move the trees.
            oficinamanzana.transform.position = new Vector3(-1244.7268f, 5.5278f, -818.3862f);
            oficinamanzana.transform.eulerAngles = new Vector3(0, 70, 0);

            triggercajallena = oficinamanzana.transform.Find("triggercajallena").gameObject;
            triggercajallena.AddComponent<MyTriggerCallback1>();

            // Each tree is a fresh instance of the mangrovetree asset from the mod bundle; all ten
            // share height 4.4278 and zero rotation and differ only in X and Z.
            mangrovetree1 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree1.transform.position = new Vector3(-1240.0000f, 4.4278f, -827.0000f);
            mangrovetree1.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree2 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree2.transform.position = new Vector3(-1249.0000f, 4.4278f, -828.0000f);
            mangrovetree2.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree3 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree3.transform.position = new Vector3(-1235.0000f, 4.4278f, -830.0000f);
            mangrovetree3.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree4 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree4.transform.position = new Vector3(-1232.0000f, 4.4278f, -823.0000f);
            mangrovetree4.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree5 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree5.transform.position = new Vector3(-1245.0000f, 4.4278f, -839.0000f);
            mangrovetree5.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree6 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree6.transform.position = new Vector3(-1253.0000f, 4.4278f, -832.0000f);
            mangrovetree6.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree7 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree7.transform.position = new Vector3(-1235.0000f, 4.4278f, -835.0000f);
            mangrovetree7.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree8 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree8.transform.position = new Vector3(-1232.0000f, 4.4278f, -827.0000f);
            mangrovetree8.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree9 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree9.transform.position = new Vector3(-1240.0000f, 4.4278f, -837.0000f);
            mangrovetree9.transform.eulerAngles = new Vector3(0, 0, 0);

            mangrovetree10 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetree")).AddComponent<ArbolBehaviour>();
            mangrovetree10.transform.position = new Vector3(-1242.0000f, 4.4278f, -827.0000f);
            mangrovetree10.transform.eulerAngles = new Vector3(0, 0, 0);

            caja2 = oficinamanzana.transform.Find("apple_box2").gameObject;
            caja3 = oficinamanzana.transform.Find("apple_box3").gameObject;
            caja4 = oficinamanzana.transform.Find("apple_box4").gameObject;
            caja5 = oficinamanzana.transform.Find("apple_box5").gameObject;
            caja6 = oficinamanzana.transform.Find("apple_box6").gameObject;
            caja8 = oficinamanzana.transform.Find("apple_box8").gameObject;
            caja9 = oficinamanzana.transform.Find("apple_box9").gameObject;
            caja10 = oficinamanzana.transform.Find("apple_box10").gameObject;
            caja11 = oficinamanzana.transform.Find("apple_box11").gameObject;
            caja12 = oficinamanzana.transform.Find("apple_box12").gameObject;

            // Only the Collider is kept, because RayCajas compares hit colliders against it and
            // Update toggles its enabled flag.
            triggercajas = oficinamanzana.transform.Find("triggercajas").GetComponent<Collider>();

            // apple_box13 to apple_box16 serve as the four full-box props.
            cajallena1 = oficinamanzana.transform.Find("apple_box13").gameObject;
            cajallena2 = oficinamanzana.transform.Find("apple_box14").gameObject;
            cajallena3 = oficinamanzana.transform.Find("apple_box15").gameObject;
            cajallena4 = oficinamanzana.transform.Find("apple_box16").gameObject;

            posicajas = oficinamanzana.transform.Find("posicajas").transform;
            triggerraincaseta = oficinamanzana.transform.Find("triggerraincaseta").gameObject;
            triggerraincaseta.layer = LayerMask.NameToLayer("NoRain");
            dinerillo = oficinamanzana.transform.Find("Dinerillo").gameObject;

            // GUIuse turns on the game's use indicator and GUIinteraction holds its text; the
            // subtitle TextMesh is written directly by the Play coroutines.
            m_guiInteractString = PlayMakerGlobals.Instance.Variables.FindFsmString("GUIinteraction");
            m_guiSubtitleString = GameObject.Find("GUI/Indicators/Subtitles").GetComponent<TextMesh>();
            m_guiUseBool = PlayMakerGlobals.Instance.Variables.FindFsmBool("GUIuse");

            tiempo = new float[20];
            for (int index = 0; index < tiempo.Length; index++)
            {
                tiempo[index] = 0;
            }

            fresas = GameObject.Find("JOBS/StrawberryField/LOD").GetComponent<PlayMakerFSM>();

            hombre = GameObject.Find("JOBS/StrawberryField/LOD/Functions/Berryman").gameObject;
            // Instantiate copies the Berryman with its components; after reparenting under the
            // stand, the local position and rotation below are relative to oficinamanzana.
            hombreclone = Instantiate(hombre);
            hombreclone.name = "Appleman";
            hombreclone.transform.SetParent(oficinamanzana.transform);
            hombreclone.transform.localPosition = new Vector3(0.5f, -2.1f, -0.4f);
            hombreclone.transform.localEulerAngles = new Vector3(0, 150.0001f, 0);

            // Only the clips are kept; playback goes through vozhombre or PlayClipAtPoint rather
            // than through the Berryman's own sources.
            halla = GameObject.Find("MasterAudio/Berryman/halla").GetComponent<AudioSource>().clip;
            hit1 = GameObject.Find("MasterAudio/Berryman/hitaus1").GetComponent<AudioSource>().clip;
            hit2 = GameObject.Find("MasterAudio/Berryman/hitaus2").GetComponent<AudioSource>().clip;
            hit3 = GameObject.Find("MasterAudio/Berryman/hitaus3").GetComponent<AudioSource>().clip;
            mak1 = GameObject.Find("MasterAudio/Berryman/maksu1").GetComponent<AudioSource>().clip;
            mak2 = GameObject.Find("MasterAudio/Berryman/maksu2").GetComponent<AudioSource>().clip;
            mak3 = GameObject.Find("MasterAudio/Berryman/maksu3").GetComponent<AudioSource>().clip;
            vaaja = GameObject.Find("MasterAudio/Berryman/vajaa_laatikko").GetComponent<AudioSource>().clip;
            vozhombre = oficinamanzana.GetComponent<AudioSource>();

            register = GameObject.Find("STORE/StoreCashRegister/Register").gameObject;

            // Load runs after the lookups, so the restored tienecaja is in place before the first
            // Update builds the stack; like the tree code above, it needs ModBehaviour.m_bundle to
            // be loaded already.
            Load();
        }

        /// <summary>
        /// Writes the state of every active CajaManzanaBehaviour in the scene, not just boxes from
        /// this stand, into one SaveDataList together with the current tienecaja. FindObjectsOfType
        /// skips inactive objects, so hidden boxes are not saved.
        /// </summary>
        public void Save()
        {
            CajaManzanaBehaviour[] casesBehaviours = FindObjectsOfType<CajaManzanaBehaviour>();
            // FindObjectsOfType returns an empty array rather than null when no boxes exist, so
            // with zero boxes the old file is deleted, and the next load restores none.
            if (casesBehaviours.Length > 0)
            {
                for (int index = 0; index < casesBehaviours.Length; index++)
                {
                    SaveData saveData = new SaveData();
                    // Every array is sized by the number of boxes found. For example, with three
                    // boxes each array has length 3 and the third box fills slot 2 of each one.
                    SaveDataList list = new SaveDataList
                    {
                        spawned = new bool[casesBehaviours.Length],
                        nummanzanas = new int[casesBehaviours.Length],
                        posX = new float[casesBehaviours.Length],
                        posY = new float[casesBehaviours.Length],
                        posZ = new float[casesBehaviours.Length],
                        rotX = new float[casesBehaviours.Length],
                        rotY = new float[casesBehaviours.Length],
                        rotZ = new float[casesBehaviours.Length],
                        tienecaja = tienecaja
                    };

                    // Each index i must fill the same slot in every parallel array, because Load
                    // rebuilds box i from posX[i], posY[i], posZ[i] and the matching rotation and
                    // count.
                    for (int i = 0; i < list.spawned.Length; i++)
                    {
                        list.spawned[i] = casesBehaviours[i].spawneado;
                        list.nummanzanas[i] = casesBehaviours[i].nummanzanas;

                        list.posY[i] = casesBehaviours[i].transform.position.y;
                        list.posZ[i] = casesBehaviours[i].transform.position.z;
                        list.rotX[i] = casesBehaviours[i].transform.rotation.eulerAngles.x;
                        list.rotY[i] = casesBehaviours[i].transform.rotation.eulerAngles.y;
                        list.rotZ[i] = casesBehaviours[i].transform.rotation.eulerAngles.z;
                        list.posX[i] = casesBehaviours[i].transform.position.x;
                        // tienecaja belongs to the stand, not to a box, so each pass writes the
                        // same value.
                        list.tienecaja = tienecaja;
                    }

                    saveData.save.Add(list);
                    // The file name must match the one Load reads and the one SaveFilePathcase
                    // builds for deletion.
                    SaveLoad.SerializeSaveFile(NewJob.Instance, saveData, "apple-case.save");
                }
            }
            else if (File.Exists(SaveFilePathcase))
            {
                File.Delete(SaveFilePathcase);
            }
        }

        /// <summary>
        /// Full path of the save file, built from NewJob.configPath and the same name passed to
        /// SerializeSaveFile and DeserializeSaveFile; Save uses it only to delete the file.
        /// </summary>
        public static string SaveFilePathcase
        {
            get
            {
                return Path.Combine(NewJob.configPath, "apple-case.save");
            }
        }

        /// <summary>
        /// When deserialization yields null, nothing is spawned and tienecaja keeps its current
        /// value. Otherwise only the first SaveDataList is read, and the box count comes from its
        /// spawned array, so every other array must be at least that long.
        /// </summary>
        private void Load()
        {
            SaveData saveData = SaveLoad.DeserializeSaveFile<SaveData>(NewJob.Instance, "apple-case.save");
            if (saveData != null)
            {
                GameObject[] cases = new GameObject[saveData.save[0].spawned.Length];

                for (int index = 0; index < cases.Length; index++)
                {
                    // Each box is a new cajamanzana instance with a fresh CajaManzanaBehaviour;
                    // its spawneado flag, apple count, position and Euler rotation are then copied
                    // from slot index.
                    CajaManzanaBehaviour cajaManzanaBehaviour = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("cajamanzana")).AddComponent<CajaManzanaBehaviour>();
                    cases[index] = cajaManzanaBehaviour.gameObject;
                    cases[index].GetComponent<CajaManzanaBehaviour>().spawneado = saveData.save[0].spawned[index];
                    cases[index].GetComponent<CajaManzanaBehaviour>().nummanzanas = saveData.save[0].nummanzanas[index];
                    cases[index].transform.position = new Vector3(saveData.save[0].posX[index], saveData.save[0].posY[index], saveData.save[0].posZ[index]);
                    cases[index].transform.eulerAngles = new Vector3(saveData.save[0].rotX[index], saveData.save[0].rotY[index], saveData.save[0].rotZ[index]);
                }

                // Restoring tienecaja keeps the display stack and the 10-box limit in line with
                // the boxes just respawned.
                tienecaja = saveData.save[0].tienecaja;
            }
        }

        /// <summary>
        /// Each Play coroutine sets the subtitle, waits for its clip's length and then clears the
        /// text. If two overlap, the first to finish blanks whatever subtitle is showing at that
        /// moment.
        /// </summary>
        private IEnumerator Playhalla()
        {
            m_guiSubtitleString.text = "I haven´t slept for three weeks because of night frost warning! Damn apples going bad!";
            yield return new WaitForSeconds(halla.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playhit1()
        {
            m_guiSubtitleString.text = "Damn it will be dark before this field is done!";
            yield return new WaitForSeconds(hit1.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playhit2()
        {
            m_guiSubtitleString.text = "Damn those apples will go rotten before you finish that job!";
            yield return new WaitForSeconds(hit2.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playhit3()
        {
            m_guiSubtitleString.text = "Damn, my mother who had fatality would have picked four boxes in same time you pick one!";
            yield return new WaitForSeconds(hit3.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playmak1()
        {
            m_guiSubtitleString.text = "I almost forgot that i need pay to you as well, damn.";
            yield return new WaitForSeconds(mak1.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playmak2()
        {
            m_guiSubtitleString.text = "Money dishes! Good thing i can pay in dark without you having to pay taxes!";
            yield return new WaitForSeconds(mak2.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playmak3()
        {
            m_guiSubtitleString.text = "Getting bored already? Well , have some little candy money.";
            yield return new WaitForSeconds(mak3.length);
            m_guiSubtitleString.text = "";
        }

        private IEnumerator Playvaaja()
        {
            m_guiSubtitleString.text = "Bring only completely full boxes!";
            yield return new WaitForSeconds(vaaja.length);
            m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Public entry point that plays the vaaja line at the vendor and shows its subtitle.
        /// PlayClipAtPoint creates a temporary source, so this line does not replace the clip on
        /// vozhombre.
        /// </summary>
        public void Playhalla2()
        {
            AudioSource.PlayClipAtPoint(vaaja, hombreclone.transform.position);
            this.StartCoroutine(Playvaaja());
        }

        /// <summary>
        /// Timed chatter that runs only while at least one empty box is out; Update calls it
        /// whether or not the store is open. Example: at 60 fps, tiempospeak passes 40 after about
        /// 2400 frames. A line from 1 to 4 is then picked and plays on vozhombre, its subtitle
        /// shows only if the main camera is within 40 units, and the timer restarts at zero.
        /// </summary>
        private void Voces()
        {
            if (tienecaja >= 1)
            {
                // Distance is measured from the stand root that holds vozhombre, not from the
                // vendor clone.
                float distance = Vector3.Distance(vozhombre.transform.position, Camera.main.transform.position);
                tiempospeak += Time.deltaTime;

                if (tiempospeak > 40)
                {
                    // Random.Range with int arguments excludes the upper bound, so random2 is 1 to
                    // 4 and every value picks one of the four clips.
                    random2 = UnityEngine.Random.Range(1, 5);
                    if (random2 == 1)
                    {
                        vozhombre.clip = hit1;
                        vozhombre.Play();
                        if (distance < 40)
                        {
                            this.StartCoroutine(Playhit1());
                        }
                    }
                    else if (random2 == 2)
                    {
                        vozhombre.clip = hit2;
                        vozhombre.Play();
                        if (distance < 40)
                        {
                            this.StartCoroutine(Playhit2());
                        }
                    }
                    else if (random2 == 3)
                    {
                        vozhombre.clip = hit3;
                        vozhombre.Play();
                        if (distance < 40)
                        {
                            this.StartCoroutine(Playhit3());
                        }
                    }
                    else if (random2 == 4)
                    {
                        vozhombre.clip = halla;
                        vozhombre.Play();
                        if (distance < 40)
                        {
                            this.StartCoroutine(Playhalla());
                        }
                    }

                    tiempospeak = 0;
                }
            }
            else
            {
                // Resetting while no box is out means the first line comes a full 40 seconds after
                // a box is taken.
                tiempospeak = 0;
            }
        }

        /// <summary>
        /// Order matters here. abierto is refreshed before the open and closed blocks run, and the
        /// respawn step runs before the switch, so the switch can re-hide boxes already taken on
        /// the same frame.
        /// </summary>
        private void Update()
        {
            Voces();

            if (register.GetComponent<PlayMakerFSM>().FsmVariables.FindFsmBool("StoreOpen").Value)
            {
                abierto = true;
            }
            else
            {
                abierto = false;
            }

            if (abierto)
            {
                hombreclone.SetActive(true);

                // respawnitems is true only on the first open frame after a closed frame. It
                // re-activates every prop and the box trigger once, then clears itself.
                if (respawnitems == true)
                {
                    caja2.SetActive(true);
                    caja3.SetActive(true);
                    caja4.SetActive(true);
                    caja5.SetActive(true);
                    caja6.SetActive(true);
                    caja8.SetActive(true);
                    caja9.SetActive(true);
                    caja10.SetActive(true);
                    caja11.SetActive(true);
                    caja12.SetActive(true);
                    cajallena1.SetActive(true);
                    cajallena2.SetActive(true);
                    cajallena3.SetActive(true);
                    cajallena4.SetActive(true);

                    triggercajas.enabled = true;
                    respawnitems = false;
                }

                // Casts a ray from the mouse position through the main camera, reaching 1.5 units;
                // every collider hit is passed to both handlers, which each check whether it is
                // their own object.
                foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1.5f))
                {
                    RayCajas(hit);
                    RayDinero(hit);
                }

                // Together these two checks show the money object exactly when either delivered
                // counter is at least 1; zero or negative counts hide it.
                if (cajasllenasmetidas <= 0 && cajasllenasmetidasenotra <= 0)
                {
                    dinerillo.SetActive(false);
                }

                if (cajasllenasmetidas >= 1 || cajasllenasmetidasenotra >= 1)
                {
                    dinerillo.SetActive(true);
                }

                // Daily limit: for example, 8 paid boxes plus a payout of 3 gives 11, so hoynomas
                // turns true and RayCajas stops until the store closes.
                if (cajasllenasvendidas <= 9)
                {
                    hoynomas = false;
                }

                if (cajasllenasvendidas >= 10)
                {
                    hoynomas = true;
                }

                // Case n hides the first n display boxes in the order caja2, caja3 … caja12 and
                // shows the rest. For example, tienecaja 3 hides caja2, caja3 and caja4 and leaves
                // seven visible. Values outside 0 to 10 reach default, which returns from Update
                // and leaves the stack as it was.
                switch (tienecaja)
                {
                    case 0:
                        caja2.SetActive(true);
                        caja3.SetActive(true);
                        caja4.SetActive(true);
                        caja5.SetActive(true);
                        caja6.SetActive(true);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 1:
                        caja2.SetActive(false);
                        caja3.SetActive(true);
                        caja4.SetActive(true);
                        caja5.SetActive(true);
                        caja6.SetActive(true);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 2:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(true);
                        caja5.SetActive(true);
                        caja6.SetActive(true);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 3:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(true);
                        caja6.SetActive(true);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 4:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(true);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 5:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(true);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 6:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(false);
                        caja9.SetActive(true);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 7:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(false);
                        caja9.SetActive(false);
                        caja10.SetActive(true);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 8:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(false);
                        caja9.SetActive(false);
                        caja10.SetActive(false);
                        caja11.SetActive(true);
                        caja12.SetActive(true);
                        break;

                    case 9:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(false);
                        caja9.SetActive(false);
                        caja10.SetActive(false);
                        caja11.SetActive(false);
                        caja12.SetActive(true);
                        break;

                    case 10:
                        caja2.SetActive(false);
                        caja3.SetActive(false);
                        caja4.SetActive(false);
                        caja5.SetActive(false);
                        caja6.SetActive(false);
                        caja8.SetActive(false);
                        caja9.SetActive(false);
                        caja10.SetActive(false);
                        caja11.SetActive(false);
                        caja12.SetActive(false);
                        break;

                    default:
                        return;
                }
            }

            // Closed state: everything is hidden, respawnitems is set for the next opening, and
            // the daily paid count is reset. tienecaja, acumulado and both delivered counters are
            // kept, so taken boxes and unpaid money carry over to the next opening.
            if (!abierto)
            {
                caja2.SetActive(false);
                caja3.SetActive(false);
                caja4.SetActive(false);
                caja5.SetActive(false);
                caja6.SetActive(false);
                caja8.SetActive(false);
                caja9.SetActive(false);
                caja10.SetActive(false);
                caja11.SetActive(false);
                caja12.SetActive(false);
                cajallena1.SetActive(false);
                cajallena2.SetActive(false);
                cajallena3.SetActive(false);
                cajallena4.SetActive(false);

                triggercajas.enabled = false;
                hombreclone.SetActive(false);
                dinerillo.SetActive(false);
                respawnitems = true;
                cajasllenasvendidas = 0;
            }
        }

        /// <summary>
        /// Handles the money object: hovering shows the amount owed, and a click plays a random
        /// payment line and then pays out.
        /// </summary>
        private void RayDinero(RaycastHit hit)
        {
            if (hit.collider.gameObject == dinerillo)
            {
                m_guiUseBool.Value = true;
                // Format "F" uses two decimals by default with the current culture's separator, so
                // 150 shows as "150.00 MK".
                m_guiInteractString.Value = acumulado.ToString("F") + " MK";

                if (Input.GetMouseButtonDown(0))
                {
                    // Range(1, 4) yields 1, 2 or 3, one value for each of the three payment lines.
                    random = UnityEngine.Random.Range(1, 4);
                    if (random == 1)
                    {
                        AudioSource.PlayClipAtPoint(mak1, hombreclone.transform.position);
                        this.StartCoroutine(Playmak1());
                    }
                    else if (random == 2)
                    {
                        AudioSource.PlayClipAtPoint(mak2, hombreclone.transform.position);
                        this.StartCoroutine(Playmak2());
                    }
                    else if (random == 3)
                    {
                        AudioSource.PlayClipAtPoint(mak3, hombreclone.transform.position);
                        this.StartCoroutine(Playmak3());
                    }

                    // Only counts 1 to 10 pay out. Each branch adds acumulado to PlayerMoney, adds
                    // that many boxes to cajasllenasvendidas and zeroes both values, so no later
                    // branch in the chain matches. Example: with 3 delivered and acumulado at 150,
                    // PlayerMoney gains 150 and cajasllenasvendidas rises by 3.
                    if (cajasllenasmetidas == 1)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 1;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 2)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 2;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 3)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 3;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 4)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 4;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 5)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 5;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 6)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 6;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }

                    if (cajasllenasmetidas == 7)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 7;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 8)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 8;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 9)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 9;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }
                    if (cajasllenasmetidas == 10)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        cajasllenasvendidas = cajasllenasvendidas + 10;
                        acumulado = 0;
                        cajasllenasmetidas = 0;
                    }

                    Base2Behaviour base2 = FindObjectOfType<Base2Behaviour>();
                    // base2 is only dereferenced inside these branches, so a scene without a
                    // Base2Behaviour works as long as cajasllenasmetidasenotra stays zero.
                    if (cajasllenasmetidasenotra == 1)
                    {
                        // Boxes counted in cajasllenasmetidasenotra are added to
                        // base2.cajasllenasvendidas, not to this stand's paid count; the payment
                        // and reset follow the same pattern as the branches above.
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 1;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 2)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 2;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 3)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 3;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 4)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 4;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 5)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 5;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 6)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 6;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }

                    if (cajasllenasmetidasenotra == 7)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 7;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 8)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 8;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 9)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 9;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                    if (cajasllenasmetidasenotra == 10)
                    {
                        FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney").Value += acumulado;
                        base2.cajasllenasvendidas = base2.cajasllenasvendidas + 10;
                        acumulado = 0;
                        cajasllenasmetidasenotra = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Hands out one empty box per click while the box trigger is hit, the daily limit has not
        /// been reached and fewer than 10 boxes are out. The cap keeps tienecaja inside the cases
        /// of Update's switch. Example: at 9, a click spawns the tenth box at posicajas and sets
        /// tienecaja to 10, which hides the whole stack, and later clicks are ignored.
        /// </summary>
        private void RayCajas(RaycastHit hit)
        {
            if (hit.collider == triggercajas && !hoynomas && tienecaja < 10)
            {
                m_guiUseBool.Value = true;

                if (Input.GetMouseButtonDown(0))
                {
                    CajaManzanaBehaviour cajam1 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("cajamanzana")).AddComponent<CajaManzanaBehaviour>();
                    cajam1.transform.position = posicajas.position;
                    // A new box starts not full, with zero apples.
                    cajam1.llena = false;
                    cajam1.nummanzanas = 0;

                    tienecaja = tienecaja + 1;
                }
            }
        }

        /// <summary>
        /// Wrapper serialized to apple-case.save; Save adds one SaveDataList to it, and Load reads
        /// only save[0].
        /// </summary>
        public class SaveData
        {
            public List<SaveDataList> save = new List<SaveDataList>();
        }

        /// <summary>
        /// Parallel arrays indexed by box, plus the stand-wide tienecaja; position and Euler
        /// rotation are stored as one float per axis.
        /// </summary>
        public class SaveDataList
        {
            public bool[] spawned;
            public int[] nummanzanas;
            public int tienecaja;

            public float[] posX;
            public float[] posY;
            public float[] posZ;
            public float[] rotX;
            public float[] rotY;
            public float[] rotZ;
        }
    }
}

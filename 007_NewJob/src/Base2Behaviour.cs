/*
 * Runs a second fruit-picking job at a fixed site. On start it places the office object, spawns
 * ten trees and a clone of the strawberry field's worker, and restores saved crates. Each frame
 * Update reads the store register's StoreOpen flag. While the store is open it shows the worker, a
 * stack of spare crates that shrinks as tienecaja grows, and a money pile while full crates await
 * payment; while it is closed it hides them all and resets the daily sale count. Mouse raycasts go
 * to RayCajas, which hands out empty crates, and RayDinero, which pays acumulado into the global
 * PlayerMoney. Voces plays a random worker line every 40 seconds while crates are out, and Save
 * and Load keep each active CajaManzana2Behaviour crate in one save file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MSCLoader;
using HutongGames.PlayMaker;

namespace NewJob{
    public class Base2Behaviour : MonoBehaviour
    {
            public float preciocaja= 50f;
            /// <summary>
            /// The ten spare crates on the office stack, hidden in order from caja2 to caja12 as
            /// tienecaja counts up.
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
            /// Spawn point for every crate handed out by RayCajas.
            /// </summary>
            Transform posicajas;
            /// <summary>
            /// Collider the player clicks to take a crate; it is disabled while the store is closed
            /// and re-enabled on the first open frame.
            /// </summary>
            Collider triggercajas;
            /// <summary>
            /// Money pile shown while any full crates are waiting for payment; clicking it runs the
            /// payout in RayDinero.
            /// </summary>
            GameObject dinerillo;
            /// <summary>
            /// Four crate objects, apple_box13 to apple_box16, that are switched only by the open
            /// and close logic and never by tienecaja.
            /// </summary>
            GameObject cajallena1;
            GameObject cajallena2;
            GameObject cajallena3;
            GameObject cajallena4;
             /// <summary>
             /// Ten trees spawned from the same bundle asset, each with an Arbol2Behaviour added in
             /// Start.
             /// </summary>
             Arbol2Behaviour mangrovetree1;
             Arbol2Behaviour mangrovetree2;
             Arbol2Behaviour mangrovetree3;
             Arbol2Behaviour mangrovetree4;
             Arbol2Behaviour mangrovetree5;
             Arbol2Behaviour mangrovetree6;
             Arbol2Behaviour mangrovetree7;
             Arbol2Behaviour mangrovetree8;
             Arbol2Behaviour mangrovetree9;
             Arbol2Behaviour mangrovetree10;

            /// <summary>
            /// Child of this object that Start moves to a fixed world position; every other scene
            /// piece of the site is looked up beneath it.
            /// </summary>
            public GameObject oficinamanzana;
            GameObject triggerraincaseta;
            /// <summary>
            /// Source object that is cloned into hombreclone; the clone is shown only while the
            /// store is open.
            /// </summary>
            GameObject hombre;
            GameObject hombreclone;
            /// <summary>
            /// Full crates delivered here and waiting for payment; this class only reads it and
            /// zeroes it on payout, and any value above zero shows the money pile.
            /// </summary>
            public int cajasllenasmetidas;
            /// <summary>
            /// Works like cajasllenasmetidas, but on payout the crates are credited to
            /// BaseBehaviour's cajasllenasvendidas instead of this one.
            /// </summary>
            public int cajasllenasmetidasenotra;
            /// <summary>
            /// Crates paid for since the store last opened; at 10 or more hoynomas blocks new
            /// crates, and the closed branch resets it to 0.
            /// </summary>
            public int cajasllenasvendidas;
            private FsmBool m_guiUseBool;
            /// <summary>
            /// Number of empty crates handed out. RayCajas keeps it between 0 and 10. It drives the
            /// visible stack and the worker's idle lines, and it is saved and loaded with the
            /// crates.
            /// </summary>
            public int tienecaja;
            private FsmString m_guiInteractString;
            private TextMesh m_guiSubtitleString;
            /// <summary>
            /// Money owed for delivered crates, shown on hover and added to PlayerMoney on click;
            /// this class never raises it, it only pays it out and zeroes it.
            /// </summary>
            public float acumulado;
            private float[] tiempo;
            /// <summary>
            /// Seconds since the worker last spoke; Voces resets it after each line and whenever no
            /// crate is out.
            /// </summary>
            public float tiempospeak;
             /// <summary>
             /// Recomputed on every open frame from cajasllenasvendidas.
             /// </summary>
             public bool hoynomas;
            /// <summary>
            /// Copy of the register's StoreOpen flag, refreshed at the top of every Update.
            /// </summary>
            public bool abierto;
            /// <summary>
            /// Set on every closed frame. The first open frame then re-enables every stack crate,
            /// the four cajallena objects and the trigger, and clears it.
            /// </summary>
            public bool respawnitems;
            
            
            /// <summary>
            /// FSM fetched from the strawberry field's LOD object in Start.
            /// </summary>
            PlayMakerFSM fresas;

            /// <summary>
            /// These clips are taken from existing MasterAudio sources so the cloned worker reuses
            /// them. The hit and halla clips are idle remarks, the mak clips are payout remarks,
            /// and vaaja goes with the full-boxes-only subtitle.
            /// </summary>
            AudioClip hit1;
            AudioClip hit2;
            AudioClip hit3;
            AudioClip mak1;
            AudioClip mak2;
            AudioClip mak3;
            AudioClip vaaja;
            AudioClip halla;
            /// <summary>
            /// AudioSource on the office object that plays the idle lines; payout lines use
            /// PlayClipAtPoint at the worker instead.
            /// </summary>
            AudioSource vozhombre;
            /// <summary>
            /// Last random picks: random chooses among three payout lines and random2 among four
            /// idle lines.
            /// </summary>
            public int random;
            public int random2;
			/// <summary>
			/// Store cash register whose PlayMakerFSM holds StoreOpen; that flag gates nearly
			/// everything in Update.
			/// </summary>
			GameObject register;
            GameObject triggercajallena;
            /// <summary>
            /// Last crate spawned by RayCajas; Load uses its own local variable of the same name.
            /// </summary>
            CajaManzana2Behaviour c1;

        /// <summary>
        /// Places the site and caches scene references. Load is called last. If any child or scene
        /// object looked up earlier is missing, an earlier line throws and Load never runs.
        /// </summary>
        void Start()
        {
            // FindChild returns null for a missing name, and the .gameObject access then throws,
            // so the office object must contain each child named in this method.
            oficinamanzana = transform.FindChild("oficinamanzana").gameObject;
            oficinamanzana.transform.position = new Vector3 (1594.249f, 6.22f, 648.1978f);
            oficinamanzana.transform.eulerAngles = new Vector3 (0f, 70f, 0f);

            // MyTriggerCallback is attached to the full-crate trigger here; its reaction to
            // contact lives in that class.
            triggercajallena= oficinamanzana.transform.FindChild("triggercajallena").gameObject;
            triggercajallena.AddComponent<MyTriggerCallback>();
            
            // Each tree is a new instance of the same bundle asset at a hard-coded world position
            // with zero rotation; only the x, y and z values differ between the ten.
            mangrovetree1 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree1.transform.position = new Vector3 (1600.2494f, 5.3f, 650.1978f);
            mangrovetree1.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree2 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree2.transform.position = new Vector3 (1599.2494f, 5.3f, 640.1978f);
            mangrovetree2.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree3 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree3.transform.position = new Vector3 (1612.2494f, 5.1f, 645.1978f);
            mangrovetree3.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree4 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree4.transform.position = new Vector3 (1605.2494f, 5.3f, 645.1978f);
            mangrovetree4.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree5 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree5.transform.position = new Vector3 (1615.2494f, 5.3f, 650.1978f);
            mangrovetree5.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree6 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree6.transform.position = new Vector3 (1608.2494f, 4.8f, 635.1978f);
            mangrovetree6.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree7 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree7.transform.position = new Vector3 (1620.2494f, 5.1f, 640.1978f);
            mangrovetree7.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
			
			mangrovetree8 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree8.transform.position = new Vector3 (1610.2494f, 5.1f, 645.1978f);
            mangrovetree8.transform.eulerAngles = new Vector3 (0f, 0f, 0f);

            mangrovetree9 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree9.transform.position = new Vector3 (1599.2494f, 5.3f, 655.1978f);
            mangrovetree9.transform.eulerAngles = new Vector3 (0f, 0f, 0f);

            mangrovetree10 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("mangrovetreenaranja")).AddComponent<Arbol2Behaviour>();
            mangrovetree10.transform.position = new Vector3 (1609.2494f, 5.3f, 650.1978f);
            mangrovetree10.transform.eulerAngles = new Vector3 (0f, 0f, 0f);

            // apple_box7 is not looked up; the stack is boxes 2 to 6 and 8 to 12.
            caja2 = oficinamanzana.transform.FindChild("apple_box2").gameObject;
            caja3 = oficinamanzana.transform.FindChild("apple_box3").gameObject;
            caja4 = oficinamanzana.transform.FindChild("apple_box4").gameObject;
            caja5 = oficinamanzana.transform.FindChild("apple_box5").gameObject;
            caja6 = oficinamanzana.transform.FindChild("apple_box6").gameObject;
            caja8 = oficinamanzana.transform.FindChild("apple_box8").gameObject;
            caja9 = oficinamanzana.transform.FindChild("apple_box9").gameObject;
            caja10 = oficinamanzana.transform.FindChild("apple_box10").gameObject;
            caja11 = oficinamanzana.transform.FindChild("apple_box11").gameObject;
            caja12 = oficinamanzana.transform.FindChild("apple_box12").gameObject;
            triggercajas = oficinamanzana.transform.FindChild("triggercajas").gameObject.GetComponent<Collider>();
            // These four are kept apart from the stack and are not tied to tienecaja.
            cajallena1 = oficinamanzana.transform.FindChild("apple_box13").gameObject;
            cajallena2 = oficinamanzana.transform.FindChild("apple_box14").gameObject;
            cajallena3 = oficinamanzana.transform.FindChild("apple_box15").gameObject;
            cajallena4 = oficinamanzana.transform.FindChild("apple_box16").gameObject;
            posicajas = oficinamanzana.transform.FindChild("posicajas").gameObject.transform;
           
            triggerraincaseta = oficinamanzana.transform.FindChild("triggerraincaseta").gameObject;
            triggerraincaseta.layer = LayerMask.NameToLayer("NoRain");

            dinerillo = oficinamanzana.transform.FindChild("Dinerillo").gameObject;

            // Global PlayMaker variables shared with the game's UI: GUIinteraction holds the hover
            // text, and GUIuse is set true while a clickable object here is under the cursor.
            m_guiInteractString = PlayMakerGlobals.Instance.Variables.FindFsmString("GUIinteraction");
            // Subtitle TextMesh that every Play coroutine writes to and then clears.
            m_guiSubtitleString = GameObject.Find("GUI/Indicators/Subtitles").GetComponent<TextMesh>();
            m_guiUseBool = PlayMakerGlobals.Instance.Variables.FindFsmBool("GUIuse");

            tiempo = new float[20];
            for (int i = 0; i < tiempo.Length; i++)
            {
                tiempo[i] = 0;
            }
            
            fresas = GameObject.Find("JOBS/StrawberryField/LOD").gameObject.GetComponent<PlayMakerFSM>();

            // Instantiate copies the Berryman object with its children and components. The copy is
            // renamed, parented under the office and given a local offset, so it stays in place
            // relative to the office.
            hombre= GameObject.Find ("JOBS/StrawberryField/LOD/Functions/Berryman").gameObject;
            hombreclone= Instantiate (hombre);
            hombreclone.name = "Appleman";
            hombreclone.transform.SetParent(oficinamanzana.transform);
            hombreclone.transform.localPosition = new Vector3(0.5f,-2.1f,-0.4f);
            hombreclone.transform.localEulerAngles = new Vector3(0f, 150.0001f, 0f);
            // Each GameObject.Find path must exist when Start runs, or the chained GetComponent
            // call throws.
            halla  = GameObject.Find("MasterAudio/Berryman/halla").gameObject.GetComponent<AudioSource>().clip;
            hit1  = GameObject.Find("MasterAudio/Berryman/hitaus1").gameObject.GetComponent<AudioSource>().clip;
            hit2  = GameObject.Find("MasterAudio/Berryman/hitaus2").gameObject.GetComponent<AudioSource>().clip;
            hit3  = GameObject.Find("MasterAudio/Berryman/hitaus3").gameObject.GetComponent<AudioSource>().clip;
            mak1  = GameObject.Find("MasterAudio/Berryman/maksu1").gameObject.GetComponent<AudioSource>().clip;
            mak2  = GameObject.Find("MasterAudio/Berryman/maksu2").gameObject.GetComponent<AudioSource>().clip;
            mak3  = GameObject.Find("MasterAudio/Berryman/maksu3").gameObject.GetComponent<AudioSource>().clip;
            vaaja = GameObject.Find("MasterAudio/Berryman/vajaa_laatikko").gameObject.GetComponent<AudioSource>().clip;
            vozhombre = oficinamanzana.GetComponent<AudioSource>();
            register = GameObject.Find ("STORE/StoreCashRegister/Register").gameObject;
            Load ();
        }

        //SAVE AND LOAD

        public class SaveData
            {
            /// <summary>
            /// Load reads only the first entry, and Save builds a new SaveData each pass with a
            /// single entry.
            /// </summary>
            public List<SaveDataList> save = new List<SaveDataList>();
            }

        /// <summary>
        /// Holds one snapshot of all crates as parallel arrays. Index i of every array describes
        /// the same crate, so all arrays must have equal length. Rotations are stored as Euler
        /// angles in degrees.
        /// </summary>
        public class SaveDataList
            {
            public bool[] spawned;
            public int[] nummanzanas;
            public float[] posX;
            public float[] posY;
            public float[] posZ;
            public float[] rotX;
            public float[] rotY;
            public float[] rotZ;
            /// <summary>
            /// Stored once per snapshot; Save also assigns it inside the per-crate loop with the
            /// same value.
            /// </summary>
            public int tienecaja;
            }

        

        /// <summary>
        /// Collects each active CajaManzana2Behaviour and writes their state to apple2-case.save
        /// through SaveLoad; if none are found it deletes that file instead. Each pass of the outer
        /// loop builds a fresh snapshot of all crates and serializes it under the same name, so the
        /// final file holds one snapshot. Example: three crates give arrays of length 3 inside a
        /// single SaveDataList.
        /// </summary>
        public void Save()
        {
                CajaManzana2Behaviour[] values = FindObjectsOfType<CajaManzana2Behaviour>();
                if (values.Length > 0)
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                    // Because SaveData is new on each pass, entries never pile up in the file, and
                    // save[0] stays the only snapshot Load reads.
                    SaveData saved = new SaveData();
                    SaveDataList azul = new SaveDataList
                    {
                        spawned = new bool[values.Length],
                        nummanzanas = new int[values.Length],
                        posX = new float[values.Length],
                        posY = new float[values.Length],
                        posZ = new float[values.Length],
                        rotX = new float[values.Length],
                        rotY = new float[values.Length],
                        rotZ = new float[values.Length],
                        tienecaja = tienecaja,
                    };

                    // The inner loop walks every crate by index i, regardless of the outer index
                    // j.
                    for (int i = 0; i < azul.spawned.Length; i++)
                    {
                        azul.spawned[i] = values[i].spawneado;
                        azul.nummanzanas[i] = values[i].nummanzanas;
                        azul.posY[i] = values[i].transform.position.y;
                        azul.posZ[i] = values[i].transform.position.z;
                        azul.rotX[i] = values[i].transform.rotation.eulerAngles.x;
                        azul.rotY[i] = values[i].transform.rotation.eulerAngles.y;
                        azul.rotZ[i] = values[i].transform.rotation.eulerAngles.z;
                        azul.posX[i] = values[i].transform.position.x;
                        azul.tienecaja = tienecaja;
                    }

                    saved.save.Add(azul);
                    // NewJob.Instance identifies the mod to SaveLoad; Load passes the same file
                    // name to read this back.
                    SaveLoad.SerializeSaveFile(NewJob.Instance, saved, "apple2-case.save");
                    }
                }
            else
            {
                if (File.Exists(SaveFilePathcase))
                {
                    File.Delete(SaveFilePathcase);
                }
            }
        }
        

        /// <summary>
        /// Full path built from NewJob.configPath and the same file name that Save and Load use.
        /// </summary>
        public static string SaveFilePathcase
        {
            get { return Path.Combine(NewJob.configPath, "apple2-case.save"); }
        }

        /// <summary>
        /// Rebuilds crates from the first snapshot. It creates one new crate per entry, copies
        /// spawneado, nummanzanas, position and rotation back, then restores tienecaja. When the
        /// deserialized result is null, no crates are created and tienecaja keeps its current
        /// value.
        /// </summary>
        void Load()
        {
            SaveData saved = SaveLoad.DeserializeSaveFile<SaveData>(NewJob.Instance, "apple2-case.save");
            if (saved != null)
            {
                // The length comes from spawned, and every other array is indexed with the same i,
                // so each must be at least that long.
                GameObject[] cajaloco = new GameObject[saved.save[0].spawned.Length];
                for (int i = 0; i < cajaloco.Length; i++)
                {
                    // Each restored crate is a fresh instance of the bundle asset with a new
                    // CajaManzana2Behaviour, the same way RayCajas builds new crates.
                    CajaManzana2Behaviour c1 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("cajanaranja")).AddComponent<CajaManzana2Behaviour>();
                    cajaloco[i] = c1.gameObject;
                    cajaloco[i].GetComponent<CajaManzana2Behaviour>().spawneado = saved.save[0].spawned[i];
                    cajaloco[i].GetComponent<CajaManzana2Behaviour>().nummanzanas = saved.save[0].nummanzanas[i];
                    cajaloco[i].transform.position = new Vector3(saved.save[0].posX[i], saved.save[0].posY[i], saved.save[0].posZ[i]);
                    // Assigning eulerAngles applies the saved degrees, which Save read from
                    // rotation.eulerAngles.
                    cajaloco[i].transform.eulerAngles = new Vector3(saved.save[0].rotX[i], saved.save[0].rotY[i], saved.save[0].rotZ[i]);
                }
                tienecaja = saved.save[0].tienecaja;
            }
        }







        /// <summary>
        /// Shows the subtitle for as long as the clip lasts, then clears it. The caller starts the
        /// audio; this coroutine only handles the text. If another line's coroutine starts
        /// meanwhile, whichever finishes first clears the shared subtitle.
        /// </summary>
        private System.Collections.IEnumerator Playhalla()
        {

            m_guiSubtitleString.text = "I haven´t slept for three weeks because of night frost warning! Damn apples going bad!";
		    yield return new WaitForSeconds(halla.length);
		    m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Same pattern as Playhalla, timed to the length of hit1.
        /// </summary>
        private System.Collections.IEnumerator Playhit1()
        {

            m_guiSubtitleString.text = "Damn it will be dark before this field is done!";
		    yield return new WaitForSeconds(hit1.length);
		    m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Same pattern, timed to the length of hit2.
        /// </summary>
        private System.Collections.IEnumerator Playhit2()
        {
            

            m_guiSubtitleString.text = "Damn those apples will go rotten before you finish that job!";
		    yield return new WaitForSeconds(hit2.length);
		    m_guiSubtitleString.text = "";
        }
        /// <summary>
        /// Same pattern, timed to the length of hit3.
        /// </summary>
        private System.Collections.IEnumerator Playhit3()
        {


            m_guiSubtitleString.text = "Damn, my mother who had fatality would have picked four boxes in same time you pick one!";
		    yield return new WaitForSeconds(hit3.length);
		    m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Payout remark subtitle, timed to the length of mak1.
        /// </summary>
        private System.Collections.IEnumerator Playmak1()
        {
            
            m_guiSubtitleString.text = "I almost forgot that i need pay to you as well, damn.";
		    yield return new WaitForSeconds(mak1.length);
		    m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Payout remark subtitle, timed to the length of mak2.
        /// </summary>
        private System.Collections.IEnumerator Playmak2()
        {
            
             m_guiSubtitleString.text = "Money dishes! Good thing i can pay in dark without you having to pay taxes!";
		    yield return new WaitForSeconds(mak2.length);
		    m_guiSubtitleString.text = "";
        }
        /// <summary>
        /// Payout remark subtitle, timed to the length of mak3.
        /// </summary>
        private System.Collections.IEnumerator Playmak3()
        {
            
          
            m_guiSubtitleString.text = "Getting bored already? Well , have some little candy money.";
            yield return new WaitForSeconds(mak3.length);
            m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Full-boxes-only subtitle, timed to the length of vaaja; started by Playhalla2.
        /// </summary>
        private System.Collections.IEnumerator Playvaaja()
        {

            
            m_guiSubtitleString.text = "Bring only completely full boxes!";
            yield return new WaitForSeconds(vaaja.length);
            m_guiSubtitleString.text = "";
        }

        /// <summary>
        /// Plays the full-boxes-only line at the worker's position along with its subtitle; unlike
        /// Voces, it shows the text at any distance.
        /// </summary>
        public void Playhalla2()
		{
			AudioSource.PlayClipAtPoint (vaaja, hombreclone.transform.position);
			StartCoroutine(Playvaaja());
		}



        /// <summary>
        /// Idle chatter timer. While at least one crate is out, tiempospeak grows by frame time,
        /// and after 40 seconds one of four lines plays on vozhombre. The audio always plays, but
        /// the subtitle appears only when the main camera is within 40 units. Example: at 60 frames
        /// per second a line comes about every 2,400 frames; with tienecaja at 0 the timer stays at
        /// 0.
        /// </summary>
        void Voces ()
        {
            // The distance is measured on every call, even when no line is due.
            float dist = Vector3.Distance(vozhombre.transform.position, Camera.main.transform.position);
            if(tienecaja >=1)
            {
                tiempospeak = tiempospeak + Time.deltaTime;
                if (tiempospeak > 40f)
                {
                    // Integer Random.Range excludes the upper bound, so this yields 1 to 4 and
                    // each of the four branches can be picked.
                    random2 = UnityEngine.Random.Range(1, 5);
                    if (random2 == 1)
                        {
                            vozhombre.clip = hit1;
                            vozhombre.Play();
                            if(dist < 40)
                            StartCoroutine(Playhit1());
                        }

                        else if (random2 == 2)
                        {
                            vozhombre.clip = hit2;
                            vozhombre.Play();
                            if(dist < 40)
                            StartCoroutine(Playhit2());
                        }
                        else if (random2 == 3)
                        {
                            vozhombre.clip = hit3;
                            vozhombre.Play();
                            if(dist < 40)
                            StartCoroutine(Playhit3());
                        }
                        else if (random2 == 4)
                        {
                            vozhombre.clip = halla;
                            vozhombre.Play();
                            if(dist < 40)
                            StartCoroutine(Playhalla());
                        }
                    // Reset after any line so the next one waits a full 40 seconds.
                    tiempospeak = 0;
                }
                
            }
            else
            {
                tiempospeak = 0;
            }
        }





        //UPDATE

        void Update()
        {

          
            // Voces runs before the open check, so its timer keeps advancing while the store is
            // closed and the worker is hidden.
            Voces();
            // The register's FSM and the StoreOpen variable are looked up again on every frame,
            // and the result is copied into abierto.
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


                hombreclone.SetActive (true);
                
                // This is true only after at least one closed frame, so the block runs once per
                // reopening and restores what the closed branch hid.
                if (respawnitems == true)
            {
                caja2.SetActive (true);
                caja3.SetActive (true);
                caja4.SetActive (true);
                caja5.SetActive (true);
                caja6.SetActive (true);
                caja8.SetActive (true);
                caja9.SetActive (true);
                caja10.SetActive (true);
                caja11.SetActive (true);
                caja12.SetActive (true);
                cajallena1.SetActive(true);
                cajallena2.SetActive(true);
                cajallena3.SetActive(true);
                cajallena4.SetActive(true);
                    respawnitems = false;
                     triggercajas.enabled = true;
                    }
                

            


            //RAYCAST
                foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1.5f))
                {
                 // RaycastAll reaches 1.5 units along the cursor ray and returns every hit, and
                 // each hit goes to both handlers, so the trigger and the money pile can each
                 // react to the same click.
                 RayCajas(hit);
                 RayDinero(hit);

                     

                    


                }
//Desactivar dinero
                if (cajasllenasmetidas <= 0 && cajasllenasmetidasenotra <= 0)
                {
                    // This test and the next are exact opposites for integers, so exactly one of
                    // them sets the money pile on each open frame.
                    dinerillo.SetActive(false);
                }
//Activar dinero
                if (cajasllenasmetidas >= 1 || cajasllenasmetidasenotra >= 1)
                {
                    dinerillo.SetActive(true);
                }
                // Example: after ten paid crates cajasllenasvendidas is 10, hoynomas turns true,
                // and RayCajas hands out no more crates until the store closes and the count
                // resets.
                if (cajasllenasvendidas <= 9)
                {
                    hoynomas = false;
                }
                if (cajasllenasvendidas >= 10)
                {
                    hoynomas = true;
                }
                
                // Stack display: the first tienecaja crates from caja2 onward are hidden and the
                // rest are shown. Example: tienecaja 3 hides caja2, caja3 and caja4 and shows
                // caja5 to caja12. A value outside 0 to 10 matches no branch and leaves the stack
                // as an earlier frame set it.
                if (tienecaja == 0)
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
                }
                if (tienecaja == 1)
                {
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

                }
                if (tienecaja == 2)
                {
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
                }
                if (tienecaja == 3)
                {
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
                }            
                if (tienecaja == 4)
                {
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
                }
                if (tienecaja == 5)
                {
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
                }
                if (tienecaja == 6)
                {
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
                }
                if (tienecaja == 7)
                {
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
                }
                if (tienecaja == 8)
                {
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
                }
                if (tienecaja == 9)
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
                    caja12.SetActive(true);
                }
                // At 10 the whole stack is hidden, matching the ten-crate limit in RayCajas.
                if (tienecaja == 10)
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
                }
            
                
            }
            
        
            // Closed state: hides everything the open branch shows, disables the take-crate
            // collider and sets respawnitems. Only cajasllenasvendidas is reset; pending crate
            // counts and acumulado are kept, so the money pile comes back on reopening if payment
            // is still due.
            if (!abierto)
            {
                caja2.SetActive (false);
                caja3.SetActive (false);
                caja4.SetActive (false);
                caja5.SetActive (false);
                caja6.SetActive (false);
                caja8.SetActive (false);
                caja9.SetActive (false);
                caja10.SetActive (false);
                caja11.SetActive (false);
                caja12.SetActive (false);
                cajallena1.SetActive(false);
                cajallena2.SetActive(false);
                cajallena3.SetActive(false);
                cajallena4.SetActive(false);
                triggercajas.enabled = false;
                hombreclone.SetActive (false);
                dinerillo.SetActive (false);
                respawnitems = true;
                cajasllenasvendidas = 0;
            }
        }


        /// <summary>
        /// Handles the money pile. Hovering shows acumulado with the F format, typically two
        /// decimals, so 125.5 reads 125.50 MK. A click plays one of three payment lines and pays
        /// out. Only counts from 1 to 10 pay; a count above 10 falls through every branch, and
        /// nothing is paid or reset.
        /// </summary>
        void RayDinero(RaycastHit hit)
        {
            if (hit.collider.gameObject == dinerillo)
				{
				m_guiUseBool.Value = true;
                m_guiInteractString.Value = acumulado.ToString("F") + " MK";
					if (Input.GetMouseButtonDown (0))
					{
                         // Integer Range(1, 4) gives 1, 2 or 3, one per payment clip.
                         random = UnityEngine.Random.Range(1, 4);
						 if (random == 1)
						 {
							 AudioSource.PlayClipAtPoint(mak1, hombreclone.transform.position);
                             StartCoroutine(Playmak1());
						 }
						 else if (random == 2)
						 {
							 AudioSource.PlayClipAtPoint(mak2, hombreclone.transform.position);
                             StartCoroutine(Playmak2());
						 }
						 else if (random == 3)
						 {
							 AudioSource.PlayClipAtPoint(mak3, hombreclone.transform.position);
                             StartCoroutine(Playmak3());
						 }

                    // Each branch adds the whole of acumulado to the global PlayerMoney, adds the
                    // crate count to this site's sold total, and zeroes both acumulado and the
                    // count. The ten branches differ only in the amount added to
                    // cajasllenasvendidas.
                    if(cajasllenasmetidas == 1)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 1;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 2)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 2;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 3)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 3;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 4)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 4;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 5)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 5;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 6)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 6;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 7)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 7;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                        if(cajasllenasmetidas == 8)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 8;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 9)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 9;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }
                    if(cajasllenasmetidas == 10)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            cajasllenasvendidas = cajasllenasvendidas + 10;
                            acumulado= 0;
                            cajasllenasmetidas = 0;
                        }

                    // Found again on every click, before the other-site count below is checked.
                    BaseBehaviour base1 = FindObjectOfType<BaseBehaviour>();

                     // Same payout for crates counted toward the other site. If a branch above
                     // already ran, acumulado is zero here, so the money goes out only once.
                     // Example: metidas 2, enotra 1 and acumulado 150 give the player 150, add 2
                     // sold here and add 1 sold to base1.
                     if(cajasllenasmetidasenotra == 1)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 1;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 2)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 2;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 3)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 3;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 4)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 4;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 5)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 5;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 6)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 6;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 7)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 7;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                        if(cajasllenasmetidasenotra == 8)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas+ 8;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 9)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 9;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
                    if(cajasllenasmetidasenotra == 10)
                        {
                            FsmFloat dineriloplayer = FsmVariables.GlobalVariables.FindFsmFloat("PlayerMoney");
						    dineriloplayer.Value = dineriloplayer.Value + acumulado;
                            base1.cajasllenasvendidas = base1.cajasllenasvendidas + 10;
                            acumulado= 0;
                            cajasllenasmetidasenotra = 0;
                        }
					}
				}

        }


        /// <summary>
        /// Hands out empty crates. While the cursor is on triggercajas, fewer than ten crates are
        /// out and the daily limit is not reached, it raises the use prompt; a click spawns an
        /// empty crate at posicajas and increments tienecaja. Example: at tienecaja 9 one more
        /// click makes 10, after which the guard stops further crates and Update hides the whole
        /// stack.
        /// </summary>
        void RayCajas(RaycastHit hit)
		{
            if (hit.collider == triggercajas)
            {

                if (hoynomas == false && tienecaja < 10)
                {

                           m_guiUseBool.Value = true;
					
					if (Input.GetMouseButtonDown (0))
					{
                            c1 = Instantiate(ModBehaviour.m_bundle.LoadAsset<GameObject>("cajanaranja")).AddComponent<CajaManzana2Behaviour>();
                             c1.transform.position = posicajas.position;
						     // A new crate starts not full and with a fruit count of zero.
						     c1.llena = false;
						     c1.nummanzanas = 0;
                            tienecaja = tienecaja + 1;
                    }

                }
            }
            

        }

    }
}

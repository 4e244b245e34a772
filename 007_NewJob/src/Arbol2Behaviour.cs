/*
 * Lets the player pick fruit from the tree object this component is on. A left click while the
 * mouse ray hits the tree within 1.5 units, with the found Base2Behaviour's tienecaja at 1 or
 * more, spawns a hidden, gravity-less "naranja" copy at the hit point and starts a timer. After
 * maxtiempo2 seconds, Update shows the copy and lets it fall. The frutos child hides when the
 * count reaches zero, and the count resets to 25 after maxtiempo seconds.
 */
using UnityEngine;
using MSCLoader;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;



namespace NewJob
{
    public class Arbol2Behaviour : MonoBehaviour
    {
        public int manzanasenarbol = 25;
        public float maxtiempo = 200;
        public float maxtiempo2 = 1.3f;

        GameObject frutos;
        GameObject mangrovetree;
        FsmBool m_guiUseBool;
        Base2Behaviour baase;
        public float tiempo;
        public float tiempo2;
        FsmString m_guiInteractString;
        public bool recogiendo;
        Manzana2Behaviour manzanacopia;
        AudioSource arranca;
        void Start()
        {
            mangrovetree = gameObject;
            frutos = mangrovetree.transform.FindChild("frutos").gameObject;
            m_guiUseBool = PlayMakerGlobals.Instance.Variables.FindFsmBool("GUIuse");
            baase = FindObjectOfType<Base2Behaviour>();
            m_guiInteractString = PlayMakerGlobals.Instance.Variables.FindFsmString("GUIinteraction");
            arranca = frutos.GetComponent<AudioSource>();
        }

        void Update()
        { 
             if(manzanasenarbol <= 0)
             {
               frutos.SetActive(false); 
             }
             else
             {
              frutos.SetActive(true);
             }
            foreach(RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1.5f))
            {
                if(!recogiendo){
                RayArbol(hit);}
            }
            if(!frutos.activeInHierarchy && manzanasenarbol==0)
            {
                tiempo =tiempo+ Time.deltaTime;
                if(tiempo>maxtiempo)
                {frutos.SetActive(true);
                manzanasenarbol = 25;
                tiempo = 0;}
            }
            
            
            if (recogiendo == true)
            {
               tiempo2 = tiempo2 + Time.deltaTime;
               m_guiInteractString.Value = "Picking...";
              if(tiempo2 > maxtiempo2)
                  {recogiendo = false;
                      manzanacopia.gameObject.SetActive(true);
                      manzanacopia.GetComponent<Rigidbody>().useGravity = true;
                      tiempo2 = 0;
                  }             
            }
        }
        void RayArbol(RaycastHit hit)
        { 
            if (hit.collider.gameObject == mangrovetree && baase.tienecaja >= 1 && manzanasenarbol > 0)
            {
                m_guiUseBool.Value = true;

                if (Input.GetMouseButtonDown(0))
                {
                    recogiendo = true; 
                   manzanacopia = Instantiate<GameObject>(ModBehaviour.m_bundle.LoadAsset<GameObject>("naranja")).AddComponent<Manzana2Behaviour>();
                    manzanacopia.transform.position = hit.point;
                    // Hidden and without gravity until the pick timer in Update expires, so the
                    // copy cannot drop early.
                    manzanacopia.gameObject.SetActive(false);                   
                    manzanacopia.GetComponent<Rigidbody>().useGravity =false;
                    // After the 25th pick this reaches 0, which the next Update turns into hidden
                    // frutos and a running regrowth timer.
                    manzanasenarbol--;
                    arranca.Play();
                }
                
            }
             
        } 
        }
        }

/*
 * Acts as the delivery point for the Base2Behaviour job, active only while its abierto flag is
 * true. A full CajaManzana2Behaviour box adds preciocaja to acumulado. A full CajaManzanaBehaviour
 * box from the other job adds four times that and counts as cajasllenasmetidasenotra. Either way
 * the owning job's tienecaja drops by one and the box is destroyed. A box that is not full calls
 * Playhalla2 once per visit.
 */
namespace NewJob
{
    using System;
    using HutongGames.PlayMaker;
    using HutongGames.PlayMaker.Actions;
    using UnityEngine;

    public class MyTriggerCallback : MonoBehaviour
    {
	BaseBehaviour baase;
	Base2Behaviour baase2;
        void Start()
        {
		// FindObjectOfType returns null if LoadAssets has not spawned the job objects yet, leaving
		// these fields unset.
		baase = FindObjectOfType<BaseBehaviour>();
		baase2 = FindObjectOfType<Base2Behaviour>();
        }

        private void OnTriggerEnter(Collider collider)
        {
		if(collider.GetComponent<CajaManzana2Behaviour>() != null)
        	{
			if(baase2.abierto)
			{
				if(collider.GetComponent<CajaManzana2Behaviour>().llena)
				{

					baase2.cajasllenasmetidas ++;
		                        baase2.acumulado += baase2.preciocaja;
					// Payment goes to baase2 here, but the box count decremented belongs to the
					// job that owns the box type.
					baase2.tienecaja --;
					Destroy(collider.gameObject);
				}
				// cajanollena is a once-per-visit flag: Playhalla2 runs on the first entry of an
				// unfilled box and not again until OnTriggerExit clears it.
				if(!collider.GetComponent<CajaManzana2Behaviour>().llena && !collider.GetComponent<CajaManzana2Behaviour>().cajanollena)
				{
					baase2.Playhalla2();
					collider.GetComponent<CajaManzana2Behaviour>().cajanollena = true;

				}
			}
        	}
		if(collider.GetComponent<CajaManzanaBehaviour>() != null)
        	{
			if(baase2.abierto)
			{
				if(collider.GetComponent<CajaManzanaBehaviour>().llena)
				{

					baase2.cajasllenasmetidasenotra ++;
		                        // Example: with preciocaja 10, a full box from the other job adds
		                        // 40 to acumulado.
		                        baase2.acumulado += baase2.preciocaja * 4;
					baase.tienecaja --;
					Destroy(collider.gameObject);
				}
				if(!collider.GetComponent<CajaManzanaBehaviour>().llena && !collider.GetComponent<CajaManzanaBehaviour>().cajanollena)
				{
					baase2.Playhalla2();
					collider.GetComponent<CajaManzanaBehaviour>().cajanollena = true;

				}

			}
        	}
        }

	/// <summary>
	/// Clearing the flag on exit lets the same unfilled box call Playhalla2 again when it returns.
	/// </summary>
	private void OnTriggerExit(Collider collider)
        {
        	if(collider.GetComponent<CajaManzanaBehaviour>() != null)
		{
			if(collider.GetComponent<CajaManzanaBehaviour>().cajanollena)
			{

			collider.GetComponent<CajaManzanaBehaviour>().cajanollena = false;

			}
        	}
		if(collider.GetComponent<CajaManzana2Behaviour>() != null)
		{
			if(collider.GetComponent<CajaManzana2Behaviour>().cajanollena)
			{

			collider.GetComponent<CajaManzana2Behaviour>().cajanollena = false;

			}
        	}
        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
}

/*
 * Mirrors MyTriggerCallback for the BaseBehaviour job, gated on baase.abierto. Its own
 * CajaManzanaBehaviour boxes pay preciocaja and count as cajasllenasmetidas. CajaManzana2Behaviour
 * boxes from the other job pay four times preciocaja and count as cajasllenasmetidasenotra. Each
 * full box lowers its owning job's tienecaja and is destroyed. An unfilled box calls Playhalla2
 * once until it leaves the trigger.
 */
namespace NewJob
{
    using System;
    using HutongGames.PlayMaker;
    using HutongGames.PlayMaker.Actions;
    using UnityEngine;

    public class MyTriggerCallback1: MonoBehaviour
    {
	BaseBehaviour baase;
	Base2Behaviour baase2;

        void Start()
        {
		// Both controllers must already exist in the scene, or these fields remain null.
		baase = FindObjectOfType<BaseBehaviour>();
		baase2 = FindObjectOfType<Base2Behaviour>();
        }

        private void OnTriggerEnter(Collider collider)
        {
		if(collider.GetComponent<CajaManzana2Behaviour>() != null)
        	{
			if(baase.abierto)
			{
				if(collider.GetComponent<CajaManzana2Behaviour>().llena)
				{

					baase.cajasllenasmetidasenotra ++;
		                        // Example: preciocaja 10 gives 40 for a full box of the other job
		                        // versus 10 for one of this job.
		                        baase.acumulado += baase.preciocaja * 4;
					// The decrement goes to baase2 because the box belongs to that job, though
					// baase receives the payment.
					baase2.tienecaja --;
					Destroy(collider.gameObject);
				}
				if(!collider.GetComponent<CajaManzana2Behaviour>().llena && !collider.GetComponent<CajaManzana2Behaviour>().cajanollena)
				{
					baase.Playhalla2();
					collider.GetComponent<CajaManzana2Behaviour>().cajanollena = true;

				}
			}
        	}
		if(collider.GetComponent<CajaManzanaBehaviour>() != null)
        	{
			if(baase.abierto)
			{
				if(collider.GetComponent<CajaManzanaBehaviour>().llena)
				{

					baase.cajasllenasmetidas ++;
		                        baase.acumulado += baase.preciocaja;
					baase.tienecaja --;
					Destroy(collider.gameObject);
				}
				// Playhalla2 fires only on the first entry; cajanollena blocks repeats until
				// OnTriggerExit resets it.
				if(!collider.GetComponent<CajaManzanaBehaviour>().llena && !collider.GetComponent<CajaManzanaBehaviour>().cajanollena)
				{
					baase.Playhalla2();
					collider.GetComponent<CajaManzanaBehaviour>().cajanollena = true;

				}
			}
        	}
        }

	/// <summary>
	/// Resetting cajanollena here re-arms the unfilled-box call for the next entry.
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

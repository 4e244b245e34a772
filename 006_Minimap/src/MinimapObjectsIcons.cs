/*
 * Creates the map markers when the game loads. MinimapIconController, on Start, adds an empty
 * child "holder" object under each place, vehicle or job target that its checkboxes allow, and
 * gives it a MakeMapObjects carrying the icon image. Then it adds the blink component to the
 * minimap renderer. In its own Start, each MakeMapObjects registers its holder with both the small
 * and the big map controller, so the icon follows the holder's position. Destroying a holder, for
 * example through RemoveIcon, unregisters it from both maps in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Minimap;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace Minimap
{
	public class MinimapIconController : MonoBehaviour
    {
		/// <summary>
		/// The checkboxes are read here only once, so icon toggles need a reload to take effect.
		/// </summary>
		public void Start()
		{
			SetupIcons();
			AddBlink();
		}

		/// <summary>
		/// Each icon follows the same pattern: SetupIconHolder makes a child of the target, and
		/// AddIcon attaches the icon image to it.
		/// </summary>
		public void SetupIcons()
        {
			#region Toggle Map Icons
			// WOOD GUY
			if (ModLoader_Settings.WoodGuy_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("WoodGuyIconHolder", MSCGameObjectList.WoodGuy), AssetBundleLoading.WoodGuyIcon.GetComponent<Image>()));
			}

			// STRAWBERRY
			if (ModLoader_Settings.Strawberry_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("StrawberryIconHolder", MSCGameObjectList.Strawberry), AssetBundleLoading.StrawberryIcon.GetComponent<Image>()));
			}

			// BALE JOB
			if (ModLoader_Settings.BaleJob_ChkBox.GetValue() == true)
			{
				// Skipped entirely once the bale job is done. No icon is made if the list is
				// empty.
				if (MinimapBalesStatus.JobDone == false)
				{
					{
						foreach (GameObject bale in MinimapBalesStatus.PlayMakerArrayListProxy._arrayList)
						{
							// The break means only the first bale in the list gets an icon.
							StartCoroutine(AddIcon(SetupIconHolder("BaleIconHolder", bale), AssetBundleLoading.BaleIcon.GetComponent<Image>()));
							break;
						}
					}
				}
			}
			// SEWAGE
			if (ModLoader_Settings.Sewage_ChkBox.GetValue() == true)
			{
				// Each of the five sewage targets gets its own holder and its own icon clone, all
				// using the same texture.
				StartCoroutine(AddIcon(SetupIconHolder("ShitIconHolder1", MSCGameObjectList.ShitHouse1), AssetBundleLoading.ShitIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("ShitIconHolder2", MSCGameObjectList.ShitHouse2), AssetBundleLoading.ShitIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("ShitIconHolder3", MSCGameObjectList.ShitHouse3), AssetBundleLoading.ShitIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("ShitIconHolder4", MSCGameObjectList.ShitHouse4), AssetBundleLoading.ShitIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("ShitIconHolder5", MSCGameObjectList.ShitHouse5), AssetBundleLoading.ShitIcon.GetComponent<Image>()));
			}
			// BUSSTOP
			if (ModLoader_Settings.busstation_ChkBox.GetValue() == true)
			{
				// The six holders share one name. This still works with RemoveIcon because
				// Transform.Find searches only the children of the parent it is given, and each
				// stop is a different parent.
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop1), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop2), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop3), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop4), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop5), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BusStopIconHolder", MSCGameObjectList.BusStop6), AssetBundleLoading.BusStopIcon.GetComponent<Image>()));
			}
			// JUNKCAR
			if (ModLoader_Settings.junkcar_ChkBox.GetValue() == true)
			{
				// Delivery status is checked only here, so an icon made for a car that is
				// delivered later stays until it is removed by other means.
				if (MinimapJunkCarStatus.JunkCar1Delivered == false)
                {
					StartCoroutine(AddIcon(SetupIconHolder("JunkCarIconHolder1", MSCGameObjectList.JunkCar1), AssetBundleLoading.JunkCarIcon.GetComponent<Image>()));
                }
				if (MinimapJunkCarStatus.JunkCar2Delivered == false)
				{
					StartCoroutine(AddIcon(SetupIconHolder("JunkCarIconHolder2", MSCGameObjectList.JunkCar2), AssetBundleLoading.JunkCarIcon.GetComponent<Image>()));
				}
				if (MinimapJunkCarStatus.JunkCar3Delivered == false)
				{
					StartCoroutine(AddIcon(SetupIconHolder("JunkCarIconHolder3", MSCGameObjectList.JunkCar3), AssetBundleLoading.JunkCarIcon.GetComponent<Image>()));
				}
				if (MinimapJunkCarStatus.JunkCar4Delivered == false)
				{
					StartCoroutine(AddIcon(SetupIconHolder("JunkCarIconHolder4", MSCGameObjectList.JunkCar4), AssetBundleLoading.JunkCarIcon.GetComponent<Image>()));
				}
			}
			#endregion

			// INSPECTION
			StartCoroutine(AddIcon(SetupIconHolder("InspectionIconHolder", MSCGameObjectList.Inspection), AssetBundleLoading.InspectionIcon.GetComponent<Image>()));
			// POOPDISPOSAL
			StartCoroutine(AddIcon(SetupIconHolder("PoopDisposalIconHolder", MSCGameObjectList.PoopDisposal), AssetBundleLoading.PoopDisposalIcon.GetComponent<Image>()));
			// TEIMO
			StartCoroutine(AddIcon(SetupIconHolder("StoreIconHolder", MSCGameObjectList.STORE), AssetBundleLoading.TeimoIcon.GetComponent<Image>()));
			// AIRSTRIP
			StartCoroutine(AddIcon(SetupIconHolder("AirStripIconHolder", MSCGameObjectList.AirStrip), AssetBundleLoading.AirStripIcon.GetComponent<Image>()));
			// CABIN
			StartCoroutine(AddIcon(SetupIconHolder("CabinIconHolder", MSCGameObjectList.Cabin), AssetBundleLoading.CabinIcon.GetComponent<Image>()));
			// CHURCH
			StartCoroutine(AddIcon(SetupIconHolder("ChurchIconHolder", MSCGameObjectList.Church), AssetBundleLoading.ChurchIcon.GetComponent<Image>()));
			// DANCEHALL
			StartCoroutine(AddIcon(SetupIconHolder("DanceHallIconHolder", MSCGameObjectList.DanceHall), AssetBundleLoading.DanceHallIcon.GetComponent<Image>()));
			// DUMP
			StartCoroutine(AddIcon(SetupIconHolder("DumpIconHolder", MSCGameObjectList.Dump), AssetBundleLoading.DumpIcon.GetComponent<Image>()));
			// FARMER
			StartCoroutine(AddIcon(SetupIconHolder("FarmerIconHolder", MSCGameObjectList.Farmer), AssetBundleLoading.FarmerIcon.GetComponent<Image>()));
			// FLEETARI
			StartCoroutine(AddIcon(SetupIconHolder("FleetariIconHolder", MSCGameObjectList.Fleetari), AssetBundleLoading.FleetariIcon.GetComponent<Image>()));
			// GRANDMA
			StartCoroutine(AddIcon(SetupIconHolder("GrandmaIconHolder", MSCGameObjectList.Grandma), AssetBundleLoading.GrandmaIcon.GetComponent<Image>()));
			// HOME
			StartCoroutine(AddIcon(SetupIconHolder("HomeIconHolder", MSCGameObjectList.Home), AssetBundleLoading.HomeIcon.GetComponent<Image>()));
			// MANSION
			StartCoroutine(AddIcon(SetupIconHolder("MansionIconHolder", MSCGameObjectList.Mansion), AssetBundleLoading.MansionIcon.GetComponent<Image>()));
			// PIGMAN
			StartCoroutine(AddIcon(SetupIconHolder("PigmanIconHolder", MSCGameObjectList.Pigman), AssetBundleLoading.PigmanIcon.GetComponent<Image>()));
			// BOATGUY
			StartCoroutine(AddIcon(SetupIconHolder("BoatGuyIconHolder", MSCGameObjectList.BoatGuy), AssetBundleLoading.BoatGuyIcon.GetComponent<Image>()));

			#region Toggle Map Icons
			// JOKKE OLD
			if (ModLoader_Settings.jokkeold_ChkBox.GetValue() == true)
            {
				// Both Jokke toggles can be on at once. The holders share a name but sit under
				// different parents.
				StartCoroutine(AddIcon(SetupIconHolder("JokkeIconHolder", MSCGameObjectList.JokkeOld), AssetBundleLoading.JokkeIcon.GetComponent<Image>()));
			}

			// JOKKE NEW
			if (ModLoader_Settings.jokkenew_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("JokkeIconHolder", MSCGameObjectList.JokkeNew), AssetBundleLoading.JokkeIcon.GetComponent<Image>()));
			}
			// GREEN CAR
			if (ModLoader_Settings.greencar_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("GreenCarIconHolder", MSCGameObjectList.GreenCar), AssetBundleLoading.GreenCarIcon.GetComponent<Image>()));
			}
			// BUS
			if (ModLoader_Settings.bus_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("BusIconHolder", MSCGameObjectList.Bus), AssetBundleLoading.BusIcon.GetComponent<Image>()));
			}
			// TRAIN
			if (ModLoader_Settings.train_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("TrainIconHolder", MSCGameObjectList.Train), AssetBundleLoading.TrainIcon.GetComponent<Image>()));
			}

			// PLAYER VEHICLES
			if (ModLoader_Settings.playervh_ChkBox.GetValue() == true)
			{
				StartCoroutine(AddIcon(SetupIconHolder("FerndaleIconHolder", MSCGameObjectList.Ferndale), AssetBundleLoading.FerndaleIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("HayosikoIconHolder", MSCGameObjectList.Hayosiko), AssetBundleLoading.HayoskioIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("KekmetTrailerIconHolder", MSCGameObjectList.KekmetTrailer), AssetBundleLoading.KekmetTrailerIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("KekmetIconHolder", MSCGameObjectList.Kekmet), AssetBundleLoading.KekmetIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("JonnezIconHolder", MSCGameObjectList.Jonnez), AssetBundleLoading.JonnezIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("RusckoIconHolder", MSCGameObjectList.Ruscko), AssetBundleLoading.RusckoIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("GifuIconHolder", MSCGameObjectList.Gifu), AssetBundleLoading.GifuIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("BoatIconHolder", MSCGameObjectList.Boat), AssetBundleLoading.BoatIcon.GetComponent<Image>()));
				StartCoroutine(AddIcon(SetupIconHolder("SatsumaIconHolder", MSCGameObjectList.Satsuma), AssetBundleLoading.SatsumaIcon.GetComponent<Image>()));
			}
			#endregion



			// PLAYER ICON
			StartCoroutine(AddIcon(SetupIconHolder("PlayerIconHolder", MSCGameObjectList.PLAYER), AssetBundleLoading.PlayerIcon.GetComponent<Image>()));
		}

		/// <summary>
		/// The blink component goes on the minimap renderer object, not on individual icons.
		/// </summary>
		private void AddBlink()
		{
			AssetBundleLoading.MinimapRenderer.AddComponent<MinimapIconBlink>();
		}

		/// <summary>
		/// Parenting with worldPositionStays set to false leaves the holder at its parent's origin.
		/// The holder therefore moves with the target, and the map icon follows the target's
		/// position.
		/// </summary>
		public GameObject SetupIconHolder(string gameObjectName, GameObject parentGameObject)
		{
			GameObject iconHolder = new GameObject();
			iconHolder.name = gameObjectName;
			iconHolder.layer = 31;
			iconHolder.transform.SetParent(parentGameObject.transform, false);
			return iconHolder;
		}

		/// <summary>
		/// StartCoroutine runs this up to the first yield at once, so the component and its image
		/// are in place before StartCoroutine returns. The wait that follows only delays the
		/// coroutine's end. The image must be set before MakeMapObjects.Start runs, because that is
		/// when it is registered.
		/// </summary>
		public IEnumerator AddIcon(GameObject gameObject, Image Icon)
		{
			MakeMapObjects makeMapObjects = gameObject.AddComponent<MakeMapObjects>();
			makeMapObjects.image = Icon;
			yield return new WaitForFixedUpdate();
		}

		/// <summary>
		/// Expects a direct child (or path) named destroy_object under parent, since the result of
		/// Find is dereferenced without a check. Destroying the holder triggers
		/// MakeMapObjects.OnDestroy, which removes its icons from both maps.
		/// </summary>
		public IEnumerator RemoveIcon(GameObject parent, string destroy_object)
		{
			UnityEngine.Object.Destroy(parent.transform.Find(destroy_object).gameObject);
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Links one holder to its map icons for the holder's lifetime.
	/// </summary>
	public class MakeMapObjects : MonoBehaviour
    {
		public Image image;
		public GameObject IconMapGameObject;

		/// <summary>
		/// Registration waits until Start, after AddIcon has assigned image, so the clone is made
		/// from the right picture.
		/// </summary>
		private void Start()
		{
			IconMapGameObject = gameObject;
			AddMapObject();
		}

		/// <summary>
		/// Registers with both maps, so each holder gets two separate icon clones.
		/// </summary>
		public void AddMapObject()
		{
			MinimapControllerSmall.RegisterMapObject(IconMapGameObject, image);
			MinimapControllerBig.RegisterMapObject(IconMapGameObject, image);
		}

		/// <summary>
		/// Removes this holder's icons from both maps, so no controller is left drawing an icon for
		/// an owner that no longer exists.
		/// </summary>
		public void OnDestroy()
		{
			MinimapControllerSmall.RemoveMapObject(IconMapGameObject);
			MinimapControllerBig.RemoveMapObject(IconMapGameObject);
		}
	}
}

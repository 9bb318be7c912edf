/*
 * Shows and hides the shop's inventory list, play button and info box through NGUITools, after
 * locating each object by name at Start.
 */
using UnityEngine;

public class ShopUIManager : Singleton<ShopUIManager> {

	public GameObject InfoBox;
	public GameObject PlayButton;
	public GameObject BuyButton;

	public GameObject MarketUIRoot;
	public GameObject InventoryListUI;

	void Start() {
		// GameObject.Find only returns active objects, so these must be active when Start runs;
		// the results replace any values set in the inspector.
		InfoBox = GameObject.Find("InfoBox");
		MarketUIRoot = GameObject.Find("MarketUIRoot");	
		PlayButton = GameObject.Find("PlayButton");		
		BuyButton = GameObject.Find("BuyButton");		
		InventoryListUI = GameObject.Find("InventoryListUI");
		NGUITools.SetActive(InfoBox, false);
	}

	public void Hide() {
		HideInfoBox ();
		NGUITools.SetActive (InventoryListUI, false);		
		NGUITools.SetActive (PlayButton, false);		
	}

	public void Show() {
		HideInfoBox ();
		NGUITools.SetActive (InventoryListUI, true);		
		NGUITools.SetActive (PlayButton, true);		
	}

	public void HideInfoBox() {
		NGUITools.SetActive (InfoBox, false);
	}

	public void ShowInfoBox(bool canBuyItem) {
		NGUITools.SetActive (InfoBox, true);
		// The buy button's enabled state is set again each time the box opens.
		BuyButton.GetComponent<UIButton> ().isEnabled = canBuyItem;
	}

}

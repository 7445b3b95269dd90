/*
 * Builds the "My Items" list from the store's item listings and the purchase counts kept in the
 * data store. Start collects every StoreItemListing under storeParentGameObject once.
 * UpdateInventory then rebuilds the whole list: one copy of the template per owned asset, with its
 * icon, name and quantity. Equipped items show their equip text, and the header shows the used and
 * available equip slots. EquipItem asks equipManager to equip an item and then rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class Inventory : MonoBehaviour {
	public GameObject storeParentGameObject;
	public GameObject inventoryItemTemplate;
	private List<StoreItemListing> allStoreItems;
	private IDataStore dataStore;
	public InventorySelection selectedInvSelection;
	private InventorySelection committedInvSelection;

	public EquipManager equipManager;
	public Text equipText;
	private readonly string equipFormat = "My Items <size=9>(Equip {0}/{1})</size>";
	void Start () {
		dataStore = EncryptedDataStore.Instance ();
		allStoreItems = new List<StoreItemListing> (storeParentGameObject.GetComponentsInChildren<StoreItemListing> ());
		UpdateInventory ();
	}

	public void UpdateInventory() {
		// The list is rebuilt from scratch each time, so old entries are removed first.
		DestroyChildren ();
		List<string> assetNamesAlreadyAdded = new List<string>();
		foreach (StoreItemListing storeItem in allStoreItems) {
			// Several listings may share an asset name; only the first one is shown, so each asset
			// appears at most once.
			if (assetNamesAlreadyAdded.Contains(storeItem.assetName.ToString())) {
				continue;
			}
			assetNamesAlreadyAdded.Add(storeItem.assetName.ToString());
			// Check dataStore for purchase count of item asset name
			int itemQuantity = 0;
			itemQuantity = dataStore.GetPlayerOption(storeItem.assetName.ToString(), itemQuantity);
			// Assets with a stored count of 0, or no stored count, get no entry.
			if (itemQuantity > 0) {
				GameObject inventoryItem = (GameObject) Instantiate (inventoryItemTemplate);
				inventoryItem.SetActive(true);
				// StoreItemListingToInventoryItem
				StoreItemListingToInventoryItem(storeItem, inventoryItem, itemQuantity);
				// Passing false keeps the template's local layout values rather than its world
				// position.
				inventoryItem.transform.SetParent(this.transform, false);
			}
		}
		equipText.text = string.Format (equipFormat, equipManager.GetEquipped().Count, equipManager.AvailableEquipSlots);
	}

	private void DestroyChildren() {
		Transform[] allChildren = this.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren) {
			// GetComponentsInChildren includes this object's own Transform, which must survive.
			if (child.gameObject != this.gameObject) {
				Destroy(child.gameObject);
			}
		}
	}

	private void StoreItemListingToInventoryItem(StoreItemListing storeItem, GameObject inventoryItem, int quantity) {
		Image inventoryItemImage = inventoryItem.GetComponent<Image> ();
		inventoryItemImage.sprite = storeItem.itemIcon.sprite;
		Text itemName = storeItem.itemIcon.gameObject.GetComponentInChildren<Text>();
		Text[] inventoryTextsToUse = inventoryItem.GetComponentsInChildren<Text> ();
		foreach (Text invText in inventoryTextsToUse) {
			if (invText.name == "ItemNameText") {
				// Only a child Text named ItemNameText is filled, e.g. "Potion (3)".
				invText.text = itemName.text + " (" + quantity + ")";
			}
		}
		InventorySelection invSelection = inventoryItem.GetComponentInChildren<InventorySelection> ();
		invSelection.assetName = storeItem.assetName.ToString ();

		if (equipManager.GetEquipped ().Contains (invSelection.assetName)) {
			EnableEquipText (invSelection, true);
			// When several entries are equipped, the last one built is kept here.
			committedInvSelection = invSelection;
		}

	}

	private void EnableEquipText(InventorySelection invSelection, bool enable) {
		invSelection.equipText.gameObject.SetActive (enable);
	}

	public void EquipItem(GameObject go) {
		InventorySelection invSelection = go.GetComponent<InventorySelection> ();
		invSelection.equipText.gameObject.SetActive (true);
		bool equipSuccessful = equipManager.Equip (invSelection.assetName);
		if (!equipSuccessful) {
			// The equip text is shown first and hidden again if equipManager refuses, e.g. when no
			// slot is free.
			invSelection.equipText.gameObject.SetActive(false);
		}
		UpdateInventory ();

	}

	void Update () {
	}

}

/*
 * Order dialog for one store item. PopulateOrderForm must be called before any quantity change or
 * purchase, because those read currentOrderItem. It also primes the optional equip popup with the
 * item's icon and asset name. MakePurchase passes the item and the chosen quantity to
 * transactionManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemOrderForm : MonoBehaviour {
	private StoreItemListing currentOrderItem;
	public Text quantityText;
	public Text coinReqText;
	public Text titleText;
	public Text itemDescriptionText;
	public Image itemImage;
	public TransactionManager transactionManager;
	public EquipPopup equipPopup;
	private int quantity = 1;


	// Use this for initialization
	void Start () {	
	}

	private void UpdateQuantityText() {
		quantityText.text = string.Empty + quantity;
		// Total cost is unit cost times quantity, e.g. 25 coins × 3 = 75.
		coinReqText.text = string.Empty + currentOrderItem.coinCost * quantity;
	}

	public void IncrementQuantity() {
		quantity++;
		UpdateQuantityText ();
	}

	public void DecrementQuantity() {
		// Quantity never drops below 1, but nothing caps it from above.
		if (quantity > 1) {
			quantity--;
			UpdateQuantityText();
		}
	}

	public void MakePurchase() {
		transactionManager.StartTransaction (currentOrderItem, quantity);
	}

	public void PopulateOrderForm(StoreItemListing storeItem) {
		currentOrderItem = storeItem;
		itemImage.sprite = storeItem.itemIcon.sprite;
		titleText.text = storeItem.itemIcon.gameObject.GetComponentInChildren<Text> ().text;
		itemDescriptionText.text = storeItem.itemDescription;
		if (equipPopup != null) {
			equipPopup.equipImage.sprite = storeItem.itemIcon.sprite;
			equipPopup.assetToEquip = storeItem.assetName.ToString();
		}
		UpdateQuantityText ();
	}

}

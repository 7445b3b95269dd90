/*
 * Searches the inventory's children and equips the first selection whose asset name matches
 * assetToEquip; nothing happens without a match.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPopup : MonoBehaviour {

	public Inventory inventory;
	public string assetToEquip;

	public Image equipImage;

	public void Equip(){
		InventorySelection[] selections = inventory.gameObject.GetComponentsInChildren<InventorySelection>();

		foreach (InventorySelection selection in selections) {
			if (selection.assetName == assetToEquip){
				inventory.EquipItem(selection.gameObject);
				break;
			}
		}
	}
}

/*
 * Keeps the names of equipped assets in numbered player-option slots, plus the key of the slot
 * written last. Equip toggles an asset. If the asset is already in a slot, that slot is cleared.
 * Otherwise the asset goes into the first empty slot or, when all slots are full, into the slot
 * after the last one written, wrapping round. Awake builds the slot keys, so it must run before
 * the other methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipManager : MonoBehaviour, IEquipManager {
	private IDataStore dataStore;

	private List<string> equipKeys;

	private int availableEquipSlots = ExecutiveEdition.isExecutiveEdition ? 2 : 1;

	private readonly string LAST_INSERT_EQUIP = "LastInsertEquip";

	public int AvailableEquipSlots{
		get{
			return availableEquipSlots;
		}
	}

	void Awake(){
		dataStore = EncryptedDataStore.Instance ();

		equipKeys = new List<string>();

		for (int i=0; i < availableEquipSlots; i++) {
			string equipKey = string.Format("equip{0}", (i + 1));
			equipKeys.Add(equipKey);
		}
	}

	public List<string> GetEquipped(){
		List<string> equipItems = new List<string>();

		foreach (string equipKey in equipKeys) {
			string equipItem = string.Empty;
			equipItem = dataStore.GetPlayerOption<string>(equipKey, equipItem);
			// Empty slots are skipped, so the list can be shorter than the slot count.
			if (equipItem != null && equipItem != string.Empty){
				equipItems.Add(equipItem);
			}
		}

		return equipItems;
	}

	public bool IsEquipped(string assetName){
		List<string> items = GetEquipped ();

		return items.Contains (assetName);
	}

	private void SaveAsset(string equipKey, string assetName){
		dataStore.SetPlayerOption<string>(equipKey, assetName);
		dataStore.SetPlayerOption<string>(LAST_INSERT_EQUIP, equipKey);
	}

	//Returns false if the asset was already equipped and is now unequipped
	public bool Equip(string assetName){
		bool isEquipped = true;

		bool isEmptySlot = false;

		bool isAlreadyEquip = false;

		//default insert equipKeys[0]
		string slotInsertKey = equipKeys [0];
		foreach (string equipKey in equipKeys) {
			string equipItem = string.Empty;
			equipItem = dataStore.GetPlayerOption<string>(equipKey, equipItem);
			// Only the first empty slot is chosen, but the scan goes on so that a later slot
			// holding the asset still turns the call into an unequip.
			if (equipItem == string.Empty && !isEmptySlot) {
				slotInsertKey = equipKey;
				isEmptySlot = true;
			}else if (equipItem == assetName) {
				isAlreadyEquip = true;
				slotInsertKey = equipKey;
				break;
			}
		}

		//Determine where to put new asset
		if (!isEmptySlot && !isAlreadyEquip) {
			string lastInsertEquipKey = string.Empty;
			lastInsertEquipKey = dataStore.GetPlayerOption<string>(LAST_INSERT_EQUIP, lastInsertEquipKey);
			//slot number
			int equipKeyIndex = equipKeys.IndexOf(lastInsertEquipKey);

			// With two slots, a last write to equip2 (index 1) gives 3 > 2, so index 0. A last
			// write to equip1 gives index 1. An unknown key (-1) gives index 0.
			int newEquipKeyIndex = (equipKeyIndex + 2) > equipKeys.Count ? 0 : equipKeyIndex + 1;
			slotInsertKey = equipKeys[newEquipKeyIndex];

		}else if (isAlreadyEquip){
			//if so unequip it.
			assetName = string.Empty;
			isEquipped = false;
		}

		SaveAsset (slotInsertKey, assetName);
		
		return isEquipped;
	}
}

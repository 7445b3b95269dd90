/*
 * Tracks one power-up's remaining count in the data store and shows its trigger icon only while
 * the power-up is equipped.
 */
using UnityEngine;

class EquippablePowerUp {
	private IDataStore dataStore;
	private GameObject powerUpTriggerIcon;
	private string powerUpName;

	private IEquipManager equipManager;

	public EquippablePowerUp(IDataStore dataStore, GameObject powerUpTriggerIcon, string powerUpName, IEquipManager equipManager){
		this.dataStore = dataStore;
		this.powerUpTriggerIcon = powerUpTriggerIcon;
		this.powerUpName = powerUpName;
		this.equipManager = equipManager;

		Load ();
	}

	private void Load(){
		bool isEquipped = equipManager.IsEquipped(powerUpName);
		powerUpTriggerIcon.SetActive(isEquipped);
	}

	public void UseUpPowerUp(){
		int items = 0;
		items = dataStore.GetPlayerOption<int> (powerUpName, items);
		// The count never goes below zero. At zero, a still-equipped power-up is toggled off
		// through Equip, which returns false for an unequip; a true result is therefore logged as
		// an error.
		items = items > 0 ? items - 1 : 0;

		dataStore.SetPlayerOption<int> (powerUpName, items);

		if (items == 0 && equipManager.IsEquipped(powerUpName)) {
			bool notEquipped = equipManager.Equip(powerUpName);
			if (notEquipped) {
				Debug.LogError(powerUpName + " should be expired.");
			}
		}
	}
}

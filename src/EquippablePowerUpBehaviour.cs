/*
 * Base component for equippable power-ups. At start it wraps its asset in an EquippablePowerUp,
 * whose constructor shows or hides the trigger icon by equip state. If the icon is active, the
 * OnStartIfActive hook runs; otherwise this object is deactivated. Being caught or triggered uses
 * up one item, depending on the two flags.
 */
using UnityEngine;

public class EquippablePowerUpBehaviour : MonoBehaviour, LevelEventListener {

	private EquippablePowerUp equippablePowerUp;

	private IDataStore dataStore;

	public GameObject powerUpTriggerIcon;
	public EquipAssets powerUpName;
	public bool isUsedUpOnCaught = false;
	public bool isUsedUpOnTrigger = true;

	public EquipManager equipManager;

	void OnValidate(){
	}

	public void OnFirstStrike(){
	}

	public void OnCaught(){
		if (isUsedUpOnCaught) {
			equippablePowerUp.UseUpPowerUp();
		}
	}
	// Use this for initialization
	void Start () {
		dataStore = EncryptedDataStore.Instance ();

		equippablePowerUp = new EquippablePowerUp(dataStore, powerUpTriggerIcon, powerUpName.ToString(), equipManager);

		if (powerUpTriggerIcon.activeSelf) {
			OnStartIfActive();
		}else{
			gameObject.SetActive(false);
		}
	}

	public virtual void OnStartIfActive(){
		Debug.Log ("PowerUp is active: " + powerUpName.ToString ());
	}

	public void OnTrigger(){
		if (isUsedUpOnTrigger){
			equippablePowerUp.UseUpPowerUp();
		}
	}
}

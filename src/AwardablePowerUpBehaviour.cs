/*
 * Inspector-facing wrapper for an AwardablePowerUp. Start builds it from the inspector fields and
 * the shared data store, a catch event asks it to award based on the GUI score, and OnTrigger
 * spends one. Start must run before either event. With isOnlyExecutiveEdition set, awards happen
 * only in the executive edition.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardablePowerUpBehaviour : MonoBehaviour, LevelEventListener {

	public GUIManager guiManager;

	private AwardablePowerUp awardablePowerUp;

	IDataStore dataStore;

	public int awardingScore;

	public GameObject powerUpAwardNotification;

	public GameObject powerUpTriggerIcon;

	public Text powerUpCount;

	public PlayerData powerUpName;

	public bool isOnlyExecutiveEdition = true;
	
	public void OnFirstStrike(){}

	public void OnCaught() {

		if (!isOnlyExecutiveEdition || ExecutiveEdition.isExecutiveEdition) {
			awardablePowerUp.DetermineAward (guiManager.Score);
		}
    }
    
    void Start ()
	{
		dataStore = EncryptedDataStore.Instance ();

		awardablePowerUp = new AwardablePowerUp(awardingScore, powerUpAwardNotification, dataStore, powerUpTriggerIcon, powerUpName.ToString(), powerUpCount);
    }

	public void OnTrigger()
	{
		awardablePowerUp.TriggerPowerUp ();
	}
}

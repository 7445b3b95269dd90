/*
 * Relays game events to the GUI, the managers and all enemies. On game over it notifies each
 * subsystem, disables every Clickable, may take a screenshot, then opens the store after 4 s and
 * reloads the level after 5 s. Power-up and watermelon events are broadcast to each
 * EnemyEventListener found at the moment of the call. Pause and resume toggle the Clickables.
 */
using UnityEngine;

public class GameEventListener : MonoBehaviour {

	
	[SerializeField] public GUIManager guiManager;
	[SerializeField] public LevelManager levelManager;
	[SerializeField] public CoinManager coinManager;
	[SerializeField] public PowerUpTrigger powerUpTrigger;
	[SerializeField] public System.Collections.Generic.List<AwardablePowerUpBehaviour> awardablePowerUps;
    [SerializeField] public Rating rating;
	[SerializeField] public GameObject storeContainer;
	[SerializeField] public ScreenShot screenShot;

	public bool IsGameOver { get { return isGameOver; } }

	private EnemyEventListener[] enemies;
	private bool isGameOver;
	private IDataStore dataStore;
	private bool isWatermelonHelpShown;
	[SerializeField] public WriteFlagOnEnable waterMelonHelpFlag;
	
	private void Start() {
		dataStore = EncryptedDataStore.Instance ();

		var intIsWatermelonHelpShown = 0;
		// The flag is stored as an int, where 1 means the watermelon help was already shown.
		intIsWatermelonHelpShown = dataStore.GetPlayerOption("WaterMelonHelpShown", intIsWatermelonHelpShown);
		isWatermelonHelpShown = intIsWatermelonHelpShown == 1;
	}
	
	private void Update() {
	}

	public void OnGameOver() {

		isGameOver = true;
			
		guiManager.OnGameOver();
		coinManager.OnCaught();

		if (powerUpTrigger != null) {
			powerUpTrigger.OnCaught();
		}

		// A screenshot is taken only for scores above 10.
		if (screenShot != null && guiManager.Score > 10) {
			screenShot.TakeScreenShot();
			screenShot.gameObject.SetActive(true);
		}

        rating.gameObject.SetActive(true);
		rating.OnCaught();


		levelManager.OnCaught();

		foreach (AwardablePowerUpBehaviour awardablePowerUp in awardablePowerUps) {
			awardablePowerUp.OnCaught();
		}
		
		// FindObjectsOfType returns only active objects, so inactive equippables are not notified.
		var equippables = FindObjectsOfType(typeof(EquippablePowerUpBehaviour));
		
		foreach (EquippablePowerUpBehaviour equippablePowerUpBehaviour in equippables) {
			equippablePowerUpBehaviour.OnCaught();
		}

		var clickables = (Clickable[])FindObjectsOfType(typeof(Clickable));
		foreach (Clickable click in clickables) {
			click.enabled = false;
		}

		var restartMethodName = "RestartLevel";
		// Keeps a second game-over call from queuing another reload.
		if (!IsInvoking (restartMethodName)) {
			Invoke (restartMethodName, 5f);
		}
		Invoke ("ActivateStore", 4f);
	}

	private void ActivateStore() {
		storeContainer.SetActive (true);
	}

	private void RestartLevel() {
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void OnWatermelon() {
        var enemies = FindObjectsOfType(typeof(EnemyEventListener));
		foreach (EnemyEventListener listener in enemies) {
			listener.ChangeToWatermelonHead ();			
		}

		guiManager.OnWatermelonHead ();

		// The help flag object is activated only while the stored flag says the help has not been
		// shown.
		if (!isWatermelonHelpShown && waterMelonHelpFlag != null) {
			waterMelonHelpFlag.gameObject.SetActive (true);
		}
	}
	
	public void OnWatermelonRevert() {
		var enemies = FindObjectsOfType(typeof(EnemyEventListener));
		foreach (EnemyEventListener listener in enemies) {
			listener.RevertWatermelonHead();			
		}
	}
	
	public void OnPause() {
		var clickables = (Clickable[])FindObjectsOfType(typeof(Clickable));
		foreach (Clickable click in clickables) {
			click.enabled = false;
		}
	}
	
	public void OnResume() {
		var clickables = (Clickable[])FindObjectsOfType(typeof(Clickable));
		foreach (Clickable click in clickables) {
			click.enabled = true;
		}
	} 
	
	public void OnPowerUp()
	{
		var enemies = FindObjectsOfType(typeof(EnemyEventListener));
		
		foreach (EnemyEventListener listener in enemies) {
			listener.OnPowerUp();		
		}

		guiManager.OnPowerUp ();
	}
	
	public void OnPowerDown() {
		var enemies = FindObjectsOfType(typeof(EnemyEventListener));

		foreach (EnemyEventListener listener in enemies) {
			listener.ResetCollisionBehaviour();	
		}

		guiManager.OnPowerDown ();
	}
	
	public void DisposeEnemy(EnemyEventListener enemy, float time) {	
		enemy.SelfDestruct (time);
	}
}

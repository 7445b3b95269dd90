/*
 * Shows first-time help panels from progress read out of the data store at Start. The basics panel
 * opens one second after Start, and only on the park scene.
 */
using UnityEngine;

public class InstructionManager : MonoBehaviour {
	private IDataStore dataStore;
	private int roundsCount = 0;
	private int highScore = 0;
	private string controlMethod;
	public GameObject instructionParent;
	public GameObject howToPlayInstructionJoyStick;
	public GameObject howToPlayInstructionTouch;
	public GameObject storeInstruction;

	void Start () {
		dataStore = EncryptedDataStore.Instance ();
		roundsCount = dataStore.GetPlayerOption (PlayerData.Rounds.ToString (), roundsCount);
		controlMethod = dataStore.GetPlayerOption (PlayerData.ControlMethod.ToString(), controlMethod);
		highScore = dataStore.GetPlayerOption (PlayerData.HighScore.ToString(), highScore);
		// Fires only when exactly 2 rounds and a high score of exactly 1 are stored.
		if (roundsCount == 2 && highScore == 1 && Application.loadedLevelName.ToLower() == "park_scene") {
			Invoke("ShowBasics", 1);
		}
	}

	public void ShowBasics() {
		instructionParent.SetActive (true);
		// Any stored control method other than clickNav, or none at all, gets the joystick panel.
		if (controlMethod == ControlMethod.clickNav.ToString()) {
			howToPlayInstructionTouch.SetActive(true);
		} else {
			howToPlayInstructionJoyStick.SetActive(true);
		}
	}

	public void ShowStoreInstructions() {
		// The store panel appears only while no rounds are recorded.
		if (roundsCount == 0) {
			instructionParent.SetActive (true);
			storeInstruction.SetActive(true);
		}
	}

	void Update () {	
	}
}

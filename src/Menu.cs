/*
 * Holds the menu's sound and button settings. Awake loads the sound preference, storing 1 (on)
 * when none exists, and mutes or unmutes through the sound manager. Start places the pause,
 * resume, quit and radar buttons. It then enables the radar unlock button unless a stored expiry
 * date is still in the future.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

/**
 * Manages the sound button, button of the menu,
 * What happens on a click event of the buttons
 * and sounds
 */
public class Menu: MonoBehaviour {
	public Texture pauseButton;
	private bool enableMenu = false;

	public float buttonLeft;
	public float buttonTop;
	public float buttonWidth;
	public float buttonHeight;

	//Screen measurements for resume and quit buttons
	public float resumeButtonLeft;
	public float resumeButtonTop;
	public float resumeButtonWidth = 240;
	public float resumeButtonHeight = 50;
	
	public float quitButtonLeft;
	public float quitButtonTop;
	public float quitButtonWidth = 240;
	public float quitButtonHeight = 50;

	public Rect unlockRadarButton;
	
	public GUIStyle guiStyle;
	public AdManager adMan;
	public SoundManager soundMan;
	public GameEventListener gameEventListener;
	public GUIManager guiManager;

	private GUIScaler guiScaler;
	private IDataStore dataStore;

	private FacebookConnector facebookConnector;

	private bool soundOn = true;
	private bool enabledMenu; //should enable the menu after pause
	private bool enableUnlockRadar = true; //should we enable the radar unlock Button?

	void Start () {
		buttonLeft = Constants.TARGET_DEVICE_WIDTH - buttonWidth;
		// With width 240 and height 50, resume sits at left 200 and top 190, and quit starts at
		// top 240, directly below it.
		resumeButtonLeft = 320 - (resumeButtonWidth / 2);
		resumeButtonTop = 240 - (resumeButtonHeight);
		quitButtonLeft = 320 - (quitButtonWidth / 2);
		quitButtonTop = 240 ;
		unlockRadarButton.x = resumeButtonLeft;
		// Puts the radar button's top two of its own heights above the resume button.
		unlockRadarButton.y = resumeButtonTop - (unlockRadarButton.height * 2);
		guiScaler = new GUIScaler();

		dataStore = EncryptedDataStore.Instance();
		string expirationDateStr = String.Empty;
		expirationDateStr = dataStore.GetPlayerOption(PlayerData.BaldyRadar.ToString(), expirationDateStr);
		// An empty stored value means no expiry was saved, so the unlock button is offered.
		if(expirationDateStr == String.Empty){
			enableUnlockRadar = true;
		} else {
			// The button returns once the stored expiry time has been reached.
			enableUnlockRadar = DateTime.Parse(expirationDateStr) <= DateTime.Now;
		}
	}
	
	void Awake(){
		if(!PlayerPrefs.HasKey("Sound")){
			PlayerPrefs.SetInt("Sound", 1);
		}

		int soundPref = PlayerPrefs.GetInt("Sound");
		soundOn = soundPref == 1;
		UpdateSound();

	}

	void OnGUI(){
	}

	void UpdateSound(){
		if(soundOn){
			soundMan.UnmuteSounds();
		} else {
			soundMan.MuteSounds();
		}
	}

	void Update(){
	}

	public void Quit () { 
		Application.Quit();
	}
}

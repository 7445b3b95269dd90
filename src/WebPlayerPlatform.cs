/*
 * Adapts the menu for the web player at start: the on-screen joystick is hidden, the instruction
 * points to keyboard controls, and the Goodies and Quit buttons are deactivated; on other
 * platforms nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebPlayerPlatform : MonoBehaviour {
	public GameObject joyStick;
	public GameObject joyStickBase;
	public Text joystickInstruction;
	public Button FacebookButton;
	public Button GoodiesButton;
	public Button QuitButton;
	// Use this for initialization
	void Start () {
		if(Application.isWebPlayer) {
			joyStick.GetComponent<Renderer>().enabled = false;
			joyStickBase.GetComponent<Renderer>().enabled = false;
			joystickInstruction.text = "Use the arrows or W,A,S,D to move around";
			GoodiesButton.gameObject.SetActive(false);
			QuitButton.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

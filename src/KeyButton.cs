using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class KeyButton : MonoBehaviour {

	private UnityEngine.UI.Button uiButton;
	public KeyCode key;
	// Use this for initialization
	void Start () {
		uiButton = gameObject.GetComponent<UnityEngine.UI.Button>();
	}
	
	// Update is called once per frame
	void Update () {
		// Fires the button's onClick on key release, so a key press acts like a tap.
		if (Input.GetKeyUp(key)) {
			uiButton.onClick.Invoke ();
		}
	}
}

/*
 * Holds inspector references to a Facebook object and two buttons, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowsPhone8Platform : MonoBehaviour {
	public GameObject facebookObject;
	public Button facebookButton;
	public Button goodiesButton;

	void Awake() {
	}
	// Use this for initialization
	void Start () {
		
	}
	
}

/*
 * Shows or hides its own menu object, optionally hiding another panel first so this replaces it.
 */
using UnityEngine;

public class MenuNavigator : MonoBehaviour {
	
	public void OpenMenu(GameObject other){
		other.SetActive(false);
		OpenMenu();
	}

	public void OpenMenu(){
		this.gameObject.SetActive(true);
		this.enabled = true;
	}

	public void CloseMenu(){
		this.gameObject.SetActive(false);
		this.enabled = false;
	}
}

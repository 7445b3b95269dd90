using UnityEngine;

public class EnabledOnMobileInternet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Active only on a carrier data connection; Wi-Fi or no connection deactivates the object
		// at start.
		bool isEnabled = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		gameObject.SetActive (isEnabled);
	}
	
	// Update is called once per frame
	void Update () {
	}
}

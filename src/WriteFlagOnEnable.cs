using UnityEngine;

public class WriteFlagOnEnable : MonoBehaviour {
	public string flagName = string.Empty;
	private IDataStore dataStore;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Writes 1 and flushes on every enable; an empty flagName writes nothing.
	/// </summary>
	void OnEnable() {
		this.dataStore = EncryptedDataStore.Instance ();
		if (flagName != string.Empty) {
			dataStore.SetPlayerOption<int> (flagName, 1);
			dataStore.ForceWrite();
		}
	}

	// Update is called once per frame
	void Update () {
	}
}

using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Menu entry that tells until when the radar stays active.
/// </summary>
public class PersistentMenuItem : MonoBehaviour {
	public Text text;

	void OnEnable() {
		OnChangeSetting();
	}

	/// <summary>
	/// Rereads the stored expiry. An empty or past one leaves the text as it is.
	/// </summary>
	public void OnChangeSetting() {
		string expirationDateStr = string.Empty;
		expirationDateStr = EncryptedDataStore.Instance().GetPlayerOption(PlayerData.BaldyRadar.ToString(), expirationDateStr);
		if (expirationDateStr != string.Empty && DateTime.Parse(expirationDateStr) > DateTime.Now) {
			text.text = "Radar active until " + expirationDateStr;
		}
	}
}

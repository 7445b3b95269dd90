using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySelection : MonoBehaviour, ISelectHandler {
	public Inventory inventory;
	public Text equipText;
	public string assetName = "InvItem";

	
	/// <summary>
	/// Whenever the event system selects this row, it becomes the inventory's current selection.
	/// </summary>
	public void OnSelect (BaseEventData eventData) {
		inventory.selectedInvSelection = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

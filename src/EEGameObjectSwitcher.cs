/*
 * Once at start, each object in eeGameObjects is set active to match
 * ExecutiveEdition.isExecutiveEdition, and each object in freeGameObjects to the opposite.
 */
using UnityEngine;
using System.Collections.Generic;

public class EEGameObjectSwitcher : MonoBehaviour {

	public List<GameObject> eeGameObjects;
	public List<GameObject> freeGameObjects;

	// Use this for initialization
	void Start () {
		SelectGameObjects();
	}

	void SelectGameObjects(){
		foreach (GameObject go in eeGameObjects) {
			go.SetActive(ExecutiveEdition.isExecutiveEdition);
		}

		foreach (GameObject go in freeGameObjects) {
			go.SetActive(!ExecutiveEdition.isExecutiveEdition);
		}
	}

	// Update is called once per frame
	void Update () {
	}
}

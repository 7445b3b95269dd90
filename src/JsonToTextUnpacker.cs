/*
 * Fetches a JSON feed from url at Start and writes its promo text into the UI once the request
 * ends without error. A failed request is only logged, and the texts keep their values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class JsonToTextUnpacker : MonoBehaviour {

	public string url = "http://www.promo-feed.example/promo.json";
	public List<GameObject> textParentNodes;
	void Start () {

		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));

	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);
			PopulateText(www.text);
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
	}


	
	// Update is called once per frame
	void Update () {
	
	}

	private void PopulateText(string json) {
		object feed = GA_MiniJSON.JsonDecode (json);
		
		// Only a top-level JSON object is used; any other result leaves every node unchanged.
		if (feed != null && feed.GetType() == typeof(Hashtable)) {
			Hashtable promoHashTable = (Hashtable)feed;
			foreach (GameObject parentNode in textParentNodes) {
				if (promoHashTable.ContainsKey(parentNode.name)) {
					// The entry under a node's name must itself be an object holding a string
					// "text"; other shapes make these casts throw.
					Hashtable promoText = (Hashtable)promoHashTable[parentNode.name];
					string promoString = (string)promoText["text"];
					// Passing true includes inactive Texts, and only the first one found is set.
					Text[] childTexts = parentNode.GetComponentsInChildren<Text>(true);
					if (childTexts.Length > 0) {
						childTexts[0].text = promoString;
					}
				}
			}
		}

	

	}
}

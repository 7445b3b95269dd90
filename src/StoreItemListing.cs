/*
 * Fills a store entry's child labels and requirement icons from its inspector values on start, and
 * removes the entry when it is executive-only outside that edition.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemListing : MonoBehaviour {
	private static readonly string coinReqText = "CoinReqText";

	public int coinCost = 5;
	public int minScore = 10;
	public bool adRequirement = true;
	public bool fbRequirement = false;
	public bool execEdOnly = false;
	public EquipAssets assetName;
	public string itemDescription = string.Empty;
	
	public Image itemIcon;

	Text coinCostText;
	Text minScoreText;

	// Use this for initialization
	void Start () {
		// The executive edition never requires an ad, which also hides the ad icon below.
		if(ExecutiveEdition.isExecutiveEdition)
			adRequirement = false;
		Text[] textList = GetComponentsInChildren<Text>();
		foreach(Text text in textList) {
			if(text.name == coinReqText) {
				text.text = "" + coinCost;
				coinCostText = text;
			} else if (text.name == "MinScoreText") {
				// The label's own text is the format string, so "Score {0}" with minScore 10
				// becomes "Score 10".
				text.text = string.Format(text.text, minScore);
				minScoreText = text;
			} else if(text.name == "PlusAdText") {
				text.gameObject.SetActive(adRequirement || fbRequirement);
			}
		}
		// Inactive images are included so icons that start switched off can still be shown.
		Image[] imageList = GetComponentsInChildren<Image>(true);
		foreach(Image image in imageList) {
			if(image.name == "AdIcon") {
				image.gameObject.SetActive(adRequirement);
			} else if (image.name == "FbIcon") {
				image.gameObject.SetActive(fbRequirement);
			}
		}

		if(execEdOnly && !ExecutiveEdition.isExecutiveEdition) {
			GameObject.DestroyImmediate(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

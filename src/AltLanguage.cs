/*
 * Replaces its Text component's content once, at Start, with the alternate text when the
 * provider's current language matches the chosen one; otherwise the text stays as set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class AltLanguage : MonoBehaviour {

	Text masterText;

	public SystemLanguage language;

	[TextArea(5,3)]
	public string altLanguageText;

	ILanguageProvider languageProvider;

	// Use this for initialization
	void Start () {

		masterText = GetComponent<Text> ();

		languageProvider = LanguageProvider.GetInstance ();

		if (languageProvider.GetLanguage () == language) {
			masterText.text = altLanguageText;
		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Shares a feed post through facebookConnector and, if the post succeeds, grants the radar for one
 * day. ShareOnFacebook passes AwardRadar as the callback, so AwardRadar gets the feed result and
 * either stores the expiry and refreshes guiManager and persistentMenuItem, or writes a message to
 * persistentMenuItem's text.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;


public class FacebookAcquirableRadar : MonoBehaviour {

	public FacebookConnector facebookConnector;
	public GUIManager guiManager;
	public PersistentMenuItem persistentMenuItem;

	protected void AwardRadar(FBResult result)
	{
		Dictionary<string, object> outputDictionary = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		bool cancelled = outputDictionary != null && outputDictionary.ContainsKey("cancelled") && (bool)outputDictionary["cancelled"];
		
		// Success needs no error, no cancel flag, and a post_id or id key in the response.
		if (string.IsNullOrEmpty(result.Error) && !cancelled && outputDictionary != null
			&& (outputDictionary.ContainsKey("post_id") || outputDictionary.ContainsKey("id")))
		{
			IDataStore instance = EncryptedDataStore.Instance();

			// Stores local time one day ahead as text, e.g. a share at noon stores noon of the
			// next day.
			instance.SetPlayerOption(PlayerData.BaldyRadar.ToString(), System.DateTime.Now.AddDays(1).ToString());

			guiManager.SetBaldyRadar();
			persistentMenuItem.OnChangeSetting();
		}else if(cancelled){
                //show error
			persistentMenuItem.text.text = "Share cancelled, try again.";
		}else {
                //show error
                string feedback = "Error acquiring radar: " + result.Error;
                Debug.Log(feedback);
			persistentMenuItem.text.text = feedback;
		}
        
	}

	public void ShareOnFacebook(){
		facebookConnector.ShareOnFacebook(AwardRadar);
	}
}

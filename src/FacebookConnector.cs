/*
 * Wraps the Facebook SDK for the game: login, profile picture loading, challenges, feed and photo
 * posts, and score upload and display. Awake starts FB.Init and keeps the component disabled until
 * SetInit runs. Actions call FB.Login, FB.API, FB.Feed or FB.AppRequest with a callback that later
 * updates shared UI fields such as popupPanel, popupText, blockingOverlay and scoreBoard.
 * PostImage keeps its arguments in tempImage and tempMessage across a login so that
 * PostImageAfterLogin can post them afterwards. ParseScore turns a scores response into
 * PlayerScore values for scoreBoard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine.UI;
using AssemblyCSharp;

public class FacebookConnector : MonoBehaviour {

	/// <summary>
	/// Holds the profile picture once MyPictureCallback receives it; null until then.
	/// </summary>
	public Texture texture = null;

	#region private members 	
	private delegate void LoadPictureCallback( Texture texture );
	#endregion

    public GameObject popupPanel;
    public Text popupText;

    public ScoreBoard scoreBoard;
	/// <summary>
	/// Image and message waiting for a login started by PostImage; PostImageAfterLogin reads them.
	/// </summary>
	private byte[] tempImage;
	private string tempMessage=string.Empty;
	public GameObject blockingOverlay;
	public MenuNavigator facebookMenu;
	public MenuNavigator mainMenu;

	void Awake() {
		// Stays disabled until FB.Init reports back through SetInit, which enables it again.
		enabled = false;
		FB.Init(this.SetInit, this.OnHideUnity); 
	}

	public void Login (){
		// When already logged in, no login dialog opens and the main menu is shown at once, as
		// OnLoggedIn does after a new login.
		if (!FB.IsLoggedIn) {
			FB.Login ("public_profile,user_friends,email,publish_actions", LoginCallback);

		} else {
			if(facebookMenu!=null && mainMenu!=null)
				facebookMenu.OpenMenu(mainMenu.gameObject);
		}
	}

	/// <summary>
	/// Runs as a coroutine; the texture reaches callback only after the download has finished, one
	/// frame or more later.
	/// </summary>
	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		Debug.Log("Start www");
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("yield www");
		callback(www.texture);
		Debug.Log("callback www");
	}

	void LoadPictureAPI(string url, LoadPictureCallback callback)
	{
		// Two steps: the Graph call returns JSON holding the picture address, which is extracted,
		// and only then is the image downloaded. On an error the callback is never called.
		FB.API(url, HttpMethod.GET, delegate (FBResult result) {
			if (result.Error != null)
			{
				Util.LogError(result.Error);
				return;
			}

			string imageUrl = Util.DeserializePictureURLString(result.Text);
			Debug.Log("##### imageURL = " + imageUrl);
			StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
		});
	}

	void LoadPictureURL(string url, LoadPictureCallback callback)
	{
		StartCoroutine(LoadPictureEnumerator(url, callback));
	}

	public void LoginCallback(FBResult result)
	{
		Debug.Log ("LoginCallback" );
		// The login state is checked rather than the result, so a cancelled or failed login simply
		// does nothing.
		if (FB.IsLoggedIn) {
			OnLoggedIn();
		}
	}
			
	void OnLoggedIn()
	{

		if(facebookMenu!=null && mainMenu!=null)
			facebookMenu.OpenMenu(mainMenu.gameObject);
		

		Debug.Log("Logged in. ID: " + FB.UserId);

	
		// Asks for a 128 by 128 picture of the current user; it arrives later in
		// MyPictureCallback.
		LoadPictureAPI(Util.GetPictureURL("me",128,128), MyPictureCallback );

	}

	void MyPictureCallback(Texture texture) {
		Debug.Log ("texture = " + texture );
		this.texture = texture;
	}

    private void SetInit()
    {
		Debug.Log("SetInit");
        enabled = true; 

		if (FB.IsLoggedIn)
		{
			Debug.Log("Already logged in");
		
		}
		
    }

    private void OnHideUnity(bool isGameShown)
    {
		Debug.Log("OnHideUnity");
        // Stops game time while the SDK reports the game as hidden and restores normal speed when
        // it is shown again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

	public void Challenge(){
		// The overlay stays up until appRequestCallback hides it.
		if(blockingOverlay!=null)
			blockingOverlay.SetActive(true);
		FB.AppRequest(
			"I challenge you to Slap the Baldy",
			null,
			null,
			null,
			null,
			string.Empty,
			"Slap the Baldy challenge",
			appRequestCallback
			);
	}

	void appRequestCallback (FBResult result)
	{
		if(blockingOverlay!=null)
			blockingOverlay.SetActive(false);
		string resultString = string.Empty;
		
		Debug.Log("appRequestCallback: " + result);
		if (result != null) {
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
			object obj = 0; 
			// "cancelled" is tested before "request". An empty or unreadable response shows the
			// error, and any other response the dictionary's ToString text.
			if(responseObject == null) {
				resultString = result.Error;
			} else if(responseObject.TryGetValue ("cancelled", out obj)) {
				Debug.Log ("Request cancelled");
				resultString = "Request cancelled";
			} else if(responseObject.TryGetValue ("request", out obj)) {
				resultString = "Request sent ";
				Debug.Log("Request sent");
			}else
				resultString = responseObject.ToString ();
		}
		// The popup opens even for a null result, then with an empty message.
		popupPanel.SetActive(true);
        popupText.text = resultString;
	}
    

    public void ShareOnFacebook(FacebookDelegate callback=null)
    {        
		string urlTag = string.Empty;
		// Seeds with whole seconds since startup; the int Range then gives 10000 to 9999998, e.g.
		// 4821733, appended to the link after ?fb_.
		UnityEngine.Random.seed = (int) Time.realtimeSinceStartup;
		int val = UnityEngine.Random.Range(10000,9999999);
		urlTag += val;
        // callback may be null; it is handed to FB.Feed unchanged, so callers such as
        // FacebookAcquirableRadar get the feed result.
        FB.Feed(
            string.Empty,
            "http://www.game-home.example/?fb_"+urlTag,
            Constants.GAME_NAME,
            Constants.FACEBOOK_POST_CAPTION,
			Constants.FACEBOOK_POST_DESCRIPTION,
            "https://images.example/share-picture.png",
            string.Empty,
			string.Empty,
			string.Empty,
            string.Empty,
            null,
            callback
        );
    }

    public void PostScore(int score)
    {
        // Without a login the score is dropped; the upload result is only logged.
        if (FB.IsLoggedIn)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["score"] = score.ToString();
            FB.API("/me/scores", HttpMethod.POST, delegate (FBResult r) {
                Debug.Log("Score Post Result: " + r.Text);
            }, data);
        }
    }

	private void PostImageAfterLogin( FBResult result ){
		// A cancelled or failed login posts nothing, rather than asking for the login again.
		if (FB.IsLoggedIn) {
			PostImage (tempImage, tempMessage);
		}
	}


	public void PostImage(byte[] image, string postMessage="When I finally got caught in Slap the Baldy") {
		// Cleared first; when PostImageAfterLogin calls back in, its image argument was already
		// read from tempImage, so the bytes still reach the post.
		tempImage=null;
		if (!FB.IsLoggedIn) {
			tempImage=image;
			tempMessage=postMessage;
			FB.Login ("public_profile,user_friends,email,publish_actions", PostImageAfterLogin);
			return;
		}

		// The tag starts with ?, so the link in the name field reads ?fb_? followed by digits.
		string urlTag= "?";
		UnityEngine.Random.seed = (int) Time.realtimeSinceStartup;
		int val = UnityEngine.Random.Range(10000,9999999);
		urlTag += val;
		WWWForm wwwForm = new WWWForm();
		// The photo is sent as a form file field named image, with postMessage and the link in the
		// name field.
		wwwForm.AddBinaryData("image", image, "slapthebaldy_victory.png");

        wwwForm.AddField("name", postMessage + " (http://www.game-home.example/?fb_"+urlTag+")");

		FB.API("me/photos", HttpMethod.POST, delegate (FBResult r) {
			Debug.Log("ScreenShot Posted");
		}, wwwForm);
	}

    public void ViewScores()
    {
		// The scoreboard is shown even when the request fails, then with the empty list ParseScore
		// returns.
		FB.API ("/YOUR_APP_ID/scores/", HttpMethod.GET, delegate(FBResult r) {
			List<PlayerScore> scores = ParseScore(r.Text);
			scoreBoard.gameObject.SetActive(true);
			scoreBoard.PlotScores(scores);

		}, null);
    }

    /// <summary>
    /// Expects {"data":[{"user":{"name":...},"score":...}]}. Keys outside "data" are ignored. An
    /// entry without a score keeps 0, and one without a name keeps null. Scores and names are also
    /// appended to popupText. An empty or unreadable body, as a failed request gives, has no scores.
    /// </summary>
    List<PlayerScore> ParseScore(string scoreJson)
    {

		Dictionary<string, object> dict =  Json.Deserialize(scoreJson) as Dictionary<string, object>;

		List<PlayerScore> scoreList = new List<PlayerScore>();

		if (dict == null) {
			return scoreList;
		}

		foreach(KeyValuePair<string,object> field in dict)
		{
			Debug.Log("SCORE_KEY_VAL = " + field.Key + " = " + field.Value);
			// Only the data key is used; other top-level keys are only logged.
			if(field.Key == "data")
			{

				IList dataList = field.Value as IList;

				Debug.Log("**** " + dataList);
				foreach(object item in dataList)
				{
					Debug.Log ("### " + item);
					Dictionary<string, object> itemDict =  item as Dictionary<string, object>;
					PlayerScore playerScore = new PlayerScore();

					foreach(KeyValuePair<string,object> itemField in itemDict){

						if(itemField.Key == "score")
						{
							popupText.text += itemField.Key  + " = " + itemField.Value;

							// MiniJSON reads whole numbers as long, so the value goes through its
							// text, e.g. 2 becomes "2" and then 2. A value outside int range makes
							// int.Parse throw.
							playerScore.Score = int.Parse(itemField.Value.ToString());
						}
						else if(itemField.Key == "user")
						{
							Dictionary<string, object> user = itemField.Value as Dictionary<string, object>;
							foreach(KeyValuePair<string,object> userField in user)
							{
								if(userField.Key == "name")
								{
									popupText.text += userField.Value;
									playerScore.Name = userField.Value as string;
								}
							}
						}
						else
							Debug.Log (itemField.Key  + " = " + itemField.Value);
					}

					// Added once per entry even if neither score nor name was found; being a
					// struct, the value is copied into the list.
					scoreList.Add(playerScore);

				}

			}


		}

		return scoreList;
    }

    public void Logout()
    {
        FB.Logout();
    }

	public void DummyScore()
	{
		// Two fixed entries: the first gives Name Test Player One and Score 2, the second Test
		// Player Two and 0; the application objects fall to the logging branch.
		string dummyJson = "{  \"data\": [    {      \"user\": {        \"id\": \"TEST_USER_ID_1\",        \"name\": \"Test Player One\"      },      \"score\": 2,      \"application\": {        \"name\": \"Slap the Baldy - Test1\",        \"namespace\": \"com_pririvia\",        \"id\": \"YOUR_TEST_APP_ID\"      }    },    {     \"user\": {        \"id\": \"TEST_USER_ID_2\",        \"name\": \"Test Player Two\"      },      \"score\": 0,      \"application\": {        \"name\": \"Slap the Baldy - Test1\",        \"namespace\": \"com_pririvia\",        \"id\": \"YOUR_TEST_APP_ID\"      }    }  ]}";
		List<PlayerScore> scores = ParseScore(dummyJson);
		scoreBoard.gameObject.SetActive(true);
		scoreBoard.PlotScores(scores);
	}

}


/// <summary>
/// One scoreboard row; a default value has a null Name and a Score of 0.
/// </summary>
public struct PlayerScore
{
	private string name;
	private int score;

	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	public int Score
	{
		get { return score; }
		set { score = value; }
	}
}

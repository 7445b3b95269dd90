// Stand-in for the Facebook SDK (FB, FBResult, Util, Facebook.MiniJSON): no Facebook service is
// reached. A stand-in user logs in; dialogs answer as cancelled unless a test's own call sets
// dialogPosts; the Graph calls the game makes are answered from what the stand-in keeps.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; }
	public string Error { get; }
}

public static class FB
{
	const string userName = "Stand-in Player";
	/// <summary>Whether the feed and request dialogs post (true) or are cancelled (false).</summary>
	public static bool dialogPosts;
	/// <summary>The picture address that a GET of Util.GetPictureURL's address answers.</summary>
	public static string pictureUrl = "http://127.0.0.1/picture.png";
	/// <summary>Scores kept by user name, and the photos posted.</summary>
	public static readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	public static readonly List<byte[]> photos = new List<byte[]>();
	static int lastId;

	public static bool IsLoggedIn { get; private set; }
	/// <summary>
	/// A fixed id while logged in; the SDK gives the signed-in account's own id.
	/// </summary>
	public static string UserId => IsLoggedIn ? "1000" : string.Empty;

	/// <summary>
	/// Calls back at once and ignores onHideUnity and authResponse; the SDK first initializes
	/// before its callback.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null) => onInitComplete();

	public static void Login(string scope, FacebookDelegate callback = null)
	{
		// Ignores scope and shows no permission prompt, unlike the SDK's login dialog.
		IsLoggedIn = true;
		callback?.Invoke(new FBResult(JsonConvert.SerializeObject(new { user_id = UserId })));
	}

	public static void Logout() => IsLoggedIn = false;

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback) =>
		callback?.Invoke(new FBResult(dialogPosts ? JsonConvert.SerializeObject(new { post_id = UserId + "_" + ++lastId }) : "{\"cancelled\":true}"));

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
		string data, string title, FacebookDelegate callback) =>
		callback?.Invoke(new FBResult(dialogPosts ? JsonConvert.SerializeObject(new { request = (++lastId).ToString(), to = new string[0] }) : "{\"cancelled\":true}"));

	/// <summary>formData is a Dictionary&lt;string, string&gt; or a WWWForm.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, object formData = null)
	{
		string path = query.Split('?')[0].Trim('/');
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult(string.Empty, "An active access token must be used to query information about the current user.");
		else if (method == HttpMethod.POST && path == "me/scores")
		{
			scores[userName] = int.Parse(((Dictionary<string, string>)formData)["score"]);
			result = new FBResult("{\"success\":true}");
		}
		else if (method == HttpMethod.GET && path.EndsWith("scores"))
			result = new FBResult(JsonConvert.SerializeObject(new { data = scores.Select(s => new { user = new { name = s.Key }, score = s.Value }) }));
		else if (method == HttpMethod.POST && path == "me/photos")
		{
			photos.Add(((WWWForm)formData).files.Values.First());
			result = new FBResult(JsonConvert.SerializeObject(new { id = (++lastId).ToString() }));
		}
		else if (method == HttpMethod.GET && path.EndsWith("/picture"))
			result = new FBResult(JsonConvert.SerializeObject(new { data = new { url = pictureUrl } }));
		else
			result = new FBResult(string.Empty, "Unsupported request: " + query);
		callback?.Invoke(result);
	}
}

public static class Util
{
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) =>
		"/" + facebookID + "/picture?redirect=false&width=" + width + "&height=" + height;

	public static string DeserializePictureURLString(string response) =>
		((Dictionary<string, object>)((Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(response))["data"])["url"] as string;

	public static void LogError(string message) => Debug.LogError(message);
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) =>
			UnityEngine.MiniJson.Parse(json, () => new Dictionary<string, object>(), () => new List<object>(), true);
	}
}

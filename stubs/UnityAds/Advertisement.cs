// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad service is reached. A shown
// video reports the result the stand-in holds, Skipped unless a test's own call sets another.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; set; }
		/// <summary>What a shown ad reports.</summary>
		public static ShowResult result = ShowResult.Skipped;

		public static void Initialize(string appId, bool testMode) => isInitialized = true;
		public static bool isReady() => isInitialized;
		public static void Show(string zoneId, ShowOptions options) => options.resultCallback?.Invoke(result);
	}
}

namespace UnityEngine.Advertisements.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) =>
			UnityEngine.MiniJson.Parse(json, () => new Dictionary<string, object>(), () => new List<object>(), true);
	}
}

// Stand-in for the GameAnalytics SDK (GA, GA_MiniJSON): no service is reached; design events are
// kept in order where a run can read them.
using System.Collections;
using System.Collections.Generic;

public static class GA
{
	public class Settings
	{
		public readonly DesignEvents Design = new DesignEvents();
	}

	public class DesignEvents
	{
		public void NewEvent(string eventName) => events.Add(new KeyValuePair<string, float?>(eventName, null));
		public void NewEvent(string eventName, float value) => events.Add(new KeyValuePair<string, float?>(eventName, value));
	}

	public static readonly Settings API = new Settings();
	/// <summary>The design events sent, in order, with their values.</summary>
	public static readonly List<KeyValuePair<string, float?>> events = new List<KeyValuePair<string, float?>>();
}

public static class GA_MiniJSON
{
	/// <summary>JSON to Hashtable, ArrayList, string, double, bool or null; null for text that is not JSON.</summary>
	public static object JsonDecode(string json) => UnityEngine.MiniJson.Parse(json, () => new Hashtable(), () => new ArrayList(), false);
}

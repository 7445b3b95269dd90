// Stand-in JSON reader shared by the SDK stand-ins' MiniJSON classes; parsing hands on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	static class MiniJson
	{
		/// <summary>JSON text to the given object and list types, strings, numbers, bools or null; null for text that is not JSON.</summary>
		public static object Parse(string json, Func<IDictionary> newObject, Func<IList> newList, bool integersAsLong)
		{
			try { return json == null ? null : Convert(JToken.Parse(json), newObject, newList, integersAsLong); }
			catch (JsonException) { return null; }
		}

		static object Convert(JToken token, Func<IDictionary> newObject, Func<IList> newList, bool integersAsLong)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					IDictionary o = newObject();
					foreach (JProperty p in ((JObject)token).Properties()) o[p.Name] = Convert(p.Value, newObject, newList, integersAsLong);
					return o;
				case JTokenType.Array:
					IList a = newList();
					foreach (JToken t in token.Children()) a.Add(Convert(t, newObject, newList, integersAsLong));
					return a;
				case JTokenType.Integer: return integersAsLong ? (object)token.Value<long>() : token.Value<double>();
				case JTokenType.Float: return token.Value<double>();
				case JTokenType.Boolean: return token.Value<bool>();
				case JTokenType.Null: return null;
				default: return token.ToString();
			}
		}
	}
}

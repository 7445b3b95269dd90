/*
 * Copies slide settings out of a JSON object into a Slide. Only the keys that are present are
 * written, so fields without a matching key keep their values.
 */
using System.Collections;

public class JSONDeserialiserVisitor {

	/// <summary>
	/// Only a JSON object fills the Slide; any other JSON leaves it unchanged.
	/// </summary>
	public void Deserialise(string json, Slide slide) {
		Hashtable jsonHashtable = GA_MiniJSON.JsonDecode(json) as Hashtable;
		if (jsonHashtable != null) {
			Deserialise(jsonHashtable, slide);
		}
	}

	public void Deserialise(Hashtable jsonHashtable, Slide slide) {
		// float.Parse throws on text that isn't a number.
		if (jsonHashtable.ContainsKey("duration") && jsonHashtable["duration"] != null) {
			slide.duration = float.Parse(jsonHashtable["duration"].ToString());
		}
		if (jsonHashtable.ContainsKey("coordinates") && jsonHashtable["coordinates"] is Hashtable) {
			Hashtable coordinates = jsonHashtable["coordinates"] as Hashtable;
			slide.slideCoordinates = new SlideCoordinates();
			// Each of the four coordinate keys must be present; a missing one makes ToString throw
			// on null.
			slide.slideCoordinates.x = int.Parse(coordinates["x"].ToString());
			slide.slideCoordinates.y = int.Parse(coordinates["y"].ToString());
			slide.slideCoordinates.width = int.Parse(coordinates["width"].ToString());
			slide.slideCoordinates.height = int.Parse(coordinates["height"].ToString());
		}
		if (jsonHashtable.ContainsKey("imageUrl")) {
			slide.imageUrl = jsonHashtable["imageUrl"].ToString();
			// The text key is read only when imageUrl exists, and it must then be present too.
			slide.slideText = jsonHashtable["text"].ToString();
		}
	}
}

using UnityEngine;
using System;

[Serializable]
public class Slide {
	public GameObject slideGameObject;
	public SlideCoordinates slideCoordinates;
	public string slideText;
	public string imageUrl;
	/// <summary>
	/// Seconds the slide stays on screen.
	/// </summary>
	public float duration;
}

/// <summary>
/// The region of the source image that the slide shows, in pixels.
/// </summary>
[Serializable]
public class SlideCoordinates {
	public string slideName;
	public int x;
	public int y;
	public int width;
	public int height;
}

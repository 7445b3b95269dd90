using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a capture of the screen on its image and can post it to Facebook.
/// </summary>
public class ScreenShot : MonoBehaviour {
	public Image image;
	public FacebookConnector facebookConnector;

	private byte[] png;

	/// <summary>
	/// Captures at once, from whatever the screen holds when called.
	/// </summary>
	public void TakeScreenShot() {
		Texture2D snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		snap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		snap.Apply();

		image.sprite = Sprite.Create(snap, new Rect(0, 0, snap.width, snap.height), new Vector2(.5f, .5f));
		png = snap.EncodeToPNG();
	}

	/// <summary>
	/// Posts the last capture with the connector's default game-over message.
	/// </summary>
	public void PostScreenShot() {
		facebookConnector.PostImage(png);
	}
}

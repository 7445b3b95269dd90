using UnityEngine;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Downloads each image once and hands the same texture to every later request for its url.
/// </summary>
public class RemoteTextureCache : MonoBehaviour {
	private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Waits for the download to finish, since callers read the pixels straight away.
	/// </summary>
	public Texture2D Get(string url) {
		Texture2D texture;
		if (!textures.TryGetValue(url, out texture)) {
			WWW www = new WWW(url);
			while (!www.isDone) {
				Thread.Sleep(10);
			}
			texture = www.texture;
			textures[url] = texture;
		}
		return texture;
	}
}

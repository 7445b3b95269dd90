// Stand-in for Unity's platform services (UnityEngine): time, input that a run sets, PlayerPrefs
// kept in a file, Application and SystemInfo settings, logging, WWW over real HTTP, and the
// attributes and enums the game names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
	}

	/// <summary>Input state that a run sets; presses and releases last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && held.Add(button)) down.Add(button);
			if (!pressed && held.Remove(button)) up.Add(button);
		}

		public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		public static bool GetMouseButtonUp(int button) => up.Contains(button);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		internal static void EndFrame() { down.Clear(); up.Clear(); keysUp.Clear(); }
		internal static void Reset() { EndFrame(); held.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in memory and saved as JSON to <see cref="path"/>, so that a restart keeps them.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		public static string path = Path.Combine(Path.GetTempPath(), "unity-playerprefs.json");
		static Store store;
		static Store Prefs => store ?? (store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store());

		public static void SetInt(string key, int value) { DeleteKey(key); Prefs.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); Prefs.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Prefs.strings[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) => Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
		public static void DeleteKey(string key) { Prefs.ints.Remove(key); Prefs.floats.Remove(key); Prefs.strings.Remove(key); }
		public static void DeleteAll() => store = new Store();
		public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Prefs));
		/// <summary>Drops what is in memory, as a restart does; the next read loads the file.</summary>
		public static void Reload() => store = null;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isWebPlayer;
		public static SystemLanguage systemLanguage =
			Enum.TryParse(CultureInfo.CurrentUICulture.Parent.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
		/// <summary>The URLs the game opened, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool isQuitting;

		public static void LoadLevel(string name) => Host.LoadLevel(name);
		public static void LoadLevel(int index) => Host.LoadLevel(Host.LevelName(index));
		/// <summary>
		/// Only records the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => openedURLs.Add(url);
		/// <summary>
		/// Only raises a flag that tests read; Unity closes the player.
		/// </summary>
		public static void Quit() => isQuitting = true;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType = DeviceType.Desktop;
		public static string deviceUniqueIdentifier { get; } =
			BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
	}

	/// <summary>Writes to <see cref="output"/> when a run sets it.</summary>
	public static class Debug
	{
		public static TextWriter output;
		public static void Log(object message) => output?.WriteLine(message);
		public static void LogWarning(object message) => output?.WriteLine("Warning: " + message);
		public static void LogError(object message) => output?.WriteLine("Error: " + message);
		/// <summary>
		/// Draws nothing, whereas Unity draws the line in the Scene view for the given duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public void AddField(string fieldName, string value) => fields[fieldName] = value;
		/// <summary>
		/// The file name is dropped; Unity sends it with the data as the uploaded file's name.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => files[fieldName] = contents;
	}

	/// <summary>A real HTTP GET through HttpClient; a coroutine that yields it resumes once it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			request = Task.Run(async () =>
			{
				HttpResponseMessage response = await client.GetAsync(url);
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsByteArrayAsync();
			});
		}

		public bool isDone => request.IsCompleted;
		public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : null;
		public byte[] bytes => request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);

		public Texture2D texture
		{
			get
			{
				var texture = new Texture2D(2, 2);
				LoadImageIntoTexture(texture);
				return texture;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The limits are dropped; Unity keeps them in the attribute's public min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public sealed class TextAreaAttribute : Attribute
	{
		/// <summary>
		/// The line counts are dropped; Unity keeps them in the minLines and maxLines fields.
		/// </summary>
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}
}

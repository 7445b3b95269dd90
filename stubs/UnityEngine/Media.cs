// Stand-in for Unity's rendering, audio, particles, animation and IMGUI (UnityEngine). There is
// no renderer: these keep the state the game sets and reads. Images are decoded and encoded
// through StbImageSharp and StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Material(Shader shader) { this.shader = shader; name = string.Empty; }
		public Material(Material source) { name = source.name; shader = source.shader; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
		[NonSerialized] bool instanced;

		// The first use of material(s) gives this renderer its own copies, named as Unity names them.
		public Material[] materials
		{
			get
			{
				if (!instanced) sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
				instanced = true;
				return sharedMaterials.ToArray();
			}
			set { sharedMaterials = value.ToArray(); instanced = true; }
		}

		public Material material
		{
			get => materials.FirstOrDefault();
			set => materials = new[] { value }.Concat(sharedMaterials.Skip(1)).ToArray();
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			name = string.Empty;
		}

		Color[] Pixels => pixels ?? (pixels = new Color[width * height]);

		public Color[] GetPixels() => Pixels.ToArray();

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height) throw new ArgumentException("Texture rectangle is out of bounds");
			var block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(Pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(colors, row * blockWidth, Pixels, (y + row) * width + x, blockWidth);
		}

		/// <summary>
		/// Unity uploads the pixels to the GPU here. With no renderer there is nothing to do.
		/// </summary>
		public void Apply() { }

		/// <summary>There is no rendered frame: the capture is blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) =>
			SetPixels(destX, destY, (int)source.width, (int)source.height, Enumerable.Repeat(Color.black, (int)(source.width * source.height)).ToArray());

		/// <summary>Decodes a PNG or JPEG and resizes the texture to it; rows run bottom-up, as in Unity.</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = image.Width;
			height = image.Height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
			{
				int row = height - 1 - i / width, at = (row * width + i % width) * 4;
				pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int i = 0; i < width * height; i++)
			{
				Color c = Pixels[(height - 1 - i / width) * width + i % width];
				data[i * 4] = (byte)(Mathf.Clamp01(c.r) * 255); data[i * 4 + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
				data[i * 4 + 2] = (byte)(Mathf.Clamp01(c.b) * 255); data[i * 4 + 3] = (byte)(Mathf.Clamp01(c.a) * 255);
			}
			var stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = string.Empty };
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		[NonSerialized] float playedAt = -1;
		/// <summary>
		/// Unity plays audio in real time, unaffected by timeScale. Here playback is measured in
		/// Time.time, so a clip stays playing for as long as timeScale is zero.
		/// </summary>
		public bool isPlaying => playedAt >= 0 && (clip == null || Time.time - playedAt < clip.length);
		public void Play() => playedAt = Time.time;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public int particleCount { get; private set; }
		/// <summary>
		/// Particles are only counted and never expire, so particleCount only grows. In Unity each
		/// particle dies after its lifetime.
		/// </summary>
		public void Emit(int count) => particleCount += count;
	}

	/// <summary>Keeps its parameters. The host attaches the events its clips send: setting a trigger,
	/// or a bool to true, sends the event's message to the GameObject after the event's delay.</summary>
	public class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<(string parameter, string message, float delay)> events = new List<(string, string, float)>();

		public void AddEvent(string parameter, string message, float delay) => events.Add((parameter, message, delay));

		public void SetBool(string name, bool value) { parameters[name] = value; if (value) Fire(name); }
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;

		void Fire(string parameter)
		{
			foreach (var e in events.Where(e => e.parameter == parameter))
				Host.Schedule(e.delay, null, () => { if (this) gameObject.SendMessage(e.message); });
		}
	}

	public class GUIStyle { }

	/// <summary>Keeps what the last OnGUI pass drew: textures and label texts, in order.</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static readonly List<object> drawn = new List<object>();
		public static void DrawTexture(Rect position, Texture image) => drawn.Add(image);
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add(text);
	}
}

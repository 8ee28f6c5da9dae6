// Stand-in for Unity's art and sound, kept as plain data: Renderer, Material, Shader, Texture,
// Texture2D (a blank placeholder; EncodeToPNG writes a real PNG of its pixels), TextMesh,
// GUITexture, Animator, ParticleSystem, AudioSource, AudioClip and AudioListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name yields a new shader here, unlike Unity, where Shader.Find returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material() { color = Color.white; }
		public Material(Shader s) : this() { shader = s; }
		public Material(Material source)
		{
			objName = source.objName;
			shader = source.shader;
			foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
		}
		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) ? (T)v : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { props["_MainTex_Offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { props["_MainTex_Scale"] = value; } }
		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetFloat(string name, float f) { props[name] = f; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTextureScale(string name, Vector2 s) { props[name + "_Scale"] = s; }
		public void SetTextureOffset(string name, Vector2 o) { props[name + "_Offset"] = o; }
		/// <summary>
		/// True only for properties set on this material, unlike Unity, which answers from the
		/// properties its shader declares.
		/// </summary>
		public bool HasProperty(string name) { return props.ContainsKey(name); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material[] shared = new Material[0];
		internal bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; instanced = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
		// As in Unity, reading material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (shared.Length == 0) { shared = new[] { new Material() }; instanced = true; }
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++) shared[i] = shared[i] == null ? new Material() : new Material(shared[i]);
					instanced = true;
				}
				return shared[0];
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { Material m = material; return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		/// <summary>
		/// A box at the transform's position sized by its world scale, unlike Unity, which bounds
		/// the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// Only enabled and active are checked here, unlike Unity, where this tells whether any
		/// camera renders the object.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		/// <summary>
		/// Format and mipmap are ignored here, unlike Unity, which stores the pixels in the given
		/// format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] c) { Array.Copy(c, pixels, Math.Min(c.Length, pixels.Length)); }
		public void Apply() { }
		// Nothing is rendered here, so what is read back is blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A real PNG (8-bit RGBA) of the pixels, bottom row last as Unity stores them.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255));
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public float characterSize = 1f;
		public Color color = Color.white;
		public TextAnchor anchor;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.grey;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool v) { parameters[name] = v; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void Play(string state) { parameters["@state"] = state; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool loop = true;
		public bool playOnAwake = true;
		/// <summary>
		/// Starts true whatever playOnAwake holds, unlike Unity, where a system not set to play on
		/// awake is not playing until Play is called.
		/// </summary>
		bool playing = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Clear and Emit do nothing here, as no particles are simulated, unlike Unity, which
		/// removes or spawns particles.
		/// </summary>
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class AudioClip : Object
	{
		float seconds;
		public float length { get { return seconds; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { objName = name, seconds = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> sounding = new List<AudioSource>();
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		bool playing;
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null && enabledFlag && gameObject.activeInHierarchy;
			time = 0;
			if (playing && !sounding.Contains(this)) sounding.Add(this);
		}
		/// <summary>
		/// Both delayed forms ignore the delay and start at once, unlike Unity, which starts the
		/// clip after the delay.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		// A one-shot counts as playing, beside the source's own clip, until its length has passed.
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c != null && enabledFlag && gameObject.activeInHierarchy) oneShots.Add(new KeyValuePair<string, float>(transform.Path() + ": " + c.name + " (one shot)", Time.realtimeSinceStartup + c.length));
		}
		static readonly List<KeyValuePair<string, float>> oneShots = new List<KeyValuePair<string, float>>();
		public void Stop() { playing = false; time = 0; }
		public void Pause() { playing = false; }

		/// <summary>The sources playing now, as "object: clip".</summary>
		public static List<string> Playing()
		{
			List<string> r = new List<string>();
			foreach (AudioSource s in sounding)
				if (s.playing && !s.isDestroyed) r.Add(s.transform.Path() + ": " + s.clip.name + (s.mute ? " (muted)" : s.volume <= 0 ? " (silent)" : ""));
			oneShots.RemoveAll(o => o.Value < Time.realtimeSinceStartup);
			foreach (KeyValuePair<string, float> o in oneShots) r.Add(o.Key);
			return r;
		}

		// Sound runs on real time: a clip that is not looped stops once its length has passed.
		internal static void Advance()
		{
			foreach (AudioSource s in sounding.ToArray())
			{
				if (s.isDestroyed || !s.playing || s.clip == null) { s.playing = s.playing && !s.isDestroyed && s.clip != null; sounding.Remove(s); continue; }
				s.time += Engine.FrameTime * Mathf.Abs(s.pitch);
				if (s.time >= s.clip.length)
				{
					if (s.loop) s.time = s.clip.length > 0 ? s.time % s.clip.length : 0;
					else { s.playing = false; s.time = 0; sounding.Remove(s); }
				}
			}
		}
		internal static void Reset() { sounding.Clear(); oneShots.Clear(); }
	}
}

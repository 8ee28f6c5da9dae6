// Stand-in for Unity's Time, Application (scene loading, quitting, the data folder),
// AsyncOperation, PlayerPrefs (a plain text file in the data folder), Debug, Screen, Resources,
// Handheld and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get { return Engine.FrameCount; } }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0 ? 0 : value; deltaTime = Engine.FrameTime * scale; }
		}
		internal static void Advance(float frame)
		{
			// Real time moves by the fixed frame length here, not by the wall clock as in Unity.
			realtimeSinceStartup += frame;
			deltaTime = frame * scale;
			time += deltaTime;
		}
		internal static void Reset() { scale = 1f; time = 0; realtimeSinceStartup = 0; deltaTime = Engine.FrameTime; }
		static Time() { Reset(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
		internal int level;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }

		internal AsyncOperation(int level)
		{
			this.level = level;
			allowSceneActivation = true;
			// As in Unity, a scene that is not registered is not loaded: an error, and the scene stays.
			if (level < 0 || level >= Engine.SceneCount) Debug.LogError("Level " + level + " couldn't be loaded");
			else pending.Add(this);
		}

		// Called once a frame after the frame's work: the load climbs to 0.9, then waits for
		// allowSceneActivation before the scene is loaded.
		internal static void Advance()
		{
			foreach (AsyncOperation op in pending.ToArray())
			{
				if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.3f); continue; }
				if (!op.allowSceneActivation) continue;
				pending.Remove(op);
				Engine.LoadNow(op.level);
				op.progress = 1f;
				op.isDone = true;
			}
		}
		internal static void Reset() { pending.Clear(); }
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		internal static int loaded = -1;
		public static int loadedLevel { get { return loaded; } }
		public static string loadedLevelName { get { return Engine.SceneName(loaded); } }
		public static int levelCount { get { return Engine.SceneCount; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return new AsyncOperation(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Engine.SceneIndex(name)); }
		public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tower-defence-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int fallback)
		{
			string v;
			int r;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : fallback;
		}
		/// <summary>
		/// Each set writes the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		/// <summary>
		/// The context object is ignored, whereas Unity uses it to highlight that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Out.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 by 768, whereas Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static int sleepTimeout { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public static class Resources
	{
		// Art is not shipped: every load answers a blank placeholder texture named after the path.
		public static Object Load(string path) { return new Texture2D(4, 4) { name = path }; }
		/// <summary>
		/// The requested type is ignored, whereas Unity returns only an asset of that type, or
		/// null.
		/// </summary>
		public static Object Load(string path, Type t) { return Load(path); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode)
		{
			// Only prints the path, while Unity plays the movie on the device.
			Engine.Out.WriteLine("Movie plays: " + path);
			return true;
		}
	}
}

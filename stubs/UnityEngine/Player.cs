// Not part of Unity's API: the player that stands in for the Unity executable. It loads scene 0,
// then runs frames as typed commands ask (click, press, move, release, key, gui, slider, wait)
// and prints what is on screen (show, list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Player
	{
		static TextWriter output;

		/// <summary>Loads scene 0 and plays the commands read from input until quit or its end.</summary>
		public static void Run(TextReader input, TextWriter writer)
		{
			output = writer;
			Engine.Out = writer;
			Engine.LoadNow(0);
			Frames(2);
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				output.WriteLine("> " + line);
				if (!Command(line)) break;
			}
			// The game ends as in Unity: every object gets OnDisable and OnDestroy.
			foreach (GameObject go in Engine.Objects().Where(g => g.transform.parent == null).ToArray()) Engine.DestroyNow(go);
			output.Flush();
		}

		// An exception that escapes a frame is the game's (or the engine's), not the command's: it is
		// reported as the engine reports those thrown by messages.
		static void Frames(int n)
		{
			for (int i = 0; i < n && !Engine.QuitRequested; i++)
				try { Engine.Frame(); }
				catch (Exception e) { Engine.Report("frame " + Engine.FrameCount, e); }
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static bool Command(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
					case "click": if (!Point(w, rest)) break; Frames(1); Input.SetButton(true); Frames(1); Input.SetButton(false); Frames(1); break;
					case "press": if (!Point(w, rest)) break; Frames(1); Input.SetButton(true); Frames(1); break;
					case "move": Input.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(Num(w[1]), 0, Num(w[2]))), null); Frames(1); break;
					case "release": Input.SetButton(false); Frames(1); break;
					case "key":
						KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
						Input.SetKey(k, true); Frames(1); Input.SetKey(k, false); Frames(1); break;
					case "gui": GUI.Press(rest); Frames(1); break;
					case "slider": GUI.SetSlider(int.Parse(w[1]), Num(w[2])); Frames(1); break;
					case "wait": Frames(Mathf.Max(1, Mathf.RoundToInt(Num(w[1]) / Engine.FrameTime))); break;
					case "show": Show(); break;
					case "list": List(rest); break;
					case "quit": return false;
					default: output.WriteLine("Unknown command: " + w[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				output.WriteLine("Bad command: " + line);
			}
			return true;
		}

		// Puts the mouse on a named object or on a world point (X, 0, Z) of the main camera's view.
		static bool Point(string[] w, string rest)
		{
			float x, z;
			if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
			{
				Input.MoveMouse(Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)), null);
				return true;
			}
			GameObject target = Find(rest);
			if (target == null) { output.WriteLine("No active object named " + rest); return false; }
			if (target.collider == null || !target.collider.enabled) { output.WriteLine("Nothing to click on " + rest + ": it has no enabled collider"); return false; }
			Camera cam = target.GetComponentInParentCamera() ?? Camera.main;
			Input.MoveMouse(cam != null ? cam.WorldToScreenPoint(target.transform.position) : Vector3.zero, target);
			return true;
		}

		static Camera GetComponentInParentCamera(this GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.camera != null) return t.gameObject.camera;
			return null;
		}

		static IEnumerable<GameObject> Matches(string name)
		{
			foreach (GameObject go in Engine.Objects().ToArray())
				if (go.activeInHierarchy && (go.name == name || ("/" + go.transform.Path()).EndsWith("/" + name)))
					yield return go;
		}

		static GameObject Find(string name)
		{
			List<GameObject> all = Matches(name).ToList();
			return all.FirstOrDefault(g => g.collider != null && g.collider.enabled) ?? all.FirstOrDefault();
		}

		static void Show()
		{
			output.WriteLine("scene: " + Application.loadedLevelName);
			output.WriteLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
			foreach (GameObject go in Engine.Objects().ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (TextMesh t in go.GetComponents<TextMesh>())
					output.WriteLine("text " + go.transform.Path() + ": " + t.text.Replace("\n", "\\n"));
			}
			foreach (string s in GUI.LastPass) output.WriteLine("gui " + s);
			foreach (string s in AudioSource.Playing()) output.WriteLine("audio " + s);
			if (AudioListener.volume <= 0) output.WriteLine("audio listener muted");
		}

		static void List(string name)
		{
			if (name.Length > 0)
			{
				foreach (GameObject go in Matches(name))
					output.WriteLine(go.transform.Path() + " at " + go.transform.position);
				return;
			}
			Dictionary<string, int> counts = new Dictionary<string, int>();
			List<string> order = new List<string>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (!counts.ContainsKey(go.name)) { counts[go.name] = 0; order.Add(go.name); }
				counts[go.name]++;
			}
			foreach (string n in order) output.WriteLine(counts[n] > 1 ? n + " x" + counts[n] : n);
		}
	}
}

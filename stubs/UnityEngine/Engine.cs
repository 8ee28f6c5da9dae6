// Stand-in for the Unity runtime itself: the object registry, activation (Awake, OnEnable,
// OnDisable), Start, the frame loop with its messages, coroutines, Invoke, end-of-frame Destroy and
// scene loading. Not part of Unity's API: the player (Player.cs) and the host drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Frame advances Time by exactly this fixed step (one thirtieth of a second). In
		/// Unity, the time between frames follows how long each frame really took.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static TextWriter Out = Console.Out;
		public static int FrameCount { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int defer;
		static int pendingLevel = -1;
		internal static AsyncOperation pendingAsync;
		internal static bool quitRequested;
		internal static readonly List<Action> afterFrame = new List<Action>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

		public static bool QuitRequested { get { return quitRequested; } }

		// ---- scenes ----
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		public static int SceneCount { get { return scenes.Count; } }
		internal static string SceneName(int i) { return i >= 0 && i < scenes.Count ? scenes[i].Key : ""; }
		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded"); return; }
			pendingLevel = index;
		}

		/// <summary>Loads a scene at once: every root not kept is destroyed, the builder runs with
		/// activation held back (as Unity deserialises a scene), then the new objects are woken and
		/// OnLevelWasLoaded reaches every object.</summary>
		public static void LoadNow(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.isDestroyed) DestroyNow(go);
			Application.loaded = index;
			int before = objects.Count;
			defer++;
			try { scenes[index].Value(); }
			catch (Exception e) { Report("building scene " + scenes[index].Key, e); }
			finally { defer--; }
			foreach (GameObject go in objects.GetRange(before, objects.Count - before).ToArray())
				if (go.transform.parent == null) Refresh(go);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.running) Call(mb, "OnLevelWasLoaded", index);
		}

		/// <summary>Forgets every object, scene and pending action: a fresh engine for a test.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); scenes.Clear(); afterFrame.Clear();
			pendingLevel = -1; pendingAsync = null; quitRequested = false; defer = 0; FrameCount = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); PlayerPrefs.Reload(); Application.loaded = -1;
			Physics.Reset(); AsyncOperation.Reset(); AudioSource.Reset(); AudioListener.volume = 1f; Screen.sleepTimeout = 0;
		}

		// ---- registry and activation ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> Objects()
		{
			for (int i = 0; i < objects.Count; i++)
				if (!objects[i].isDestroyed) yield return objects[i];
		}
		public static IList<GameObject> AllObjects { get { return objects.AsReadOnly(); } }
		internal static IEnumerable<MonoBehaviour> Behaviours() { return behaviours.ToArray(); }

		internal static void Hold() { defer++; }
		internal static void Release() { defer--; }

		/// <summary>Brings every behaviour under go in line with its activation: Awake on first
		/// activation, OnEnable/OnDisable on changes, Start queued, coroutines stopped when inactive.</summary>
		internal static void Refresh(GameObject go)
		{
			if (defer > 0 || go == null) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c.isDestroyed || c.go != go) continue;
				MonoBehaviour mb = c as MonoBehaviour;
				AudioSource source = c as AudioSource;
				// A source plays on awake each time it is enabled and falls silent when disabled.
				bool sourceOn = source != null && active && source.enabledFlag;
				if (sourceOn && !source.running)
				{
					source.running = true;
					if (source.playOnAwake && source.clip != null) source.Play();
				}
				else if (source != null && !sourceOn && source.running) { source.running = false; source.Stop(); }
				if (mb == null) continue;
				if (!mb.listed) { mb.listed = true; behaviours.Add(mb); }
				if (active && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
					active = go.activeInHierarchy;
				}
				bool run = active && mb.enabledFlag && !mb.isDestroyed;
				if (run && !mb.running)
				{
					mb.running = true;
					Call(mb, "OnEnable");
					if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
				}
				else if (!run && mb.running)
				{
					mb.running = false;
					Call(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) StopCoroutines(mb, null);
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		// ---- messages ----
		static MethodInfo FindMethod(Type t, string name, int argc)
		{
			string key = t.FullName + ":" + name + ":" + argc;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type ty = t; ty != null && ty != typeof(MonoBehaviour) && m == null; ty = ty.BaseType)
				foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
			methodCache[key] = m;
			return m;
		}
		internal static bool Has(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, 0) != null; }

		/// <summary>Calls a message if the behaviour defines it; a returned IEnumerator runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return;
			object r = Run(mb, m, args);
			if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
		}

		internal static object InvokeMethod(MonoBehaviour mb, string name, object[] args, bool require)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null)
			{
				if (require) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return Run(mb, m, args);
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(mb.GetType().Name + "." + m.Name, e.InnerException); }
			return null;
		}

		/// <summary>
		/// A script's exception is written to Out as its type and message plus at most four stack
		/// lines, and the frame carries on. Unity logs the exception to its console with the whole
		/// stack trace.
		/// </summary>
		internal static void Report(string where, Exception e)
		{
			Out.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
			string[] lines = (e.StackTrace ?? "").Split('\n');
			for (int i = 0; i < lines.Length && i < 4; i++) Out.WriteLine("  " + lines[i].Trim());
		}

		// ---- coroutines and invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = FrameCount;
			c.waitFor = null;
			IEnumerator top = c.stack.Peek();
			bool more;
			try { more = top.MoveNext(); }
			catch (Exception e) { Report("coroutine of " + c.owner.GetType().Name, e); more = false; c.stack.Clear(); }
			if (!more)
			{
				if (c.stack.Count > 0) c.stack.Pop();
				if (c.stack.Count == 0) { c.done = true; return; }
				return;
			}
			object y = top.Current;
			if (y is IEnumerator) { c.stack.Push((IEnumerator)y); Step(c); return; }
			c.waitFor = y;
			if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.lastFrame == FrameCount && !endOfFrame) continue;
				if (Ready(c, endOfFrame)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && (name == null || c.methodName == name)) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => i.owner == (object)mb && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.owner.isDestroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.at || !i.owner.gameObject.activeInHierarchy) continue;
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				// This stub skips a missing method without any message, whereas Unity logs an
				// error for an Invoke whose method cannot be called.
				InvokeMethod(i.owner, i.method, new object[0], false);
			}
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float delay)
		{
			if (o == null) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.isDestroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				// As in Unity, every OnDisable and OnDestroy of the hierarchy runs while all of it still exists.
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) DestroyCallbacks(c);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) c.isDestroyed = true;
					g.isDestroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyCallbacks(comp);
				comp.isDestroyed = true;
				comp.go.components.Remove(comp);
				return;
			}
			o.isDestroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, into);
		}

		static void DestroyCallbacks(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.running) { mb.running = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, null);
				behaviours.Remove(mb);
			}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (Time.time >= d.Value || d.Key.isDestroyed)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
		}

		// ---- the frame ----
		/// <summary>Runs one frame: Start, physics triggers, mouse messages, Update, coroutines,
		/// Invoke, LateUpdate, OnGUI, end-of-frame coroutines, Destroy, scene loads, time.</summary>
		public static void Frame()
		{
			// This frame loop never sends FixedUpdate, OnTriggerStay or collision messages, unlike
			// Unity, which sends them from its physics step.
			RunStarts();
			Physics.Triggers();
			Input.MouseMessages();
			RunStarts();
			Each("Update");
			RunCoroutines(false);
			RunInvokes();
			Each("LateUpdate");
			GUI.BeginPass();
			Each("OnGUI");
			GUI.EndPass();
			RunCoroutines(true);
			RunDestroys();
			foreach (Action a in afterFrame.ToArray()) a();
			afterFrame.Clear();
			AsyncOperation.Advance();
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadNow(l); }
			Input.EndFrame();
			Time.Advance(FrameTime);
			AudioSource.Advance();
			FrameCount++;
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour mb = startQueue[0];
				startQueue.RemoveAt(0);
				mb.startQueued = false;
				if (mb.isDestroyed || mb.started) continue;
				if (!mb.running) continue;
				mb.started = true;
				Call(mb, "Start");
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.running && mb.started && !mb.isDestroyed) Call(mb, message);
		}
	}
}

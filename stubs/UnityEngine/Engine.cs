// Stand-in for the Unity engine's player loop and services (frames, scenes, prefabs, Time, Input,
// Application, PlayerPrefs, Resources, Debug): not the engine, only what this game and its host
// call. A host registers the scenes and prefabs as build actions and feeds the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 60f;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool quitRequested;
		public static Action<string> Output = Console.WriteLine;
		public static string prefsPath = Environment.GetEnvironmentVariable("TOWTRUCK_PREFS") ?? "playerprefs.txt";

		static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, int> layers = new Dictionary<string, int>();
		static List<Object> toDestroy = new List<Object>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static int building;
		static List<GameObject> built = new List<GameObject>();
		static float fixedTimeLeft;
		static bool inFrame;

		public static void Print(string line)
		{
			Output(line);
		}

		internal static void LogException(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Print("ERROR: " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		public static void RegisterLayer(string name, int index)
		{
			layers[name] = index;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static GameObject RegisterPrefab(string path, Action<GameObject> build)
		{
			GameObject prefab = Prefab(path.Substring(path.LastIndexOf('/') + 1), build);
			prefabs[path] = prefab;
			return prefab;
		}

		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			return new GameObject(name, build);
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			return objects.ToArray();
		}

		public static GameObject Find(string nameOrPath)
		{
			string[] parts = nameOrPath.Split(new char[] { '/' }, 2);
			GameObject first = null;
			foreach (GameObject go in objects)
				if (go.name == parts[0] && !go.destroyed && (first == null || (go.transform.parent == null && first.transform.parent != null)))
					first = go;
			if (first == null || parts.Length == 1)
				return first;
			Transform t = first.transform.Find(parts[1]);
			return t == null ? null : t.gameObject;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building > 0)
				built.Add(go);
		}

		// Runs a build action with Awake/OnEnable held back until it ends, as a scene or prefab
		// finishes loading before its scripts wake.
		static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building > 0)
				return;
			List<GameObject> woken = new List<GameObject>(built);
			built.Clear();
			foreach (GameObject go in woken)
				Wake(go);
		}

		static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy)
					continue;
				if (!b.awoken)
				{
					b.awoken = true;
					b.CallMessage("Awake");
				}
				if (b.enabled && go.activeInHierarchy)
					b.CallEnable();
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && c.gameObject.activeInHierarchy)
				Wake(c.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (building > 0 || was == go.activeInHierarchy)
				return;
			List<GameObject> subtree = new List<GameObject>();
			Collect(go.transform, subtree);
			foreach (GameObject g in subtree)
			{
				if (was)
				{
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour)
							((MonoBehaviour)c).CallDisable();
				}
				else
				{
					Wake(g);
				}
			}
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray())
				Collect(c, list);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject prefab = original as GameObject;
			// Only objects made by RegisterPrefab or Prefab can be cloned here, where Unity's
			// Instantiate also copies scene objects and components.
			if (prefab == null || prefab.prefabBuild == null)
				throw new NotSupportedException("the engine stand-in instantiates prefabs only");
			GameObject clone = null;
			Build(() =>
			{
				clone = new GameObject(prefab.name + "(Clone)");
				prefab.prefabBuild(clone);
				if (position.HasValue)
					clone.transform.position = position.Value;
				if (rotation.HasValue)
					clone.transform.rotation = rotation.Value;
			});
			return clone;
		}

		internal static void DestroyLater(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour && c.gameObject.activeInHierarchy)
					((MonoBehaviour)c).CallDisable();
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
			{
				go.activeSelfValue = false;
				ActiveChanged(go, true);
			}
			List<GameObject> subtree = new List<GameObject>();
			Collect(go.transform, subtree);
			foreach (GameObject g in subtree)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parentValue != null)
				go.transform.parentValue.children.Remove(go.transform);
		}

		public static void LoadScene(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.kept)
						DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Print("scene " + name + (additive ? " added" : " loaded"));
			Build(build);
		}

		// Application.LoadLevel(Additive): asked for during a frame, the load happens at its end (as
		// Unity's, which does not load at once); asked for between frames (the host), at once.
		internal static void LoadSceneSoon(string name, bool additive)
		{
			if (!inFrame || !scenes.ContainsKey(name))
			{
				LoadScene(name, additive);
				return;
			}
			AsyncOperation op = LoadSceneAsync(name, additive);
			op.frames = 20;
		}

		internal static AsyncOperation LoadSceneAsync(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.scene = name;
			op.additive = additive;
			loads.Add(op);
			return op;
		}

		internal static void Schedule(MonoBehaviour b, string method, float delay)
		{
			invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + delay, new KeyValuePair<MonoBehaviour, string>(b, method)));
		}

		internal static void StartRoutine(Coroutine c)
		{
			routines.Add(c);
			Advance(c);
		}

		internal static void StopRoutines(MonoBehaviour b)
		{
			foreach (Coroutine c in routines)
				if (c.owner == b)
					c.finished = true;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).finished;
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.finished = true;
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					c.finished = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
						c.finished = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				c.waitingFor = y;
				if (y is WaitForSeconds)
					c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && !b.destroyed)
						list.Add(b);
				}
			}
			return list;
		}

		static void Call(string method)
		{
			foreach (MonoBehaviour b in Running())
			{
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				if (!b.started)
				{
					b.started = true;
					b.CallMessage("Start");
				}
				if (method != null)
					b.CallMessage(method);
			}
		}

		// One frame of the player loop: fixed steps with physics, Update, invokes and coroutines,
		// LateUpdate, scene loads in progress, then the frame's destroys and input edges. Behaviours
		// not yet started start before the frame's FixedUpdate and again before its Update.
		public static void Step()
		{
			// Each frame advances by the fixed frameTime, not by measured real time as in Unity,
			// so every run gives the same times.
			Time.unscaledDeltaTime = frameTime;
			Time.unscaledTime += frameTime;
			float delta = frameTime * Time.timeScale;
			fixedTimeLeft += delta;
			float frameStart = Time.time;
			inFrame = true;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.time += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call(null);
				Call("FixedUpdate");
				Physics.FixedStep();
			}
			Time.time = frameStart + delta;
			Time.deltaTime = delta;
			Time.frameCount++;
			Call(null);
			Call("Update");
			foreach (var due in invokes.ToArray())
				if (due.Key <= Time.time)
				{
					invokes.Remove(due);
					if (!due.Value.Key.destroyed)
						due.Value.Key.CallMessage(due.Value.Value);
				}
			foreach (Coroutine c in routines.ToArray())
				if (!c.finished && Ready(c))
					Advance(c);
			routines.RemoveAll(c => c.finished);
			Call("LateUpdate");
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.frames++;
				op.progress = Mathf.Min(0.9f, op.frames * 0.045f);
				if (op.frames > 20)
				{
					loads.Remove(op);
					LoadScene(op.scene, op.additive);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
			inFrame = false;
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / frameTime);
			for (int i = 0; i < frames && !quitRequested; i++)
				Step();
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		public static void SetAxis(string axis, float value)
		{
			Input.axes[axis] = value;
		}

		public static void SetMouse(Vector3 position)
		{
			Input.mousePosition = position;
		}

		public static void Touch(Vector2 position)
		{
			Input.SetTouch(position, TouchPhase.Began);
		}

		public static void Drag(Vector2 position)
		{
			Input.SetTouch(position, TouchPhase.Moved);
		}

		public static void Untouch()
		{
			Input.SetTouch(Input.mousePosition, TouchPhase.Ended);
		}

		public static void SendApplicationEvent(string method, object arg)
		{
			foreach (GameObject go in objects.ToArray())
				go.SendMessageToBehaviours(method, arg);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			scenes.Clear();
			prefabs.Clear();
			layers.Clear();
			toDestroy.Clear();
			loads.Clear();
			routines.Clear();
			invokes.Clear();
			built.Clear();
			building = 0;
			fixedTimeLeft = 0f;
			inFrame = false;
			quitRequested = false;
			platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = "";
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.loadedFrom = null;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float unscaledDeltaTime;
		public static float unscaledTime;
		public static float time;
		public static int frameCount;
		private static float _timeScale = 1f;

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Mathf.Max(0f, value); }
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = unscaledTime = time = 0f;
			frameCount = 0;
			_timeScale = 1f;
		}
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
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> released = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		public static float GetAxis(string axisName)
		{
			// An axis the host never set reads 0 here, where Unity throws for an axis that is not
			// set up; a set value comes back as set, with no smoothing.
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static int touchCount { get { return touchList.Count; } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		public static Touch[] touches { get { return touchList.ToArray(); } }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && held.Add(key))
				pressed.Add(key);
			if (!down && held.Remove(key))
				released.Add(key);
		}

		internal static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = position;
			t.phase = phase;
			// Only one touch exists at a time, always with fingerId 0, so a new touch replaces the
			// old one; Unity tracks several fingers at once.
			touchList.Clear();
			touchList.Add(t);
			mousePosition = position;
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					touchList.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			axes.Clear();
			touchList.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer,
		WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }

	public static class Application
	{
		public static string loadedLevelName = "";

		public static RuntimePlatform platform { get { return Engine.platform; } }

		/// <summary>
		/// Always English here, whatever the machine's language, unlike Unity, which reports the
		/// device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>
		/// Always true here; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name)
		{
			Engine.LoadSceneSoon(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.LoadSceneSoon(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadSceneAsync(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.LoadSceneAsync(name, true);
		}

		public static void OpenURL(string url)
		{
			// The URL is only printed, never opened.
			Engine.Print("url " + url);
		}

		public static void Quit()
		{
			// No process exits: the flag only ends the loop of Engine.Run, and later Step calls
			// still run frames, while Unity's Quit closes a built player.
			Engine.SendApplicationEvent("OnApplicationQuit", null);
			Engine.quitRequested = true;
			Engine.Print("application quit");
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless the host writes them; Unity's are read-only and come from
		/// the real window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			// Only prints; nothing vibrates.
			Engine.Print("vibrate");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.Print("ERROR: " + message);
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			int index;
			// Only names given to RegisterLayer are known, so even the built-in Default layer
			// gives -1 here, where Unity gives 0.
			return Engine.layers.TryGetValue(layerName, out index) ? index : -1;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab;
			// Only paths given to RegisterPrefab are found, and only as that prefab; Unity loads
			// any asset under a Resources folder.
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	// Kept in a plain text file (one "key<TAB>value" a line) so values survive a restart.
	public static class PlayerPrefs
	{
		internal static string loadedFrom;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static Dictionary<string, string> Values()
		{
			if (loadedFrom != Engine.prefsPath)
			{
				loadedFrom = Engine.prefsPath;
				values.Clear();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			// Every Set rewrites the whole file with all keys, so a value is on disk at once;
			// Unity by default writes its prefs on quit or on PlayerPrefs.Save.
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(loadedFrom, lines);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			int result;
			return Values().TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v;
			float result;
			return Values().TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName)
		{
			menuItem = itemName;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Both types are ignored: unlike Unity, adding a component here does not add the
		/// components it requires.
		/// </summary>
		public RequireComponent(Type requiredComponent, Type requiredComponent2 = null)
		{
		}
	}
}

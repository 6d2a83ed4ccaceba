// Stand-in for the Unity engine (UnityEngine namespace), not Unity itself: objects, components,
// messages, coroutines, scenes, application services, input, prefs and resources, with only the
// members that src/ calls. The frame loop (internal class Engine) is driven by stubs/Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FrameTime = 0.02f;
		internal static float time;
		internal static int frame;
		internal static string dataPath = "";
		internal static string loadedLevel = "", pendingLevel;
		internal static Action<string> buildScene;
		internal static bool levelLoaded, quitRequested, quitCancelled, ended;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Component> toDestroy = new List<Component>();
		internal static readonly List<string> log = new List<string>();    // sound, url and error lines since the last screen

		internal static void Reset(string dataFolder, Action<string> builder)
		{
			time = 0; frame = 0; pendingLevel = null; loadedLevel = "";
			levelLoaded = quitRequested = quitCancelled = ended = false;
			scene.Clear(); coroutines.Clear(); toDestroy.Clear(); log.Clear();
			buildScene = builder;
			dataPath = Path.Combine(Path.GetFullPath(dataFolder), "Data");
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Open(Path.Combine(dataFolder, "PlayerPrefs.json"));
			Input.current = new Touch[0];
			GUI.skin = null;
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			return scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Error(b, message, e.InnerException); }
		}

		internal static void SendAll(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours()) Send(b, message, args);
		}

		internal static void Error(object where, string message, Exception e)
		{
			log.Add("error " + where.GetType().Name + "." + message + ": " + e.GetType().Name + ": " + e.Message);
		}

		internal static void LoadLevel(string name)
		{
			foreach (GameObject g in scene) g.destroyed = true;
			scene.Clear();
			coroutines.RemoveAll(c => c.owner.gameObject != null && c.owner.gameObject.destroyed);
			loadedLevel = name;
			levelLoaded = true;
			buildScene(name);
			SendAll("Awake");
		}

		// One frame: Start, Update, coroutines, an OnGUI pass with the player's input and one that
		// shows the result, then the end of the frame.
		internal static void Frame()
		{
			frame++;
			time += FrameTime;
			levelLoaded = false;
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started) { b.started = true; Send(b, "Start"); }
			}
			SendAll("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (coroutines.Contains(c) && c.Ready()) c.Step();
			}
			// Unity calls OnGUI once for each event of a frame (layout, repaint, every input
			// event); here exactly two passes run, the first taking the player's input and the
			// second recording what is shown.
			GUI.BeginPass(true);
			SendAll("OnGUI");
			GUI.BeginPass(false);
			SendAll("OnGUI");
			GUI.input = null;
			Event.pendingKey = KeyCode.None;
			Input.current = new Touch[0];
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (Component c in toDestroy)
			{
				if (c.gameObject != null) c.gameObject.components.Remove(c);
			}
			toDestroy.Clear();
			if (quitRequested) RequestQuit();
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel(name);
			}
		}

		// A quit request: OnApplicationQuit, then the player ends unless a script cancelled it.
		internal static void RequestQuit()
		{
			quitRequested = false;
			quitCancelled = false;
			SendAll("OnApplicationQuit");
			if (!quitCancelled) ended = true;
		}
	}

	public class Object
	{
		public string name = "";

		public static void Destroy(Object obj)
		{
			// Only a Component is removed, at the end of the frame; a GameObject passed here is
			// ignored, unlike Unity, which destroys it with all its components.
			if (obj is Component) Engine.toDestroy.Add((Component)obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public Transform transform = new Transform();

		public GameObject(string name)
		{
			this.name = name;
			Engine.scene.Add(this);
		}

		// A component as a scene holds it: made and attached, its Awake still to come.
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className) ?? a.GetType("UnityEngine." + className))
				.First(t => t != null && typeof(Component).IsAssignableFrom(t));
			Component c = Attach(type);
			if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T).FullName);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			// The Transform is a field and not one of the components, so GetComponent<Transform>()
			// gives null, unlike Unity.
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject == null ? null : gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Run(routine, null);
		}

		// The form by name, which StopCoroutine can stop.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return Run((IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		object waitingFor;
		float resumeAt;
		int steppedIn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		// Resumed once a frame at most, when what it yielded is over.
		internal bool Ready()
		{
			if (steppedIn == Engine.frame) return false;
			if (waitingFor is WaitForSeconds) return Engine.time >= resumeAt;
			if (waitingFor is WWW) return ((WWW)waitingFor).isDone;
			if (waitingFor is Coroutine) return !Engine.coroutines.Contains((Coroutine)waitingFor);
			return true;
		}

		internal void Step()
		{
			steppedIn = Engine.frame;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Error(owner, "coroutine", e); more = false; }
			if (!more) { Engine.coroutines.Remove(this); return; }
			waitingFor = routine.Current;
			if (waitingFor is WaitForSeconds) resumeAt = Engine.time + ((WaitForSeconds)waitingFor).seconds;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;

		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			// The first Camera on any scene object, whatever its tag; Unity takes the first
			// enabled camera tagged MainCamera.
			get { return Engine.scene.SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(); }
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public sealed class Application
	{
		public static RuntimePlatform platform
		{
			// Always LinuxPlayer in this stub, whatever the host.
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string dataPath
		{
			get { return Engine.dataPath; }
		}

		public static string persistentDataPath
		{
			// The same folder as dataPath here, unlike Unity, where the persistent folder is a
			// separate one.
			get { return Engine.dataPath; }
		}

		// The scene switches at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}

		public static void CancelQuit()
		{
			Engine.quitCancelled = true;
		}

		public static void OpenURL(string url)
		{
			// Only logged as a url line for the screen print; no browser opens, unlike Unity.
			Engine.log.Add("url " + url);
		}
	}

	public sealed class Time
	{
		public static float deltaTime
		{
			// Fixed at 0.02 s, the step Engine.Frame adds to time, where Unity gives the real
			// length of the last frame.
			get { return Engine.FrameTime; }
		}
	}

	public sealed class Screen
	{
		public static int width
		{
			// Fixed at 1024 by 768 here, unlike Unity, where it is the window's size.
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}
	}

	public sealed class Random
	{
		static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }

		internal Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
		{
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
		}
	}

	public sealed class Input
	{
		internal static Touch[] current = new Touch[0];
		public static bool multiTouchEnabled;

		public static Touch[] touches
		{
			get { return current; }
		}

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static float GetAxis(string axisName)
		{
			// Always 0 here, whatever the axis.
			return 0f;
		}

		public static bool GetMouseButton(int button)
		{
			// Always false here: no mouse input.
			return false;
		}
	}

	// Keys kept in a file beside the progress files, so they are there at the next start.
	public sealed class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string path;
		static Store store = new Store();

		internal static void Open(string file)
		{
			path = file;
			store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
		}

		static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(store));
		}

		public static int GetInt(string key)
		{
			int value;
			return store.ints.TryGetValue(key, out value) ? value : 0;
		}

		public static string GetString(string key)
		{
			string value;
			return store.strings.TryGetValue(key, out value) ? value : "";
		}

		public static void SetInt(string key, int value)
		{
			store.ints[key] = value;
			// Each change is written to the file at once, where Unity writes PlayerPrefs on quit
			// or on PlayerPrefs.Save.
			Save();
		}

		public static void SetString(string key, string value)
		{
			store.strings[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			store.ints.Remove(key);
			store.strings.Remove(key);
			Save();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip assigned;
		float playingUntil = -1;

		// Another clip stops the one playing.
		public AudioClip clip
		{
			get { return assigned; }
			set { if (value != assigned) playingUntil = -1; assigned = value; }
		}

		public bool isPlaying
		{
			get { return clip != null && Engine.time < playingUntil; }
		}

		public void Play()
		{
			if (clip == null) return;
			playingUntil = Engine.time + clip.length;
			// No sound is played; the clip's name goes to the log, and isPlaying stays true for
			// the clip's length in game time.
			Engine.log.Add("sound " + clip.name);
		}
	}

	// Reads src/Resources/<path>.* as the build ships it: .txt as a TextAsset, .wav as an AudioClip.
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The same asset each time a path is loaded again.
		public static Object Load(string path)
		{
			if (!loaded.ContainsKey(path)) loaded[path] = Read(path);
			return loaded[path];
		}

		static Object Read(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Only .txt and .wav files load; any other asset gives null, unlike Unity.
			if (file == null || Path.GetFileName(path) == "") return null;
			if (file.EndsWith(".txt")) return new TextAsset { name = path, text = File.ReadAllText(file) };
			if (file.EndsWith(".wav")) return new AudioClip { name = path, length = WavLength(File.ReadAllBytes(file)) };
			return null;
		}

		// Seconds of sound in a RIFF wave: the data chunk's size over the bytes a second of the fmt chunk.
		static float WavLength(byte[] wav)
		{
			int bytesPerSecond = 0;
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
				if (id == "fmt ") bytesPerSecond = BitConverter.ToInt32(wav, at + 16);
				if (id == "data") return (float)BitConverter.ToInt32(wav, at + 4) / bytesPerSecond;
			}
			return 0f;
		}
	}
}

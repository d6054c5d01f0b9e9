// Stand-in for the Unity engine and the Android phone that it runs on, with only the members that
// the game's scripts call. There is no renderer: objects and their components are plain data.
// Engine, at the end, is the driver that the example and the tests call in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object o)
		{
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform>();

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent)
		{
			this.parent = parent;
			parent.children.Add(this);
		}

		/// <summary>
		/// A direct child by name, or null.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// Kept in a file in Application.persistentDataPath, read and written on every call.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> load() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void set(string key, string value)
		{
			Dictionary<string, string> prefs = load();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static string GetString(string key) => load().TryGetValue(key, out string value) ? value : "";

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

		public static void SetString(string key, string value) => set(key, value);

		public static void SetInt(string key, int value) => set(key, value.ToString());
	}

	/// <summary>
	/// Reads the Resources folder beside the app: a TextAsset from a .json file, a Sprite, named
	/// after its path, where a .png file is there; else null.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (typeof(T) == typeof(TextAsset)) {
				return File.Exists(file + ".json") ? new TextAsset { name = path, text = File.ReadAllText(file + ".json") } as T : null;
			}
			return File.Exists(file + ".png") ? new Sprite { name = path } as T : null;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object
	{
	}

	public struct Color
	{
		public float a;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer,
		OSXPlayer,
	}

	/// <summary>
	/// The game runs as the phone build. UNITY_PERSISTENT_DATA_PATH names the folder of the saved
	/// data; without it, a folder "data" beside the app.
	/// </summary>
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static string identifier => "com.example.footballquiz";
		public static string dataPath => AppContext.BaseDirectory;

		public static string persistentDataPath => Directory.CreateDirectory(
			Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "data")).FullName;

		public static void OpenURL(string url) => Debug.Log("[device] opened " + url);

		public static void Quit() => Engine.quit = true;
	}

	public enum KeyCode
	{
		Escape,
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play() => Debug.Log("[device] played " + clip.name);
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}

	public enum TextureFormat
	{
		RGB24,
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public byte[] EncodeToPNG() => new byte[0];
	}

	/// <summary>
	/// A Java object on the phone: each call prints what was called, and what it gives back is
	/// named after the call.
	/// </summary>
	public class AndroidJavaObject
	{
		readonly string name;

		public AndroidJavaObject(string className, params object[] args)
		{
			name = className;
		}

		public override string ToString() => name;

		string call(string method, object[] args)
		{
			string text = name + "." + method + "(" + string.Join(", ", args) + ")";
			Debug.Log("[device] " + text);
			return text;
		}

		static T result<T>(string text) => (T)(typeof(T) == typeof(string) ? text : (object)new AndroidJavaObject(text));

		public void Call(string method, params object[] args) => call(method, args);

		public T Call<T>(string method, params object[] args) => result<T>(call(method, args));

		public T CallStatic<T>(string method, params object[] args) => result<T>(call(method, args));

		public T GetStatic<T>(string field) => result<T>(name + "." + field);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>
	/// Does Unity's part for the scene's objects: Start, Update, coroutines and keys. Each frame
	/// moves the clock on by frameTime; nothing waits for real.
	/// </summary>
	public static class Engine
	{
		public const float frameTime = 1 / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();
		static float time;
		static int frame;
		public static bool quit { get; internal set; }

		class Routine
		{
			public IEnumerator body;
			public int frame;
			public float resumeAt;
			public bool endOfFrame;
		}

		/// <summary>
		/// Forgets every object, coroutine and key, for a new scene in the same process.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			keysDown.Clear();
			routines.Clear();
			time = 0;
			frame = 0;
			quit = false;
		}

		static IEnumerable<MonoBehaviour> behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void send(MonoBehaviour b, string message) => b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);

		public static void Start()
		{
			foreach (MonoBehaviour b in behaviours()) send(b, "Start");
		}

		/// <summary>
		/// Update on the components of active objects, then the coroutines that are due, then
		/// those that wait for the end of the frame.
		/// </summary>
		public static void Frame()
		{
			frame++;
			time += frameTime;
			foreach (MonoBehaviour b in behaviours()) send(b, "Update");
			keysDown.Clear();
			foreach (Routine r in routines.Where(r => !r.endOfFrame && r.frame < frame && time >= r.resumeAt).ToList()) step(r);
			foreach (Routine r in routines.Where(r => r.endOfFrame).ToList()) step(r);
		}

		public static void RunUntilIdle()
		{
			while (routines.Count > 0) Frame();
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			Frame();
		}

		internal static void StartCoroutine(IEnumerator body)
		{
			Routine r = new Routine { body = body };
			routines.Add(r);
			step(r);
		}

		static void step(Routine r)
		{
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			r.endOfFrame = r.body.Current is WaitForEndOfFrame;
			r.resumeAt = r.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
		}
	}
}

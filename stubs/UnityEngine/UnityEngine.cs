// A plain stand-in for the Unity engine, so that the game's scripts build and run outside Unity.
// It holds only the members that the project calls: a scene of GameObjects whose scripts it calls
// by name (Awake, OnEnable, OnDisable, Start, Update, OnGUI), and frames that Engine.Frame runs.
// Nothing is rendered: GUI and textures draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies the object with every component at the top of the scene, then wakes the copies.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.activeSelf = original.activeSelf;
			foreach (Component component in original.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				clone.awoken = clone.enabled = clone.started = false;
				copy.components.Add(clone);
			}
			if (copy.activeInHierarchy)
			{
				copy.Activate(true);
			}
			return copy;
		}

		/// <summary>
		/// The object stays when Engine.Unload unloads the scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// Frees nothing: the stand-in's textures hold no native memory.
		/// </summary>
		public static void Destroy(Object obj)
		{
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;

		/// <summary>
		/// The object that holds this one, as a Transform's parent does in Unity.
		/// </summary>
		public GameObject parent;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (parent == null || parent.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				component.Wake();
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Activate(!wasActive);
			}
		}

		internal void Activate(bool active)
		{
			foreach (Component component in components.ToArray())
			{
				// a script may have changed it again
				if (activeInHierarchy != active)
				{
					return;
				}
				if (active)
				{
					component.Wake();
				}
				else
				{
					component.Sleep();
				}
			}
			foreach (GameObject child in scene.Where(g => g.parent == this && g.activeSelf).ToArray())
			{
				child.Activate(active);
			}
		}

		/// <summary>
		/// Calls the named method, public or not, on every component that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				component.Call(methodName);
			}
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool enabled;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (!enabled && gameObject.activeInHierarchy)
			{
				enabled = true;
				Call("OnEnable");
			}
		}

		internal void Sleep()
		{
			if (enabled)
			{
				enabled = false;
				Call("OnDisable");
			}
		}

		/// <summary>
		/// Calls a method without parameters by name, public or not; what it throws is logged.
		/// </summary>
		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Calls the named method once that much game time has passed.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(Tuple.Create((Component)this, methodName, Time.frame + (int)Math.Round(time / Time.deltaTime)));
		}
	}

	/// <summary>
	/// Not Unity's: the stand-in's own entry for the engine's part, which runs frames and unloads
	/// the scene.
	/// </summary>
	public static class Engine
	{
		internal static List<Tuple<Component, string, int>> invokes = new List<Tuple<Component, string, int>>();

		public static void Frame()
		{
			Time.frame++;
			foreach (Tuple<Component, string, int> invoke in invokes.Where(i => i.Item3 <= Time.frame).ToArray())
			{
				invokes.Remove(invoke);
				invoke.Item1.Call(invoke.Item2);
			}
			GameObject[] objects = GameObject.scene.ToArray();
			foreach (string methodName in new[] { "Start", "Update", "OnGUI" })
			{
				foreach (GameObject gameObject in objects)
				{
					foreach (Component component in gameObject.components.ToArray())
					{
						// Start once, before the first Update and OnGUI
						if (!component.enabled || !gameObject.activeInHierarchy || (methodName == "Start") == component.started)
						{
							continue;
						}
						component.started = true;
						component.Call(methodName);
					}
				}
			}
			Input.touches = new Touch[0];
			Input.mouseButtonUp = false;
		}

		/// <summary>
		/// Disables and drops every object but those kept by DontDestroyOnLoad, as a quit does.
		/// </summary>
		public static void Unload()
		{
			foreach (GameObject gameObject in GameObject.scene.Where(g => !g.kept && g.parent == null).ToArray())
			{
				gameObject.SetActive(false);
			}
			GameObject.scene.RemoveAll(g => !g.kept);
			invokes.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		LinuxPlayer,
		IPhonePlayer,
		Android,
		XBOX360,
	}

	public static class Application
	{
		private static string dataPath = Path.Combine(Path.GetTempPath(), "persistentDataPath");

		public static int targetFrameRate;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		/// <summary>
		/// The stand-in's setting: the start sets it from its command line, and each test to its
		/// own folder. The folder is made when it is read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = Path.GetFullPath(value); }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
		public static int sleepTimeout;

		public static Resolution[] resolutions
		{
			get { return new[] { new Resolution { width = width, height = height } }; }
		}
	}

	/// <summary>
	/// Kept as lines of name=value in PlayerPrefs.txt in persistentDataPath.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string loadedPath;
		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (loadedPath != path)
				{
					loadedPath = path;
					values = new Dictionary<string, int>();
					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						int equals = line.LastIndexOf('=');
						values[line.Substring(0, equals)] = int.Parse(line.Substring(equals + 1));
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}
	}

	/// <summary>
	/// Game time advances one frame at a time, at 60 frames a second.
	/// </summary>
	public static class Time
	{
		internal static int frame;

		public static float deltaTime
		{
			get { return 1.0f / 60.0f; }
		}

		public static float time
		{
			get { return frame / 60.0f; }
		}
	}

	/// <summary>
	/// The start sets touches, mousePosition and mouseButtonUp for one frame.
	/// </summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseButtonUp;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseButtonUp;
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Stationary,
		Ended,
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public void Set(float x, float y, float width, float height)
		{
			this = new Rect(x, y, width, height);
		}
	}

	public enum TextureFormat
	{
		ARGB32,
	}

	/// <summary>
	/// Holds no pixels: there is no renderer.
	/// </summary>
	public class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}
	}

	public static class GUI
	{
		public static Color color;
		public static int depth;

		public static void DrawTexture(Rect position, Texture2D image)
		{
		}
	}

	/// <summary>
	/// Reads a file:// URL from disk at once; error is set when it can't.
	/// </summary>
	public class WWW
	{
		public string error;

		public WWW(string url)
		{
			try
			{
				File.ReadAllBytes(new Uri(url).LocalPath);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public Texture2D textureNonReadable
		{
			get { return new Texture2D(2, 2, TextureFormat.ARGB32, false); }
		}
	}
}

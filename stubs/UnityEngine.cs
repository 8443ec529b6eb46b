// A plain stand-in for the Unity engine, which can't be had here: nothing is drawn, simulated or
// played. It holds only the members that src/, the example and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Copies a GameObject with copies of its components and places the copy there.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.components.Clear();
			foreach (Component c in source.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		// The components of that type on this object and on every object below it.
		public Component[] GetComponentsInChildren(Type type) {
			return GameObject.scene.Where(g => g.IsUnder(transform)).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object {
		// Every object of the scene; the host empties it before it builds a scene.
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool active = true;
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public static GameObject Find(string name) {
			return scene.Find(g => g.active && g.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		internal bool IsUnder(Transform root) {
			for (Transform t = transform; t != null; t = t.parent)
				if (t == root)
					return true;
			return false;
		}

		public void SetActiveRecursively(bool state) {
			foreach (GameObject g in scene.Where(g => g.IsUnder(transform)))
				g.active = state;
		}

		// Calls that method, public or private, on each component that has it.
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		public Transform parent;
		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}
		public Vector3 forward {
			get {
				double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
				return new Vector3((float)(Math.Cos(x) * Math.Sin(y)), (float)-Math.Sin(x), (float)(Math.Cos(x) * Math.Cos(y)));
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	// Carries a rotation as its Euler angles.
	public struct Quaternion { public Vector3 eulerAngles; }

	public class Rigidbody : Component { public Vector3 velocity; }

	public class Collider : Component { }

	public class Renderer : Component { public Material material; }

	public class Material : Object { public Texture mainTexture; }

	public class Texture : Object {
		public float mipMapBias;
		public int anisoLevel;
	}

	public class AudioClip : Object { }

	public class TextAsset : Object { public string text; }

	public class Camera : Behaviour {
		public static Camera main { get { return GameObject.scene.Find(g => g.tag == "MainCamera").GetComponent<Camera>(); } }
	}

	public class AudioSource : Behaviour {
		// Prints the clip's name in place of the sound device.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application { public static int targetFrameRate; }

	public static class Screen { public static int sleepTimeout; }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Time { public static float deltaTime; }

	public static class Resources {
		// The assets that the host stores by path: prefabs and clips.
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The stored asset, else a TextAsset read from Resources/path.txt beside the program, else null.
		public static Object Load(string path) {
			if (assets.TryGetValue(path, out Object asset))
				return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T otherwise) {
			return prefs.TryGetValue(key, out object v) && v is T found ? found : otherwise;
		}

		public static string GetString(string key) { return Get(key, ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}
}

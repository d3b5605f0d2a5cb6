// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.EventSystems): only what the scripts and the example call. No rendering, physics or
// UI layout; what the engine would show the player is written as one line to standard output.
// Rotations are Euler angles, and a child keeps the world's axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class Object {
		public string name;
		public static void Destroy (Object obj) {
			// Unity destroys an object after the current update, together with its children. Here
			// it leaves the list at once, and a child GameObject stays in the scene.
			if (obj is Component c) c.gameObject.components.Remove(c);
			else if (obj is GameObject o) GameObject.scene.Remove(o);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) { while (routine.MoveNext()) { } }
		// StartCoroutine runs each coroutine to its end, so none is left to stop.
		public void StopAllCoroutines () { }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return (T)components.Find(c => c is T);
		}

		string path () { return transform.parent == null ? name : transform.parent.gameObject.path() + "/" + name; }

		public static GameObject Find (string name) {
			return scene.Find(o => o.activeSelf && ("/" + o.path()).EndsWith("/" + name));
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return scene.FindAll(o => o.activeSelf && o.tag == tag).ToArray();
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation;
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator * (Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }

		// Unity turns about z, then x, then y.
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			double z = q.eulerAngles.z * Math.PI / 180, x = q.eulerAngles.x * Math.PI / 180, y = q.eulerAngles.y * Math.PI / 180;
			double a = v.x * Math.Cos(z) - v.y * Math.Sin(z), b = v.x * Math.Sin(z) + v.y * Math.Cos(z), c = v.z;
			double b2 = b * Math.Cos(x) - c * Math.Sin(x), c2 = b * Math.Sin(x) + c * Math.Cos(x);
			return new Vector3((float)(a * Math.Cos(y) + c2 * Math.Sin(y)), (float)b2, (float)(c2 * Math.Cos(y) - a * Math.Sin(y)));
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public float deltaTime;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, timeSinceLevelLoad;
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
	}

	public static class Social {
		public static void ReportScore (long score, string board, Action<bool> callback) {
			Console.WriteLine("Social: score " + score + " reported to " + board);
			callback(false);
		}
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine("Social: achievement " + achievementID + " at " + progress + "%");
			callback(false);
		}
	}

	public static class Resources {
		public static Object Load (string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
		}
	}

	public class TextAsset : Object { public string text; }
	public class Sprite : Object { }
	public class AnimationClip : Object { public float length; }
	public class Rigidbody : Component { public Vector3 centerOfMass; }
	public class Camera : Behaviour { }

	public class Animation : Behaviour {
		public AnimationClip clip;
		public void Play (string animation) { Console.WriteLine("Animation: " + animation); }
	}

	public class WaitForSeconds {
		/// <summary>
		/// The seconds are ignored: yielding this inside StartCoroutine adds no delay, while Unity
		/// would resume the coroutine only after that much scaled time.
		/// </summary>
		public WaitForSeconds (float seconds) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour { public Sprite sprite; }
	public class Text : Behaviour { public string text; }
	public class Button : Behaviour { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement {
	public struct Scene { public string name; }

	public static class SceneManager {
		static Scene active;
		public static Scene GetActiveScene () { return active; }

		// Without build settings, a scene loaded by its build index is named by that index.
		public static void LoadScene (int sceneBuildIndex) { LoadScene(sceneBuildIndex.ToString()); }

		public static void LoadScene (string sceneName) {
			Console.WriteLine("SceneManager: load scene " + sceneName);
			// Unity finishes a load in the next frame. Here the old objects are gone at once,
			// which the example's hud check depends on.
			GameObject.scene.Clear();
			active.name = sceneName;
			Time.timeSinceLevelLoad = 0;
		}
	}
}

namespace UnityEngine.EventSystems {
	// No UI raycaster here: no touch is ever over a UI object.
	public class EventSystem {
		public static EventSystem current = new EventSystem();
		public bool IsPointerOverGameObject (int pointerId) { return false; }
	}
}

// Stand-in for the Unity engine: objects, components, the scene and its frame, time, input and
// the few services the game scripts call. No engine runs here; Scene.Frame plays one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static int ids;
		internal int id = ++ids;
		internal bool destroyed;
		public virtual string name { get; set; }
		public int GetInstanceID () => id;
		// Unity's null rule: a destroyed object equals null and is false.
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => !a && !b || ReferenceEquals (a, b) && a;
		public static bool operator != (Object a, Object b) => !(a == b);

		// Copies the object's GameObject with its children and components, places the copy in the
		// scene, then wakes it; references inside the copied hierarchy point at the copies.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = ((original as GameObject) ?? (original as Component).gameObject).Clone (null, map);
			copy.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object n)) f.SetValue (c, n);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Wake ();
			return (T)map[original];
		}

		// Takes effect at the end of a frame, never at once.
		public static void Destroy (Object obj, float t = 0) {
			if (obj) Scene.doomed.Add ((obj, Time.time + t));
		}

		public static T[] FindObjectsOfType<T> () where T : Object => Scene.Active ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
		public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool prefab;
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// A prefab stays out of the scene until Instantiate copies it in.
		public GameObject (string name = "GameObject", Transform parent = null, bool prefab = false) {
			this.name = name;
			this.prefab = prefab;
			transform = new Transform { gameObject = this };
			transform.parent = parent;
			Scene.objects.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
			Wake ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			Wake ();
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public static GameObject Find (string name) => Scene.Active ().FirstOrDefault (g => g.name == name);

		internal List<GameObject> Tree () => transform.children.SelectMany (c => c.gameObject.Tree ()).Prepend (this).ToList ();

		// Awake runs once, when a behaviour's object is first active.
		internal void Wake () {
			foreach (MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour> ())
				if (!b.awoken) {
					b.awoken = true;
					b.Send ("Awake");
				}
		}

		internal GameObject Clone (Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject (name, parent) { activeSelf = activeSelf };
			g.transform.position = transform.position;
			g.transform.rotation = transform.rotation;
			map[this] = g;
			map[transform] = g.transform;
			foreach (Component c in components) map[c] = c.Copy (g);
			foreach (Transform child in transform.children) child.gameObject.Clone (g.transform, map);
			return g;
		}

		internal void Send (string message, object arg) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) b.Send (message, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponentsInChildren<T> () => gameObject.Tree ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();

		internal Component Copy (GameObject g) {
			var c = (Component)MemberwiseClone ();
			c.id = ++ids;
			c.gameObject = g;
			if (c is MonoBehaviour b) b.awoken = b.started = false;
			g.components.Add (c);
			return c;
		}
	}

	// Holds its world position and rotation; moving it moves its children with it.
	public class Transform : Component {
		Vector3 pos;
		Transform up;
		internal List<Transform> children = new List<Transform> ();
		public Quaternion rotation;
		public Vector3 position {
			get => pos;
			set {
				foreach (Transform c in children) c.position += value - pos;
				pos = value;
			}
		}
		public Transform parent {
			get => up;
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}
		public Transform root => up == null ? this : up.root;
		public int childCount => children.Count;
		public Transform GetChild (int i) => children[i];
		public Vector3 forward {
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.Euler (-MathF.Asin (value.normalized.y) * 180 / MathF.PI, MathF.Atan2 (value.x, value.z) * 180 / MathF.PI, 0);
		}
		public Vector3 right => rotation * Vector3.right;
		public Vector3 eulerAngles {
			get {
				Vector3 e = rotation.eulerAngles;
				return new Vector3 ((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360);
			}
		}
		public void LookAt (Vector3 worldPosition) => forward = worldPosition - position;
		public void Rotate (float x, float y, float z) => rotation.eulerAngles += new Vector3 (x, y, z);
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke (string methodName, float time) => Scene.invokes.Add ((this, methodName, Time.time + time, 0));
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Scene.invokes.Add ((this, methodName, Time.time + time, repeatRate));
		internal void Send (string message, params object[] args) =>
			GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	// What the engine does each frame; the host calls Frame (or Play) and Clear.
	public static class Scene {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(MonoBehaviour b, string m, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)> ();
		internal static List<(Object o, float at)> doomed = new List<(Object, float)> ();

		internal static List<GameObject> Active () => objects.Where (g => g.activeInHierarchy).ToList ();
		static MonoBehaviour[] Behaviours () => Object.FindObjectsOfType<MonoBehaviour> ();

		// Start, FixedUpdate, the physics step, Update, due Invokes, then due Destroys; each list is
		// copied before it is walked.
		public static void Frame () {
			foreach (MonoBehaviour b in Behaviours ())
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					b.Send ("Start");
				}
			Each ("FixedUpdate");
			Physics.Step ();
			Each ("Update");
			Input.keyDown = KeyCode.None;
			foreach (var i in invokes.ToList ())
				if (i.at <= Time.time) {
					invokes.Remove (i);
					if (!i.b) continue;
					if (i.rate > 0) invokes.Add ((i.b, i.m, i.at + i.rate, i.rate));
					i.b.Send (i.m);
				}
			foreach (var d in doomed.ToList ())
				if (d.at <= Time.time) {
					doomed.Remove (d);
					Kill (d.o);
				}
			Time.time += Time.deltaTime;
		}

		static void Each (string message) {
			foreach (MonoBehaviour b in Behaviours ())
				if (b && b.started && b.isActiveAndEnabled) b.Send (message);
		}

		// Plays the frames of so many seconds of real time.
		public static void Play (float seconds) {
			for (int i = 0; i < Math.Round (seconds / 0.02f); i++) Frame ();
		}

		// Empties the scene and resets time and input, as loading a new scene would.
		public static void Clear () {
			foreach (GameObject g in objects.ToList ()) Kill (g);
			invokes.Clear ();
			doomed.Clear ();
			Physics.touching.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
			Input.touch = false;
			Input.acceleration = Vector3.zero;
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear ();
		}

		static void Kill (Object o) {
			if (!o) return;
			if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			var g = (GameObject)o;
			foreach (GameObject x in g.Tree ()) {
				x.destroyed = x.transform.destroyed = true;
				x.components.ForEach (k => k.destroyed = true);
				objects.Remove (x);
			}
			g.transform.parent = null;
		}
	}

	// A frame is a fixed 0.02 s of game time times timeScale.
	public static class Time {
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f * timeScale;
		public static float fixedDeltaTime => 0.02f * timeScale;
	}

	public enum KeyCode { None, Space }

	// The device: the host sets the touch, the tilt and the key pressed for the next frame.
	public static class Input {
		public static bool touch;
		public static Vector3 acceleration;
		public static KeyCode keyDown;
		public static bool GetMouseButton (int button) => button == 0 && touch;
		public static bool GetKeyDown (KeyCode key) => key != KeyCode.None && key == keyDown;
	}

	public static class Random {
		static System.Random r = new System.Random ();
		// 0 to 1, both included.
		public static float value => r.Next (16777217) / 16777216f;
		public static float Range (float min, float max) => min + (max - min) * value;
		public static int Range (int min, int max) => r.Next (min, max);
	}

	public static class Debug {
		public static void LogWarning (object message) => Console.WriteLine (message);
	}

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer }
	public enum SystemLanguage { English, Russian, Unknown }

	public static class Application {
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath => Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData);
		public static SystemLanguage systemLanguage => Enum.TryParse (CultureInfo.CurrentUICulture.EnglishName.Split (' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
		// No renderer runs here, so there is nothing to capture.
		public static void CaptureScreenshot (string filename) { }
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public class Camera : Behaviour {
		public static Camera main => Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.enabled);
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		Material own;
		public Material sharedMaterial;
		// The renderer's own copy of its shared material, made on first use.
		public Material material => own ??= new Material { mainTextureOffset = sharedMaterial.mainTextureOffset };
	}
}

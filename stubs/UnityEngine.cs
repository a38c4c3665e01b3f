// Stand-in for the Unity engine, which no registry serves: only the members that the game's scripts
// and the example host call, and Engine.Frame, the frame loop that a host runs in the engine's place.
// Nothing is drawn or played; positions ignore the parents' rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		// Turns +z towards the direction with no roll: a turn about y after a tilt about x.
		public static Quaternion LookRotation (Vector3 d) {
			float yaw = MathF.Atan2 (d.x, d.z) / 2, pitch = -MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)) / 2;
			return new Quaternion (MathF.Cos (yaw) * MathF.Sin (pitch), MathF.Sin (yaw) * MathF.Cos (pitch), -MathF.Sin (yaw) * MathF.Sin (pitch), MathF.Cos (yaw) * MathF.Cos (pitch));
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color yellow => new Color (1, 0.92f, 0.016f, 1);
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }
		public static implicit operator bool (Object o) => (object)o != null && !o.destroyed;

		// Copies the object with its children and its components' fields; references inside the copy
		// point at the copy.
		public static Object Instantiate (Object original) {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = ((GameObject)original).Copy (null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object mine)) f.SetValue (c, mine);
			}
			// The copy always ends active, unlike Unity, where a clone keeps the original's active
			// state.
			copy.SetActive (true);
			return copy;
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// Destruction takes effect at once, unlike Unity, which delays it to the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			if (!obj) return;
			if (obj is Component c) {
				if (c.gameObject.activeInHierarchy) Engine.Call (c, "OnDisable");
				Engine.Call (c, "OnDestroy");
				c.gameObject.components.Remove (c);
				c.destroyed = true;
				return;
			}
			GameObject g = (GameObject)obj;
			foreach (Transform child in g.transform.children.ToArray ()) Destroy (child.gameObject);
			foreach (Component k in g.components.ToArray ()) Destroy (k);
			g.transform.parent = null;
			g.destroyed = true;
			GameObject.scene.Remove (g);
		}
		public static void Destroy (Object obj, float t) { Engine.Run (null, Later (obj, t)); }
		static IEnumerator Later (Object obj, float t) {
			yield return new WaitForSeconds (t);
			Destroy (obj);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			scene.Add (this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find (string name) => scene.FirstOrDefault (g => g.activeInHierarchy && g.name == name);
		public static GameObject[] FindGameObjectsWithTag (string tag) => scene.Where (g => g.activeInHierarchy && g.tag == tag).ToArray ();

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInParent<T> () {
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T> ();
		}
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		/// <summary>
		/// No Awake runs, here or anywhere in this stub, unlike Unity, which calls Awake when a
		/// component is added to an active object.
		/// </summary>
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy) Engine.Call (c, "OnEnable");
			return c;
		}
		// Runs OnEnable or OnDisable on every component whose object this turns on or off.
		public void SetActive (bool value) {
			GameObject[] tree = Tree ().ToArray ();
			bool[] before = tree.Select (g => g.activeInHierarchy).ToArray ();
			activeSelf = value;
			for (int i = 0; i < tree.Length; i++)
				if (before [i] != tree [i].activeInHierarchy)
					foreach (Component c in tree [i].components.ToArray ()) Engine.Call (c, value ? "OnEnable" : "OnDisable");
		}
		/// <summary>
		/// A message that no component handles is dropped silently, unlike Unity, whose SendMessage
		/// logs an error.
		/// </summary>
		public void SendMessage (string methodName) {
			foreach (Component c in components.ToArray ()) Engine.Call (c, methodName);
		}
		IEnumerable<GameObject> Tree () => new [] { this }.Concat (transform.children.SelectMany (c => c.gameObject.Tree ()));
		internal GameObject Copy (Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject (name) { tag = tag, activeSelf = parent != null && activeSelf };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.rotation = transform.rotation;
			map [this] = g;
			map [transform] = g.transform;
			foreach (Component c in components) {
				Component k = (Component)c.MemberwiseCopy ();
				g.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in transform.children) child.gameObject.Copy (g.transform, map);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public Animation animation => GetComponent<Animation> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		internal object MemberwiseCopy () => MemberwiseClone ();
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) { Engine.Run (this, routine); }
	}

	public class Camera : Component {
		public static Camera main => GameObject.scene.Where (g => g.activeInHierarchy && g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null);
		// A 60 degree vertical view: tan 30 degrees is 0.577.
		public Ray ScreenPointToRay (Vector3 p) {
			float k = 0.577f / (Screen.height / 2f);
			// The direction is not normalised, unlike Unity's rays; hit points still come out
			// right, but Raycast distances are in multiples of this direction.
			return new Ray (transform.position, transform.rotation * new Vector3 ((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, 1));
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3 (1, 1, 1);
		// The distance along the ray to this box, centred on the object, or -1 when the ray misses.
		internal float Distance (Ray r) {
			Vector3 lo = transform.position - size * 0.5f;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] a = { lo.x, lo.y, lo.z }, s = { size.x, size.y, size.z };
			// With near starting at 0, a box around the ray's origin is hit at distance 0, unlike
			// Unity, whose raycasts miss colliders that the origin is inside.
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (d [i] == 0) {
					if (o [i] < a [i] || o [i] > a [i] + s [i]) return -1;
					continue;
				}
				float t1 = (a [i] - o [i]) / d [i], t2 = (a [i] + s [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public static class Physics {
		// The nearest active box collider along the ray.
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit ();
			float best = float.MaxValue;
			foreach (BoxCollider b in GameObject.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<BoxCollider> ())) {
				float d = b.Distance (ray);
				if (d >= 0 && d < best) {
					best = d;
					hit.collider = b;
					hit.point = ray.origin + ray.direction * d;
				}
			}
			return hit.collider != null;
		}
	}

	public class Material {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class TextMesh : Component {
		public string text;
	}

	public class AnimationClip : Object { }

	public class AudioClip : Object { }

	public class Animation : Component {
		public string playing;
		public void CrossFade (string animationName, float fadeLength) { playing = animationName; }
	}

	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip> ();
		public void PlayOneShot (AudioClip clip) {
			played.Add (clip);
			Debug.Log ("Sound " + clip.name);
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept in memory only, unlike Unity, which saves PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, int> prefs = new Dictionary<string, int> ();
		public static int GetInt (string key) => prefs.TryGetValue (key, out int v) ? v : 0;
		public static void SetInt (string key, int value) { prefs [key] = value; }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Application {
		// The level last loaded, and how many loads there have been; the host builds that scene.
		public static string loadedLevelName;
		public static int levelsLoaded;
		public static void LoadLevel (string name) {
			// Unlike Unity, which loads the scene's saved objects, this destroys every root and
			// records the name; pending coroutines, delayed Destroys among them, are dropped.
			foreach (GameObject g in GameObject.scene.Where (g => g.transform.parent == null).ToArray ()) Object.Destroy (g);
			Engine.routines.Clear ();
			loadedLevelName = name;
			levelsLoaded++;
		}
	}

	// The frame loop that the host calls in the engine's place.
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}
		internal static List<Routine> routines = new List<Routine> ();

		// Runs a coroutine to its next yield; one with no owner (a delayed Destroy) is never stopped.
		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			if (body.MoveNext ())
				routines.Add (new Routine { owner = owner, body = body, wait = body.Current is WaitForSeconds w ? w.seconds : 0 });
		}
		// Calls the method of that name, of any visibility, declared on the component's class or the
		// nearest base class.
		internal static void Call (Component c, string method) {
			for (Type t = c.GetType (); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m != null) {
					m.Invoke (c, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
		static bool Alive (Component c) => c && c.gameObject.activeInHierarchy;

		// One frame of the given real seconds: Start before a component's first Update, then Update,
		// then the coroutines, all in game time.
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			MonoBehaviour[] all = GameObject.scene.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour b in all)
				if (Alive (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			foreach (MonoBehaviour b in all)
				if (Alive (b) && b.started) Call (b, "Update");
			// A coroutine started in this frame's Update is counted down at once, so one that
			// yields null resumes in that same frame, unlike Unity, where it resumes in the next.
			foreach (Routine r in routines.ToArray ()) {
				if (r.owner != null && !Alive (r.owner)) routines.Remove (r);
				else if ((r.wait -= Time.deltaTime) <= 0) {
					routines.Remove (r);
					Run (r.owner, r.body);
				}
			}
		}
	}
}

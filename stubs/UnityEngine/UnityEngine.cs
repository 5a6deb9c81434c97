// A plain stand-in for the Unity engine, which can't run here: only what the game's scripts and the
// example call, doing it as the engine does. No rendering, audio output, local coordinates or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
#pragma warning disable 660, 661

namespace UnityEngine {
	public class Object {
		public string name;
		internal virtual bool Dead => false;
		static bool Alive(Object o) => !(o is null) && !o.Dead;
		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Marks the object dead at once, so it equals null immediately, while Unity keeps it until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(GameObject g) {
			if (g.dead) return;
			g.dead = true;
			foreach (var o in Engine.objects.ToList())
				if (ReferenceEquals(o.transform.parent, g.transform)) Destroy(o);
		}

		public static void DontDestroyOnLoad(GameObject g) => g.keep = true;

		/// <summary>
		/// Unlike Unity, the copy keeps the original's name without "(Clone)" and gets none of its
		/// children.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var g = new GameObject { tag = original.tag, name = original.name };
			g.transform.position = position;
			foreach (var c in original.comps.Skip(1)) g.Add(c.Copy());
			return g;
		}
	}

	public class GameObject : Object {
		internal bool dead, keep;
		internal List<Component> comps = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal override bool Dead => dead;

		public GameObject() {
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		internal Component Add(Component c) {
			c.gameObject = this;
			comps.Add(c);
			if (activeSelf) c.Wake();
			return c;
		}

		public void SetActive(bool on) {
			bool waking = on && !activeSelf;
			activeSelf = on;
			if (waking) foreach (var c in comps.ToList()) c.Wake();
		}

		public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;
		internal override bool Dead => gameObject.dead;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag(string t) => tag == t;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.comps.FirstOrDefault(t.IsInstanceOfType);
		internal virtual void Wake() { }

		internal Component Copy() {
			var c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Unity finds its messages by name, private ones too.
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		internal override void Wake() {
			if (!awoken) {
				awoken = true;
				Send("Awake");
			}
			Send("OnEnable");
		}

		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time) {
			yield return new WaitForSeconds(time);
			Send(methodName);
		}

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	/// <summary>
	/// Children do not follow their parent's position here, unlike Unity.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Transform parent;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		/// <summary>
		/// Unity's Collider2D has no radius; here every collider is a circle of this radius, as
		/// CircleCollider2D is.
		/// </summary>
		public float radius = .5f;
	}

	public class Rigidbody2D : Component { }

	public class Animator : Component {
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public string state = "stopped";
		public int shots;
		public void Play() => state = "playing";
		public void Stop() => state = "stopped";
		public void Pause() => state = state == "playing" ? "paused" : state;
		public void UnPause() => state = state == "paused" ? "playing" : state;
		public void PlayOneShot(AudioClip c) => shots++;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public static class Random {
		static System.Random r = new System.Random();
		public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
		public static int Range(int min, int max) => r.Next(min, max);

		public static Vector3 insideUnitSphere { get {
			Vector3 v;
			do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
			while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
			return v;
		} }
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow, A, D, W, S }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// Kept in a small file, so they outlive the program.
	public static class PlayerPrefs {
		/// <summary>
		/// Unity keeps these in platform storage; here they go to a tab-separated file in the home
		/// folder.
		/// </summary>
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs");

		static Dictionary<string, int> Read() => !File.Exists(path) ? new Dictionary<string, int>() :
			File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]));

		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static int GetInt(string key) => Read().GetValueOrDefault(key);

		public static void SetInt(string key, int value) {
			var d = Read();
			d[key] = value;
			File.WriteAllLines(path, d.Select(p => p.Key + "\t" + p.Value));
		}
	}

	// The host's side of the engine: scenes, keys and the frame step.
	public static class Engine {
		public static float frame = .125f;
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static double time;
		static List<(MonoBehaviour by, IEnumerator routine, double at)> waiting = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Press(KeyCode key) => keys.Add(key);

		internal static void Resume(MonoBehaviour by, IEnumerator routine) {
			// Only WaitForSeconds yields are handled; Unity also accepts null and other yield
			// instructions.
			if (routine.MoveNext()) waiting.Add((by, routine, time + ((WaitForSeconds)routine.Current).seconds));
		}

		public static void Step(int frames = 1) {
			while (frames-- > 0) {
				Time.deltaTime = frame * Time.timeScale;
				time += Time.deltaTime;
				var live = objects.Where(o => !o.dead && o.activeSelf).SelectMany(o => o.comps).OfType<Collider2D>().Where(c => c.enabled).ToList();
				var now = new HashSet<(Collider2D, Collider2D)>();
				for (int i = 0; i < live.Count; i++)
					for (int j = i + 1; j < live.Count; j++) {
						Collider2D a = live[i], b = live[j];
						float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
						if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && dx * dx + dy * dy < (a.radius + b.radius) * (a.radius + b.radius)
							&& now.Add((a, b)) && !touching.Contains((a, b))) {
							Enter(a, b);
							Enter(b, a);
						}
					}
				touching = now;
				for (int i = 0; i < objects.Count; i++) {
					var o = objects[i];
					for (int j = 0; j < o.comps.Count; j++)
						if (!o.dead && o.activeSelf && o.comps[j] is MonoBehaviour m && m.enabled) {
							if (!m.started) {
								m.started = true;
								m.Send("Start");
							}
							m.Send("Update");
						}
				}
				foreach (var w in waiting.ToList())
					if (w.by.Dead || w.at <= time) {
						waiting.Remove(w);
						if (!w.by.Dead) Resume(w.by, w.routine);
					}
				objects.RemoveAll(o => o.dead);
				keys.Clear();
			}
		}

		static void Enter(Collider2D self, Collider2D other) {
			foreach (var m in self.gameObject.comps.OfType<MonoBehaviour>().ToList())
				if (!self.Dead && !other.Dead) m.Send("OnTriggerEnter2D", other);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Slider : Component {
		float v;
		public float maxValue = 1;
		public float value { get => v; set => v = Math.Clamp(value, 0, maxValue); }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// Loads at once, while Unity's LoadScene completes in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName) {
			foreach (var o in Engine.objects.ToList())
				if (!o.keep) Object.Destroy(o);
			Engine.objects.RemoveAll(o => o.dead);
			Engine.scenes[sceneName]();
		}
	}
}

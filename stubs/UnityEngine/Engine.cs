// Stand-in for the Unity engine's player loop: scenes, frames, coroutines, 2D triggers and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static readonly List<Exception> exceptions = new List<Exception> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour> ();
		internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		private static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)> ();
		internal static int sceneIndex = -1;
		internal static bool building;
		private static int sceneToLoad = -1;
		internal static double time;
		private static long frame;

		/// <summary>Starts afresh: no objects, time 0, PlayerPrefs read again from their file.</summary>
		public static void Boot () {
			foreach (GameObject o in objects.ToList ())
				destroy (o);
			toStart.Clear ();
			routines.Clear ();
			touching.Clear ();
			destroyQueue.Clear ();
			exceptions.Clear ();
			sceneIndex = sceneToLoad = -1;
			time = 0;
			Time.timeScale = 1;
			PlayerPrefs.load ();
		}

		internal static IEnumerable<T> FindAll<T> () where T : class {
			return objects.Where (o => !o.destroyed).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		public static GameObject Find (string name) {
			return objects.FirstOrDefault (o => o.name == name && !o.destroyed);
		}

		internal static void loadScene (int n) {
			sceneToLoad = n;
		}

		internal static void unloadScene (int n) {
			destroyQueue.AddRange (objects.Where (o => o.scene == n));
		}

		public static bool loading { get { return sceneToLoad >= 0; } }

		public static void Frame () {
			if (sceneToLoad >= 0) {
				int n = sceneToLoad;
				sceneToLoad = -1;
				foreach (GameObject o in objects.ToList ())
					destroy (o);
				build (n);
			}
			foreach (MonoBehaviour m in toStart.ToList ()) {
				toStart.Remove (m);
				if (!m.destroyed)
					m.send ("Start");
			}
			frame++;
			// Each frame advances game time by exactly timeScale / 60 s, where Unity measures the
			// real time that the frame took.
			float dt = Time.timeScale / 60f;
			time += Time.timeScale / 60.0;
			physics (dt);
			foreach (MonoBehaviour m in FindAll<MonoBehaviour> ())
				if (m.enabled && m.gameObject.activeSelf && !toStart.Contains (m))
					m.send ("Update");
			foreach (Coroutine r in routines.ToList ())
				if (routines.Contains (r) && frame > r.startFrame && time >= r.resumeAt - 1e-6)
					step (r);
			Input.down.Clear ();
			foreach (Object o in destroyQueue.ToList ())
				destroy (o);
			destroyQueue.Clear ();
		}

		public static void Play (float seconds) {
			for (int i = 0; i < Math.Round (seconds * 60); i++)
				Frame ();
		}

		public static void Quit () {
			foreach (MonoBehaviour m in FindAll<MonoBehaviour> ())
				m.send ("OnApplicationQuit");
		}

		private static void build (int n) {
			sceneIndex = n;
			building = true;
			scenes [n] ();
			building = false;
			foreach (MonoBehaviour m in toAwake.ToList ())
				m.send ("Awake");
			toAwake.Clear ();
		}

		private static void destroy (Object o) {
			if (o.destroyed)
				return;
			o.destroyed = true;
			GameObject g = o as GameObject;
			if (g != null) {
				objects.Remove (g);
				foreach (Component c in g.components.ToList ())
					destroy (c);
			} else if (o is Component c) {
				c.gameObject.components.Remove (c);
				if (c is MonoBehaviour m)
					m.send ("OnDestroy");
				routines.RemoveAll (r => r.owner == c);
			}
		}

		internal static Coroutine startRoutine (Component owner, IEnumerator routine, string name) {
			Coroutine r = new Coroutine { routine = routine, owner = owner, methodName = name };
			if (owner.destroyed)
				return r;
			routines.Add (r);
			step (r);
			return r;
		}

		private static void step (Coroutine r) {
			bool more;
			try {
				more = r.routine.MoveNext ();
			} catch (Exception e) {
				exceptions.Add (e);
				Console.WriteLine (e);
				more = false;
			}
			if (!more) {
				routines.Remove (r);
				return;
			}
			WaitForSeconds w = r.routine.Current as WaitForSeconds;
			r.startFrame = frame;
			r.resumeAt = w == null ? 0 : time + w.seconds;
		}

		/// <summary>Moves every Rigidbody2D in small steps and calls OnTriggerEnter2D when two circles begin to overlap.</summary>
		private static void physics (float dt) {
			List<Rigidbody2D> bodies = FindAll<Rigidbody2D> ().Where (b => b.gameObject.activeSelf).ToList ();
			float fastest = bodies.Select (b => b.velocity.magnitude * dt).DefaultIfEmpty (0).Max ();
			int steps = Math.Max (1, (int)Math.Ceiling (fastest / 0.05f));
			for (int s = 0; s < steps; s++) {
				foreach (Rigidbody2D b in bodies)
					b.transform.position += (Vector3)(b.velocity * (dt / steps));
				List<CircleCollider2D> circles = FindAll<CircleCollider2D> ().Where (c => c.enabled && c.gameObject.activeSelf).ToList ();
				touching.RemoveWhere (p => !circles.Contains (p.Item1) || !circles.Contains (p.Item2) || !overlap (p.Item1, p.Item2));
				// Every pair of enabled circles that starts to overlap gets OnTriggerEnter2D, with
				// no check for a Rigidbody2D or a trigger flag, both of which Unity requires.
				for (int i = 0; i < circles.Count; i++)
					for (int j = i + 1; j < circles.Count; j++)
						if (overlap (circles [i], circles [j]) && touching.Add ((circles [i], circles [j]))) {
							foreach (MonoBehaviour m in circles [i].gameObject.components.OfType<MonoBehaviour> ().ToList ())
								m.send ("OnTriggerEnter2D", circles [j]);
							foreach (MonoBehaviour m in circles [j].gameObject.components.OfType<MonoBehaviour> ().ToList ())
								m.send ("OnTriggerEnter2D", circles [i]);
						}
			}
		}

		private static bool overlap (CircleCollider2D a, CircleCollider2D b) {
			return (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
		}

		/// <summary>Prints what the screen shows, and on one line the active objects that show nothing else.</summary>
		public static void Show () {
			Console.WriteLine ("== screen at " + time.ToString ("0.00") + " s ==");
			Console.WriteLine ("canvases: " + string.Join (", ", FindAll<Canvas> ().Where (c => c.enabled && c.gameObject.activeSelf)));
			List<string> plain = new List<string> ();
			foreach (GameObject o in objects.Where (o => o.activeSelf)) {
				bool shown = o.GetComponent<Canvas> () != null;
				void line (string text) {
					Console.WriteLine (text);
					shown = true;
				}
				foreach (Component c in o.components) {
					if (c is UI.Text t && t.enabled && !string.IsNullOrEmpty (t.text))
						line ("text " + o.name + ": " + t.text.Replace ("\n", " / "));
					else if (c is UI.Button b)
						line ("button " + o.name + (b.interactable ? "" : " (disabled)"));
					else if (c is UI.Image i && i.sprite != null)
						line ("image " + o.name + ": " + i.sprite + (i.color.Equals (Color.grey) ? " (grey)" : ""));
					else if (c is Animator a && a.runtimeAnimatorController != null)
						line ("kit " + o.name + ": " + a.runtimeAnimatorController);
					else if (c is Rigidbody2D r)
						line (o.name + " at " + o.transform.position + " moving " + r.velocity);
					else if (c is CircleCollider2D && o.GetComponent<Rigidbody2D> () == null)
						line (o.name + " at " + o.transform.position);
				}
				if (!shown)
					plain.Add (o.name);
			}
			Console.WriteLine ("objects: " + string.Join (", ", plain));
		}
	}
}

// Stand-in for the Unity engine: objects, components and scripts, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static void Destroy (Object obj) {
			Engine.destroyQueue.Add (obj);
		}

		/// <summary>
		/// Returns the bare name, where Unity's Object.ToString adds the type in parentheses after
		/// it.
		/// </summary>
		public override string ToString () {
			return name;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal int scene;
		private bool active = true;

		public GameObject (string name) {
			this.name = name;
			scene = Engine.sceneIndex;
			Engine.objects.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform { get { return GetComponent<Transform> (); } }
		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T[] GetComponents<T> () where T : class {
			return components.OfType<T> ().ToArray ();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.name = name;
			c.gameObject = this;
			components.Add (c);
			// Outside a scene build, Awake runs at once even when the object is inactive, where
			// Unity waits until the object is activated.
			if (c is MonoBehaviour m) {
				Engine.toStart.Add (m);
				if (Engine.building)
					Engine.toAwake.Add (m);
				else
					m.send ("Awake");
			}
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal Component owner;
		internal string methodName;
		internal double resumeAt;
		internal long startFrame;
	}

	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.startRoutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = m.GetParameters ().Length == 0 ? null : new[] { value };
			return Engine.startRoutine (this, (IEnumerator)m.Invoke (this, args), methodName);
		}

		public void StopCoroutine (string methodName) {
			Engine.routines.RemoveAll (r => r.owner == this && r.methodName == methodName);
		}

		public static void print (object message) {
			Debug.Log (message);
		}

		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal bool send (string method, params object[] args) {
			MethodInfo m;
			if (!methods.TryGetValue ((GetType (), method), out m))
				methods [(GetType (), method)] = m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			try {
				m.Invoke (this, args);
			} catch (TargetInvocationException e) {
				Engine.exceptions.Add (e.InnerException);
				Console.WriteLine (e.InnerException);
			}
			return true;
		}
	}
}

// Stand-in for the Unity engine: the components and assets that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class RuntimeAnimatorController : Object { }
	public class AnimatorOverrideController : RuntimeAnimatorController { }

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>A clip that a trigger plays: after length / speed seconds it sends eventName to the object's scripts and makes its change.</summary>
	public class AnimationClip {
		public float length;
		public string eventName;
		public Action change;
	}

	public class Animator : Behaviour {
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		public readonly HashSet<string> triggers = new HashSet<string> ();
		public readonly Dictionary<string, int> integers = new Dictionary<string, int> ();
		public readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();

		/// <summary>
		/// A trigger starts the clip with the same name at once, with no state machine, unlike
		/// Unity, where the controller's graph chooses the state.
		/// </summary>
		public void SetTrigger (string name) {
			AnimationClip clip;
			triggers.Add (name);
			if (clips.TryGetValue (name, out clip))
				Engine.startRoutine (this, play (clip), name);
		}

		public void ResetTrigger (string name) {
			triggers.Remove (name);
		}

		public void SetInteger (string name, int value) {
			integers [name] = value;
		}

		private IEnumerator play (AnimationClip clip) {
			yield return new WaitForSeconds (clip.length / speed);
			if (clip.eventName != null)
				foreach (MonoBehaviour m in gameObject.components.OfType<MonoBehaviour> ().ToList ())
					m.send (clip.eventName);
			if (clip.change != null)
				clip.change ();
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;

		/// <summary>Force over one fixed step of 0.02 s on a mass of 1.</summary>
		public void AddForce (Vector2 force) {
			velocity = new Vector2 (velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
		}
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class TrailRenderer : Behaviour { }

	public class ParticleSystem : Component {
		public void Play () {
			Console.WriteLine ("[particles] " + name);
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// Returns the first camera of any tag, enabled or not, unlike Unity, which takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.FindAll<Camera> ().FirstOrDefault (); } }
	}

	public class Canvas : Behaviour { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public void Play () {
			Console.WriteLine ("[sound] " + clip + (loop ? " (loop)" : ""));
		}

		public void PlayDelayed (float delay) {
			Engine.startRoutine (this, playDelayed (delay), null);
		}

		private IEnumerator playDelayed (float delay) {
			yield return new WaitForSeconds (delay);
			Play ();
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

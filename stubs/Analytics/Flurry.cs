// Stand-in for the Flurry analytics plug-in: keeps each event with its parameters and prints it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics {

	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null || instance.destroyed)
					instance = Engine.FindAll<T> ().FirstOrDefault () ?? new GameObject (typeof(T).Name).AddComponent<T> ();
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry> {
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>> ();

		public void StartSession (string iosApiKey, string androidApiKey) {
			Console.WriteLine ("[analytics] session started");
		}

		public EventRecordStatus LogEvent (string eventName) {
			return LogEvent (eventName, new Dictionary<string, string> ());
		}

		public EventRecordStatus LogEvent (string eventName, Dictionary<string, string> parameters) {
			events.Add (new KeyValuePair<string, Dictionary<string, string>> (eventName, parameters));
			Console.WriteLine ("[analytics] " + eventName + string.Concat (parameters.Select (p => " " + p.Key + "=" + p.Value)));
			return EventRecordStatus.Recorded;
		}
	}
}

// Stand-in for the Unity engine: values, time, input, saved preferences, logging and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

		public static Vector2 operator * (Vector2 v, float f) { return new Vector2 (v.x * f, v.y * f); }
		public static Vector2 operator / (Vector2 v, float f) { return new Vector2 (v.x / f, v.y / f); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		/// <summary>
		/// Prints only x and y, with two decimals; Unity's Vector3 shows all three components.
		/// </summary>
		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
		}
	}

	public struct Color {
		public float r, g, b;

		public static Color white { get { return new Color { r = 1, g = 1, b = 1 }; } }
		public static Color grey { get { return new Color { r = 0.5f, g = 0.5f, b = 0.5f }; } }
	}

	public static class Mathf {
		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}
	}

	public static class Random {
		private static readonly System.Random random = new System.Random ();

		/// <summary>min up to max, max excluded; an empty range gives min.</summary>
		public static int Range (int min, int max) {
			return max <= min ? min : random.Next (min, max);
		}

		/// <summary>
		/// max is never returned here, because NextDouble stays below 1; Unity's float Range can
		/// return max itself.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.time; } }
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>Kept in a file: PLAYERPREFS_FILE, or PlayerPrefs.txt in the user's application data folder.</summary>
	public static class PlayerPrefs {
		private static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		private static string path {
			get {
				return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "ball-passing-game", "PlayerPrefs.txt");
			}
		}

		internal static void load () {
			values.Clear ();
			if (File.Exists (path))
				foreach (string line in File.ReadAllLines (path))
					values [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
		}

		/// <summary>
		/// Each set rewrites the whole file at once; Unity's PlayerPrefs keeps changes in memory
		/// until Save or quit.
		/// </summary>
		private static void set (string key, string value) {
			values [key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return HasKey (key) ? int.Parse (values [key], CultureInfo.InvariantCulture) : 0; }
		public static float GetFloat (string key) { return HasKey (key) ? float.Parse (values [key], CultureInfo.InvariantCulture) : 0; }
		public static void SetInt (string key, int value) { set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { set (key, value.ToString (CultureInfo.InvariantCulture)); }
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press (KeyCode key) { down.Add (key); }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		/// <summary>
		/// Only prints the link; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) {
			Console.WriteLine ("[link opened] " + url);
		}

		public static void LoadLevel (int index) {
			SceneManagement.SceneManager.LoadScene (index);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (int index) { Engine.loadScene (index); }
		public static void UnloadScene (int index) { Engine.unloadScene (index); }
	}
}

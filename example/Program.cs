// The start: a short example program that does the engine's part. It builds the game's scenes in
// code, plays frames and takes a user's clicks and keys from standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {

	public static void Main () {
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Command (line);
		Engine.Quit ();
	}

	/// <summary>Registers the build's scenes and loads scene 0.</summary>
	public static void Start () {
		Engine.Boot ();
		Engine.scenes [0] = () => new GameObject ("SplahScript").AddComponent<SplahScript> ();
		Engine.scenes [1] = Scenes.game;
		Engine.scenes [2] = () => new GameObject ("LevelReloader").AddComponent<LevelReloader> ();
		SceneManager.LoadScene (0);
		frame ();
	}

	public static void Command (string line) {
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			if (w.Length == 0)
				return;
			else if (w [0] == "wait")
				Engine.Play (float.Parse (w [1], CultureInfo.InvariantCulture));
			else if (w [0] == "key") {
				Input.Press (Enum.Parse<KeyCode> (w [1]));
				frame ();
			} else if (w [0] == "mouse")
				Input.mousePosition = new Vector3 (float.Parse (w [1], CultureInfo.InvariantCulture), float.Parse (w [2], CultureInfo.InvariantCulture), 0);
			else if (w [0] == "load") {
				SceneManager.LoadScene (int.Parse (w [1]));
				frame ();
			} else if (w [0] == "show") {
				Engine.Show ();
				if (MainMenuScript.Instance != null)
					Console.WriteLine ("menu in view: " + MainMenuScript.Instance.currentMenu);
			} else
				click (w [0], w [1], w.Length > 2 ? w [2] : null);
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine ("error: cannot read '" + line + "'");
		}
	}

	/// <summary>A button's OnClick: calls the method on the object's scripts, then plays a frame.</summary>
	private static void click (string name, string method, string argument) {
		GameObject o = Engine.Find (name);
		if (o == null) {
			Console.WriteLine ("error: no object " + name);
			return;
		}
		foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour> ()) {
			MethodInfo m = script.GetType ().GetMethods ().FirstOrDefault (i => i.Name == method && i.GetParameters ().Length == (argument == null ? 0 : 1));
			if (m == null)
				continue;
			object[] args = null;
			if (argument != null) {
				Type t = m.GetParameters () [0].ParameterType;
				args = new[] { t == typeof(int) ? int.Parse (argument) : t == typeof(GameObject) ? (object)Engine.Find (argument) : argument };
			}
			try {
				m.Invoke (script, args);
			} catch (TargetInvocationException e) {
				Engine.exceptions.Add (e.InnerException);
				Console.WriteLine (e.InnerException);
			}
			frame ();
			return;
		}
		Console.WriteLine ("error: no method " + method + " on " + name);
	}

	/// <summary>One frame, and as many more as a scene that is being loaded needs to start.</summary>
	private static void frame () {
		do
			Engine.Frame ();
		while (Engine.loading);
	}
}

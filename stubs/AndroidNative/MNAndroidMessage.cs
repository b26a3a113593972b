// Stand-in for the Android native popup plug-in: prints the popup and keeps the last one.
using System;

public class MNAndroidMessage {
	public static MNAndroidMessage last;
	public string title;
	public string message;

	public static MNAndroidMessage Create (string title, string message) {
		Console.WriteLine ("[popup] " + title + ": " + message);
		last = new MNAndroidMessage { title = title, message = message };
		return last;
	}
}

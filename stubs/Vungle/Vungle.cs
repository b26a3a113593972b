// Stand-in for the Vungle video-ad plug-in: a video is available once init has run, and playing it
// raises OnAdFinishedEvent as a watched video would.
using System;

public class AdFinishedEventArgs { }

public static class Vungle {
	public static string VersionInfo { get { return "stand-in"; } }
}

public static class VungleManager {
	public static event Action<AdFinishedEventArgs> OnAdFinishedEvent;

	internal static void finished () {
		OnAdFinishedEvent?.Invoke (new AdFinishedEventArgs ());
	}
}

public static class VungleAndroid {
	private static bool initialised;
	/// <summary>For the tests only: no video can be had.</summary>
	internal static bool noVideo;

	public static void init (string appId, string version) {
		initialised = true;
	}

	public static bool isVideoAvailable () {
		return initialised && !noVideo;
	}

	public static void playAd (bool incentivized, string user) {
		Console.WriteLine ("[video ad] played");
		VungleManager.finished ();
	}
}

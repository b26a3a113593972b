// Stand-in for the GreedyGame float-ad SDK: keeps the units on screen and prints each one shown and removed.
using System;
using System.Collections.Generic;

namespace GreedyGame.Runtime.Common {

	public class GreedyAdManager {
		private static GreedyAdManager instance;
		public readonly List<string> units = new List<string> ();

		public static GreedyAdManager Instance {
			get {
				if (instance == null)
					instance = new GreedyAdManager ();
				return instance;
			}
		}

		public void ShowAdHead (string unitId) {
			units.Add (unitId);
			Console.WriteLine ("[float ad shown] " + unitId);
		}

		public void RemoveAllAdHead () {
			foreach (string unit in units)
				Console.WriteLine ("[float ad removed] " + unit);
			units.Clear ();
		}
	}
}

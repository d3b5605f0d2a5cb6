// Stand-in for the Unity Ads plug-in: an ad shown is a line on standard output, and every
// video plays to its end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static void Show () { Console.WriteLine("Unity Ads: ad shown"); }

		public static void Show (string placementId, ShowOptions options) {
			Console.WriteLine("Unity Ads: " + placementId + " shown");
			options.resultCallback(ShowResult.Finished);
		}
	}
}

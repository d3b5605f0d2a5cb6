// Stand-in for Prime31's AdMob plug-in: a requested interstitial is ready until it is shown once,
// and showing it is a line on standard output.
using System;

namespace Prime31 {
	public static class AdMobAndroid {
		static bool ready;
		public static void requestInterstitial (string adUnitId) { ready = true; }
		public static bool isInterstitialReady () { return ready; }

		public static void displayInterstitial () {
			if (ready) Console.WriteLine("AdMob: interstitial shown");
			ready = false;
		}
	}
}

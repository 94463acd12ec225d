// Stand-in for the Unity Ads plug-in: every video zone is ready once Initialize has been called, and
// showing a ready zone plays it to the end at once (result Finished); a zone not ready fails.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Finished
	}

	public class ShowOptions {
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		private static bool initialized;
		private static string gameId;
		private static bool precache;

		public static bool allowPrecache {
			get { return precache; }
			set {
				precache = value;
				Debug.Log("Unity Ads: allowPrecache = " + value);
			}
		}

		public static void Initialize(string appId, bool testMode) {
			initialized = true;
			gameId = appId;
			Debug.Log("Unity Ads: initialized for game " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool isReady(string zoneId) {
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options) {
			ShowResult result;
			if (isReady(zoneId)) {
				Debug.Log("Unity Ads: showing zone " + zoneId + (options != null && options.pause ? " (game paused)" : "") + ", watched to the end");
				result = ShowResult.Finished;
			}
			else {
				Debug.Log("Unity Ads: zone " + zoneId + " is not ready, show failed");
				result = ShowResult.Failed;
			}
			if (options != null && options.resultCallback != null) {
				options.resultCallback(result);
			}
		}

		internal static void Reset() {
			initialized = false;
			gameId = null;
			precache = false;
		}
	}
}

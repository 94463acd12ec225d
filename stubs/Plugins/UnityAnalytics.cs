// Stand-in for the Unity Analytics plug-in: records that the SDK started (and for which project) and
// every custom event with a copy of its data, and logs each call.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Cloud.Analytics {
	public static class UnityAnalytics {
		private static readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static bool Started { get; private set; }
		// Every custom event sent, in order, each with a copy of its data.
		public static List<KeyValuePair<string, Dictionary<string, object>>> Events {
			get { return events; }
		}

		public static void StartSDK(string projectId) {
			Started = true;
			Debug.Log("Analytics: started for project " + projectId);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Dictionary<string, object> copy = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
			events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));

			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in copy) {
				if (text.Length > 0) {
					text.Append(", ");
				}
				text.Append(pair.Key).Append('=').Append(pair.Value);
			}
			Debug.Log("Analytics: event " + customEventName + " {" + text + "}");
		}

		internal static void Reset() {
			Started = false;
			events.Clear();
		}
	}
}

// Stand-in for the analytics service (UnityEngine.Analytics): each event is recorded and printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {

	public static class Analytics {
		public static List<string> events = new List<string> ();

		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			string e = customEventName + " {" + string.Join (", ", eventData.Select (kv => kv.Key + ": " + kv.Value)) + "}";
			events.Add (e);
			Debug.Log ("[analytics] " + e);
		}
	}
}

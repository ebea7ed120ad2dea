// Stand-in for the ad service (UnityEngine.Advertisements): no video is ready unless the host made
// one ready and said how the viewer ends it; Show answers through the callback.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Set by the host.
		public static bool ready;
		public static ShowResult viewerEnds = ShowResult.Finished;

		public static bool IsReady (string placementId) {
			return ready;
		}

		public static void Show (string placementId, ShowOptions options) {
			ready = false;
			Debug.Log ("[ads] " + placementId + " shown: " + viewerEnds);
			options.resultCallback (viewerEnds);
		}
	}
}

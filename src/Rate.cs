/*
 * Logs an analytics event with the launch count, then opens the store page in the browser or store
 * app.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;

public class Rate : MonoBehaviour {

	public void OnMouseDown()
	{
		var key = "Rate_MM_BtnPressed";

		var value = new Dictionary<string, object> () {
			{ "launchCount", UniversalVariables.launchCount}
		};

		Analytics.CustomEvent (key, value);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.heroes.blockblaze");
	}
}

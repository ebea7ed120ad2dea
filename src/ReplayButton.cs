/*
 * Logs the score at replay, starts a visual fade and a sound fade, then loads the scene at build
 * index levelNo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class ReplayButton : MonoBehaviour {


	public GameObject FadeOutCanvas;
	public Animator SoundFadeOut;
	/// <summary>
	/// Build index of the scene to load, set per button in the inspector.
	/// </summary>
	public int levelNo;

	private void OnMouseDown()
	{
		var key = "Replay_LVL_BtnPressed";

		var value = new Dictionary<string, object> () {
			{ "score", GUIScore.score}
		};

		Analytics.CustomEvent (key, value);

		FadeOutCanvas.SetActive (true);
		SoundFadeOut.SetTrigger ("fade");
		// The scene is loaded by a coroutine so the fades run before the current scene is
		// replaced.
		StartCoroutine (LoadGame());

	}

	public IEnumerator LoadGame()
	{
		// A 0.85 second delay gives the fade animations time to play.
		yield return new WaitForSeconds (0.85f);
		Application.LoadLevel(levelNo);
	}
}

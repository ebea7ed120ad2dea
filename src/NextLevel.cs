/*
 * Fades out the screen and sound on a tap, then loads the scene at build index levelNo 0.85
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class NextLevel : MonoBehaviour {

	public GameObject FadeOutCanvas;
	public Animator SoundFadeOut;

	public int levelNo;

	void OnMouseDown () {
		FadeOutCanvas.SetActive (true);
		SoundFadeOut.SetTrigger ("fade");
		StartCoroutine (LoadGame ());
	}

	public IEnumerator LoadGame () { 
		yield return new WaitForSeconds(.85f);
		Application.LoadLevel (levelNo);
	}

}

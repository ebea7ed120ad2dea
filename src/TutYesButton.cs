/*
 * After 0.15 seconds, swaps the tutorial prompt for the how-to-play graphic and hides the no
 * button, the prompt graphic and this button.
 */
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class TutYesButton : MonoBehaviour {


	public GameObject HowToPlayGraphic;
	public GameObject TutNoButton;
	public GameObject TutGraphic;


	void OnMouseDown()
	{
		StartCoroutine (Switch ());
	}

	private IEnumerator Switch()
	{
		// The wait runs in a coroutine so the click is not cut off at once; deactivating this
		// object comes last because it stops the coroutine.
		yield return new WaitForSeconds (0.15f);
		HowToPlayGraphic.SetActive (true);
		TutNoButton.SetActive (false);
		TutGraphic.SetActive (false);
		gameObject.SetActive (false);


	}
}

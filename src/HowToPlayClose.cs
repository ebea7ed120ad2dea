/*
 * Closes the how-to panel on a tap, or on Escape while tutorialActive is set: it hides this button
 * and the panel, clears tutorialActive, re-allows exit and shows six menu buttons again.
 */
using UnityEngine;

public class HowToPlayClose : MonoBehaviour {

	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject Button4;
	public GameObject Button5;
	public GameObject Button6;
	public GameObject HowToPlayFill;

	public void OnMouseDown () {
		closeHowToPlay ();
	}

	void closeHowToPlay () {
		gameObject.SetActive (false);
		HowToPlayFill.SetActive (false);
		UniversalVariables.tutorialActive = false;
		UniversalVariables.exitAvailable = true;
		Button1.SetActive (true);
		Button2.SetActive (true);
		Button3.SetActive (true);
		Button4.SetActive (true);
		Button5.SetActive (true);
		Button6.SetActive (true);
	}

	void Update () {
		if ((Input.GetKey(KeyCode.Escape)) && (UniversalVariables.tutorialActive)) {
			closeHowToPlay ();
		}
	}
}

/*
 * Switches the menu into its how-to-play state a short moment after a tap. It raises
 * tutorialActive, lowers exitAvailable, shows the how-to panel and its title, and hides the menu
 * buttons, best-score text, achievements, Facebook button and title.
 */
using UnityEngine;
using System.Collections;

public class HowToPlay : MonoBehaviour {

	public GameObject HowToPlayObj;
	public GameObject BestScore;
	public GameObject FacebookButton;
	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject Button4;
	public GameObject Button5;
	public GameObject Button6;
	public GameObject Button7;
	public GameObject HowToPlayTitle;
	public GameObject Title;
	public GameObject Shot;
	public GameObject Achievements;

	GameObject projectileRef;

	void OnMouseDown () {
		StartCoroutine (Switch ());
	}
	
	IEnumerator Switch () {
		// The 0.15 second wait lets the tap finish before the panel appears, so the tutorial flags
		// also change only after this delay.
		yield return new WaitForSeconds(0.15f);
		UniversalVariables.tutorialActive = true;
		UniversalVariables.exitAvailable = false;
		HowToPlayObj.SetActive (true);
		Button1.SetActive (false);
		Button2.SetActive (false);
		Button3.SetActive (false);
		Button4.SetActive (false);
		Button5.SetActive (false);
		Button6.SetActive (false);
		Button7.SetActive (false);
		BestScore.SetActive (false);
		Achievements.SetActive (false);
		HowToPlayTitle.SetActive (true);
		FacebookButton.SetActive (false);
		Title.SetActive (false);
		// Looks up the object tagged "11" at the time of the tap; none is left after the close
		// button, which brings no new one.
		projectileRef = GameObject.FindGameObjectWithTag("11");
		if (projectileRef != null) {
			projectileRef.SetActive (false);
		}
	}
}

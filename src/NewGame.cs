/*
 * Starts a game from the menu by fading out and loading the scene at build index levelNo, or opens
 * the how-to panel first when no HowTo key is saved in PlayerPrefs. startGame takes the
 * fade-and-load path directly, and Switch hides the menu and shows the panel after a 0.15 second
 * delay.
 */
using UnityEngine;
using System.Collections;

public class NewGame : MonoBehaviour {
	
	public GameObject FadeOutCanvas;
	public GameObject TutorialObj;
	public Animator SoundFadeOut;
	public int levelNo;

	public GameObject HowToPlayObj;
	public GameObject BestScore;
	public GameObject FacebookButton;
	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject Button4;
	public GameObject Button5;
	public GameObject Button6;
	public GameObject HowToPlayTitle;
	public GameObject Title;
	public GameObject Shot;
	public GameObject Achievements;

	GameObject projectileRef;
	public bool newGamePressed;

	void OnMouseDown () {
		
		// The flag is raised before either branch runs, so it is set even when the panel is shown
		// instead of a game.
		newGamePressed = true;
		if (PlayerPrefs.HasKey("HowTo")){
			FadeOutCanvas.SetActive (true);
			SoundFadeOut.SetTrigger ("fade");
			StartCoroutine (LoadGame ());
		} else {
			StartCoroutine (Switch ());
		}
	}

	public void startGame () {
		FadeOutCanvas.SetActive (true);
		SoundFadeOut.SetTrigger ("fade");
		Button1.SetActive (true);
		StartCoroutine (LoadGame ());
	}
	
	public IEnumerator LoadGame () { 
		// The 0.85 second wait gives the fade canvas and the sound-fade trigger time to play
		// before the scene at levelNo replaces this one.
		yield return new WaitForSeconds(.85f);
		Application.LoadLevel (levelNo);
	}

	IEnumerator Switch () {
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
		Button6.SetActive (false);
		BestScore.SetActive (false);
		Achievements.SetActive (false);
		HowToPlayTitle.SetActive (true);
		FacebookButton.SetActive (false);
		Title.SetActive (false);
		projectileRef = GameObject.FindGameObjectWithTag("11");
		if (projectileRef != null) {
			projectileRef.SetActive (false);
		}
	}
}

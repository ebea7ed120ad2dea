/*
 * Steps a click-through tutorial across instruction and screen sprites and restores the main menu
 * when it ends. tutorialState runs from 0 to 5 with one step per click, and the wait flag blocks
 * clicks for 0.2 seconds after each step. Leaving, either by clicking past the last step or by
 * pressing escape while UniversalVariables.tutorialActive is set, reactivates the menu objects,
 * resets the sprites and the state to 0, and sets the HowTo preference. If the NewGame button's
 * newGamePressed is set, the last click starts the game instead.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

	public Sprite instruction1;
	public Sprite instruction2;
	public Sprite instruction3;
	public Sprite instruction4;
	public Sprite instruction5;
	public Sprite instruction6;

	public Sprite screen1;
	public Sprite screen2;
	public Sprite screen3;
	public Sprite screen4;


	public GameObject handTapObj;
	public GameObject handSwipeObj;
	public GameObject arrowDown;
	public GameObject instructionObj;
	public GameObject HowToPlayTitle;

	/// <summary>
	/// Click gate: true when a click may advance. It is cleared after each step and set again by
	/// waiting through Invoke.
	/// </summary>
	private bool wait;

	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject Button4;
	public GameObject Button5;
	public GameObject Button6;
	public GameObject Button7;
	public GameObject BestScore;
	public GameObject FacebookButton;
	public GameObject tutorial;
	public GameObject title;
	public GameObject menuProjectile;

	public GameObject achievements;
	/// <summary>
	/// Current step, 0 to 5; it starts at 0 by default.
	/// </summary>
	private int tutorialState;
	public GameObject NewGameButton;
	public GameObject Tap;
	private NewGame newGameScript;
	public GameObject playController;
	private PlayController playControllerScript;


	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the debounce.
	/// </summary>
	void waiting ()
	{
		wait = true;
	}

	void Start()
	{
		playControllerScript = playController.gameObject.GetComponent<PlayController> ();
		// Clicks are allowed from the start.
		wait = true;
		newGameScript = NewGameButton.gameObject.GetComponent<NewGame> ();
	}

	void OnMouseDown()
	{
		// Clicks that arrive within 0.2 seconds of the last step are ignored.
		if (wait) {
			// The checks run from 5 down to 0, so a state set by one block is not matched again by
			// a later block in the same click. For example, a click at state 0 sets 1 and stops
			// there, but in ascending order it would run on to 5.
			if (tutorialState == 5) {
				UniversalVariables.tutorialActive = false;
				UniversalVariables.exitAvailable = true;
				// If the tutorial was opened from the menu, the menu comes back; if it was opened
				// through a new game, the game starts instead.
				if (newGameScript.newGamePressed == false) {
					Button1.SetActive (true);
					Button2.SetActive (true);
					Button3.SetActive (true);
					Button4.SetActive (true);
					Button5.SetActive (true);
					Button6.SetActive (true);
					Button6.SetActive (true);
					BestScore.SetActive (true);
					title.SetActive (true);
					FacebookButton.SetActive (true);
					// The leaderboard button and achievements come back only for a signed-in user.
					if (Social.localUser.authenticated) {
						Button7.SetActive (true);
						achievements.SetActive (true);
					}
					instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction1;
					gameObject.GetComponent<SpriteRenderer> ().sprite = screen1;
					handSwipeObj.SetActive (false);
					arrowDown.SetActive (true);
					tutorial.SetActive (false);
					// Spawns a fresh menu projectile at this object's position.
					Instantiate (menuProjectile, transform.position, transform.rotation);
					tutorialState = 0;
					PlayerPrefs.SetInt ("HowTo", 1);
					PlayerPrefs.Save ();
					// This path returns early, so wait stays true and the next click is not
					// delayed.
					return;
				} else {
					// This path falls through with tutorialState still 5, because none of the
					// lower checks match.
					newGameScript.startGame ();
					PlayerPrefs.SetInt ("HowTo", 1);
					PlayerPrefs.Save ();
				}
			}

			if (tutorialState == 4) {
				PlayerPrefs.Save ();
				tutorialState = 5;
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction6;

			}

			if (tutorialState == 3) {
				tutorialState = 4;
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction5;
				gameObject.GetComponent<SpriteRenderer> ().sprite = screen4;
				handSwipeObj.SetActive (false);
			}
		
			if (tutorialState == 2) {
				tutorialState = 3;
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction4;
			}
		
			if (tutorialState == 1) {
				tutorialState = 2;
				handTapObj.SetActive (false);
				Tap.SetActive (false);
				handSwipeObj.SetActive (true);
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction3;
				gameObject.GetComponent<SpriteRenderer> ().sprite = screen3;
			}
		
			if (tutorialState == 0) {
				tutorialState = 1;
				handTapObj.SetActive (true);
				Tap.SetActive (true);
				arrowDown.SetActive (false);
				HowToPlayTitle.SetActive (false);
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction2;
				gameObject.GetComponent<SpriteRenderer> ().sprite = screen2;
			}

			wait = false;
			// Re-enables clicks after 0.2 seconds.
			Invoke ("waiting", 0.2f);
		}
	}

	void Update()
	{
		// GetKey stays true while escape is held, but tutorialActive is cleared below, so the
		// restore runs only once per tutorial.
		if (Input.GetKey ("escape")) {
			if (UniversalVariables.tutorialActive == true) {
				// The coroutine is started on PlayController's own component, so it keeps running
				// when the tutorial object is deactivated.
				playControllerScript.StartCoroutine (playControllerScript.exitAvailable ());
				UniversalVariables.tutorialActive = false;
				Button1.SetActive (true);
				Button2.SetActive (true);
				Button3.SetActive (true);
				Button4.SetActive (true);
				Button5.SetActive (true);
				Button6.SetActive (true);
				BestScore.SetActive (true);
				HowToPlayTitle.SetActive (false);
				title.SetActive (true);
				FacebookButton.SetActive (true);
				if (Social.localUser.authenticated) {
					achievements.SetActive (true);
					Button7.SetActive (true);
				}
				instructionObj.gameObject.GetComponent<SpriteRenderer> ().sprite = instruction1;
				gameObject.GetComponent<SpriteRenderer> ().sprite = screen1;
				handTapObj.SetActive (false);
				Tap.SetActive (false);
				handSwipeObj.SetActive (false);
				arrowDown.SetActive (true);
				tutorial.SetActive (false);
				Instantiate (menuProjectile, transform.position, transform.rotation);
				tutorialState = 0;
				PlayerPrefs.SetInt ("HowTo", 1);

			}
		}

	}
}

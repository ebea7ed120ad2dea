/*
 * Runs the main menu at scene start. On the first visit it loads the personal best and activates
 * Google Play Games. When a sign-in key was saved before, or no launch count exists yet, it signs
 * in automatically after one second; otherwise it just shows the menu. A successful sign-in chains
 * FetchGlobal into FetchUsers. Either outcome hides the status sprite a second later and runs
 * PostAuthenticate, which advances the launch counter, shows the buttons, clears firstLogin and
 * restores the volume. A coroutine chain then rotates the best-score text.
 */
using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames.BasicApi;

public class PlayController : MonoBehaviour {

	public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	public GameObject LoginSmall;
	public GameObject BestScoreDisplay;
	public GameObject LogoutSmall;
	public GameObject Achievements;
	
	public GameObject But1;
	public GameObject But2;
	public GameObject But3;
	public GameObject But4;
	public GameObject rate;
	public GameObject facebook;
	public GameObject NetworkStatusObj;

	public Sprite Connected;
	public Sprite NoConnection;
	public Sprite Authenticating;

	void Start () {
		// sleepTimeout is in seconds, so the screen may dim after a minute idle.
		UnityEngine.Screen.sleepTimeout = 60;
		if (UniversalVariables.firstLogin) {

			if (PlayerPrefs.HasKey ("xxUdSd45ww")) {
				UniversalVariables.personalHighScore = PlayerPrefs.GetInt ("xxUdSd45ww");
			}
			if (UniversalVariables.personalHighScore > 0) {
				BestScoreDisplay.gameObject.active = true;
				BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text>().text = "YOUR PERSONAL BEST SCORE:\n" + UniversalVariables.personalHighScore;
			}
			GooglePlayGames.PlayGamesPlatform.Activate();
			// Once a launch count exists but the sign-in key was never saved, the menu opens
			// without an automatic sign-in.
			if (PlayerPrefs.HasKey ("cZVX01ssRD") || !PlayerPrefs.HasKey("LaunchCounterUpgraded")) {
				NetworkStatusObj.SetActive (true);
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Authenticating;
				StartCoroutine (TriggerAuthenticate ());
			} else {
				ButtonsActive (true);
			}
		} else {
			ButtonsActive (true);
			if (UniversalVariables.personalHighScore > 0) {
				BestScoreDisplay.gameObject.active = true;
				BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text>().text = "YOUR PERSONAL BEST SCORE:\n" + UniversalVariables.personalHighScore;
			}
		}
		// Covers a return to this scene while already signed in: the account controls are shown
		// and the best score syncs again.
		if (Social.localUser.authenticated) {
			LogoutSmall.gameObject.SetActive (true);
			Achievements.gameObject.SetActive (true);
			FetchUsers ();
		}
		StartCoroutine (DisplayCheck ());
	}

	public IEnumerator exitAvailable () {
		yield return new WaitForSeconds (.5f);
		UniversalVariables.exitAvailable = true;
	}

	public IEnumerator TriggerAuthenticate () {
		yield return new WaitForSeconds(1f);
		Authenticate ();		
	}
	
	void OnMouseDown () {
		AuthenticateMinimal ();
	}


	void Update () {
		// Escape quits only when no tutorial is open and exitAvailable is set.
		if ((Input.GetKey(KeyCode.Escape)) && (!UniversalVariables.tutorialActive) && (UniversalVariables.exitAvailable)) {
			Application.Quit ();
		}
	}




	// Authenticate with the native implementation
	public void AuthenticateMinimal () {
		// create the authentication action
		Action<bool> authenticate = (bool success) => {
			// if success is true, then authentication was successful, otherwise error and log it
			if (success) {
				// Only success is handled here, so a failed sign-in from a tap changes nothing on
				// screen.
				PlayerPrefs.SetInt ("cZVX01ssRD", 1);
				UniversalVariables.userLoggedIn = true;
				Social.ShowLeaderboardUI ();
				FetchUsers ();
			}
		};
		
		// we authenticate the local user and supply the OnAuthenticate callback giver earlier
		Social.localUser.Authenticate (authenticate);
	}

	public void Authenticate () {
		// create the authentication action
		Action<bool> authenticate = (bool success) => {
			// if success is true, then authentication was successful, otherwise error and log it
			if (success) {
				PlayerPrefs.SetInt ("cZVX01ssRD", 1);
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Connected;
				UniversalVariables.userLoggedIn = true;
				LogoutSmall.SetActive (true);
				Achievements.gameObject.SetActive (true);

				// The menu appears one second later, whether or not the leaderboard requests have
				// answered.
				StartCoroutine (DestroyNetworkStatus());
				FetchGlobal ();
			} else {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnection;
				StartCoroutine (DestroyNetworkStatus());
				StartCoroutine (ShowSmallLogin ());
			}
		};
		
		// we authenticate the local user and supply the OnAuthenticate callback giver earlier
		Social.localUser.Authenticate (authenticate);
	}

	/// <summary>
	/// Clearing firstLogin keeps Start from repeating the auto sign-in on later visits to this
	/// scene while the app runs.
	/// </summary>
	public void PostAuthenticate () {
		EnableLaunchCounter ();
		ButtonsActive (true);
		UniversalVariables.firstLogin = false;
		EnableAudio ();
	}

	/// <summary>
	/// onOff only drives the six main buttons; the account controls are always switched on, login
	/// when signed out, and logout plus achievements when signed in.
	/// </summary>
	void ButtonsActive (bool onOff) {
		But1.gameObject.SetActive (onOff);
		But2.gameObject.SetActive (onOff);
		But3.gameObject.SetActive (onOff);
		But4.gameObject.SetActive (onOff);
		rate.gameObject.SetActive (onOff);
		facebook.gameObject.SetActive (onOff);
		if (!Social.localUser.authenticated) {
			LoginSmall.gameObject.SetActive (true);
		} else {
			LogoutSmall.gameObject.SetActive (true);
			Achievements.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Polls every 8 seconds until the best score passes 1000; a best of exactly 1000 keeps
	/// polling.
	/// </summary>
	public IEnumerator DisplayCheck () {
		yield return new WaitForSeconds (8f);
		if (UniversalVariables.usersBestScore > 1000) {
			StartCoroutine (AlternateToBestScore ());
		} else {
			StartCoroutine (DisplayCheck ());
		}
	}
	/// <summary>
	/// Together with AlternateToUserScore this loops without end, flipping the text every 8
	/// seconds. For example, a best of 1500 at scene start shows the global leader at 16 seconds
	/// and the player's best again at 24.
	/// </summary>
	public IEnumerator AlternateToBestScore () {
		yield return new WaitForSeconds (8f);
		BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text>().text = "GLOBAL LEADER:\n" + UniversalVariables.globalBestScore;
		StartCoroutine (AlternateToUserScore ());
	}
	public IEnumerator AlternateToUserScore () {
		yield return new WaitForSeconds (8f);
		BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text>().text = "YOUR BEST SCORE:\n" + UniversalVariables.usersBestScore;
		StartCoroutine (AlternateToBestScore ());
	}

	/// <summary>
	/// The single top public all-time row gives the global best, and the player's row is requested
	/// only after it arrives.
	/// </summary>
	public void FetchGlobal () {
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores (
			LEADERBOARD_ID, 
			LeaderboardStart.TopScores, 
			1,
			LeaderboardCollection.Public, 
			LeaderboardTimeSpan.AllTime, 
			(data) => {
				if (data.Scores.Length > 0) {
					UniversalVariables.globalBestScore = (int)data.Scores [0].value;
					UniversalVariables.globalBestID = data.Scores [0].userID;
				}
				FetchUsers ();
			});
	}
	public void FetchUsers () {
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores (
			LEADERBOARD_ID, 
			LeaderboardStart.PlayerCentered, 
			1,
			LeaderboardCollection.Public, 
			LeaderboardTimeSpan.AllTime, 
			(data) => {
				// Example: a server best of 1200 with a local 900 raises the local best to 1200,
				// while a server 800 with a local 900 reports 900.
				if (data.PlayerScore != null && (int)data.PlayerScore.value > UniversalVariables.usersBestScore) {
					UniversalVariables.usersBestScore = (int)data.PlayerScore.value;
				} else {
					Social.ReportScore (UniversalVariables.usersBestScore, LEADERBOARD_ID, (bool success) => {});
				}		
				BestScoresChecker ();
		});
	}
	public void BestScoresChecker () {
		BestScoreDisplay.gameObject.active = true;
		BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text>().text = "YOUR BEST SCORE:\n" + UniversalVariables.usersBestScore;
	}



	// destroy the network status after a certain amount of time
	public IEnumerator DestroyNetworkStatusMinimal () {
		yield return new WaitForSeconds(1f);
		// This variant neither hides the status object nor runs PostAuthenticate.
		ButtonsActive (true);
	}

	// destroy the network status after a certain amount of time
	public IEnumerator DestroyNetworkStatus () {
		yield return new WaitForSeconds(1f);
		NetworkStatusObj.gameObject.active = false;
		PostAuthenticate ();
	}

	public IEnumerator ShowSmallLogin () {
		yield return new WaitForSeconds(1f);
		LoginSmall.SetActive (true);
	}

	/// <summary>
	/// Example: a stored count of 4 sets launchCount to 4 and saves 5; with no key, 1 is saved and
	/// launchCount stays as it was.
	/// </summary>
	public void EnableLaunchCounter () {	
		if (PlayerPrefs.HasKey ("LaunchCounterUpgraded")) {
			UniversalVariables.launchCount = PlayerPrefs.GetInt ("LaunchCounterUpgraded");
			PlayerPrefs.SetInt ("LaunchCounterUpgraded", UniversalVariables.launchCount + 1);
		} else {
			PlayerPrefs.SetInt ("LaunchCounterUpgraded", 1);
		}
		if (UniversalVariables.DEBUG) {
			print ("Launched: " + PlayerPrefs.GetInt ("LaunchCounterUpgraded")+ " times");
		}
	}

	public void EnablePowerUps () {
		// Any stored value other than 1 leaves powerUpsUnlocked as it is.
		if (PlayerPrefs.HasKey ("Powerups") && PlayerPrefs.GetInt ("Powerups") == 1) {
			UniversalVariables.powerUpsUnlocked = true;
		} 
	}
	
	public static void EnableAudio () {
		if (PlayerPrefs.HasKey ("AudioLevel")) {
			// The stored integer becomes the listener volume; without the key the volume stays as
			// it was.
			AudioListener.volume = PlayerPrefs.GetInt ("AudioLevel");
		}
	}
}

using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames.BasicApi;

/// <summary>
/// Full-size login button; signs in and hides the four menu buttons until the status sprite has
/// been shown.
/// </summary>
public class LoginButton : MonoBehaviour {

	public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	public GameObject But1;
	public GameObject But2;
	public GameObject But3;
	public GameObject But4;
	public GameObject LoginFrame;
	public GameObject LoginFrame2;
	public GameObject LoginLater;
	public GameObject PlayControllerObj;
	public GameObject NetworkStatusObj;

	PlayController playController;
	public GameObject LogoutSmall;
	public GameObject BestScoreDisplay;
	public GameObject Achievements;

	public Sprite Connected;
	public Sprite NoConnection;
	public Sprite Authenticating;

	public void OnMouseDown () {
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		print ("goes here");
		NetworkStatusObj.gameObject.active = true;
		NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Authenticating;
		Authenticate ();
		// The buttons are hidden right after sign-in starts; the callback may come later, and
		// DestroyNetworkStatus shows them again.
		But1.SetActive (false);
		But2.SetActive (false);
		But3.SetActive (false);
		But4.SetActive (false);
	}

	public void Authenticate () {
		// create the authentication action
		Action<bool> authenticate = (bool success) => {
			// if success is true, then authentication was successful, otherwise error and log it
			if (success) {
				// Persists the sign-in flag so later launches sign in automatically.
				PlayerPrefs.SetInt ("cZVX01ssRD", 1);
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Connected;
				UniversalVariables.userLoggedIn = true;
				FetchUsers ();
				StartCoroutine (DestroyNetworkStatus());
			} else {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnection;
				StartCoroutine (DestroyNetworkStatus());
			}
		};
		
		// we authenticate the local user and supply the OnAuthenticate callback giver earlier
		Social.localUser.Authenticate (authenticate);
	}

	public void FetchUsers () {
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores (
			LEADERBOARD_ID, 
			LeaderboardStart.PlayerCentered, 
			1,
			LeaderboardCollection.Public, 
			LeaderboardTimeSpan.AllTime, 
			(data) => {
				// Keeps the larger of the local and server best; when the local one is equal or
				// higher, or the player has no server score yet, it is reported to the server.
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
	public IEnumerator DestroyNetworkStatus () {
		yield return new WaitForSeconds(1f);
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		NetworkStatusObj.gameObject.active = false;
		But1.SetActive (true);
		But2.SetActive (true);
		But3.SetActive (true);
		But4.SetActive (true);
		// After a successful sign-in this button hides itself and the logout and achievements
		// buttons take its place.
		if (Social.localUser.authenticated) {
			gameObject.SetActive (false);
			LogoutSmall.SetActive (true);
			Achievements.SetActive (true);
		}
	}
}

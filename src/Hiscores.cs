using UnityEngine;
using System;
using System.Collections;
using GooglePlayGames.BasicApi;

/// <summary>
/// Main-menu leaderboard button: opens the leaderboard when signed in, otherwise locks the menu and
/// signs in first.
/// </summary>
public class Hiscores : MonoBehaviour {

	public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	public GameObject NetworkStatusObj;

	public GameObject but1;
	public GameObject but3;
	public GameObject but4;
	public GameObject rate;
	public GameObject facebook;

	public Sprite Connected;
	public Sprite NoConnection;
	public Sprite Authenticating;

	public GameObject LoginSmall;
	public GameObject BestScoreDisplay;
	public GameObject LogOutSmall;
	public GameObject Achievements;

	void OnMouseDown () {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
		} else {
			// Colliders stay off until DestroyNetworkStatus re-enables them one second after the
			// sign-in callback, so no second tap can start a parallel sign-in.
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			but1.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			but3.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			but4.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			LoginSmall.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			rate.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			facebook.gameObject.GetComponent<BoxCollider2D>().enabled = false;

			NetworkStatusObj.gameObject.active = true;
			NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Authenticating;
			AuthenticateMinimal ();
		}
	}

	// Authenticate with the native implementation
	public void AuthenticateMinimal () {
		// create the authentication action
		Action<bool> authenticate = (bool success) => {
			// if success is true, then authentication was successful, otherwise error and log it
			if (success) {
				// This key marks that sign-in succeeded once; PlayController.Start uses its
				// presence to sign in automatically on later launches.
				PlayerPrefs.SetInt ("cZVX01ssRD", 1);
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Connected;
				StartCoroutine (DestroyNetworkStatus());
				UniversalVariables.userLoggedIn = true;
				// Starts a chain: global top score, then the player's score, then the best-score
				// text.
				FetchGlobal ();
			} else {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnection;
				StartCoroutine (DestroyNetworkStatus());
			}
		};
		
		// we authenticate the local user and supply the OnAuthenticate callback giver earlier
		Social.localUser.Authenticate (authenticate);
	}

	public void FetchGlobal () {
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores (
			LEADERBOARD_ID, 
			LeaderboardStart.TopScores, 
			1,
			LeaderboardCollection.Public, 
			LeaderboardTimeSpan.AllTime, 
			(data) => {
				// Only one row is requested, so Scores holds the single top score (none on an empty
				// board); the long value is cast to int.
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
				// The higher of the local and server best wins: a higher server score replaces the
				// local one, otherwise (or with no server score yet) the local best is reported so the
				// server catches up.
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
		// The one-second wait keeps the Connected or NoConnection sprite visible before the menu
		// unlocks.
		yield return new WaitForSeconds(1f);
		NetworkStatusObj.gameObject.active = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		but1.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		but3.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		but4.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		rate.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		facebook.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		LoginSmall.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		// On success the login button is swapped for logout and achievements, and the leaderboard
		// opens, finishing the tap that started sign-in.
		if (Social.localUser.authenticated) {
			LoginSmall.SetActive(false);
			LogOutSmall.SetActive(true);
			Achievements.SetActive(true);
			Social.ShowLeaderboardUI ();
		}
	}
}

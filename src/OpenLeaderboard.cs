/*
 * Opens the leaderboard and signs in first when needed. A tap while signed in shows the board at
 * once and syncs the best score. Otherwise Authenticate shows a status sprite; on success it hides
 * the PostToLeaderboard object and hands off to ReportScore, which opens the board only after the
 * local best has been posted. A failed sign-in or score report swaps in the no-connection sprite
 * and hides the status object one second later.
 */
using UnityEngine;
using System.Collections;
using System;
using GooglePlayGames.BasicApi;

public class OpenLeaderboard : MonoBehaviour {

	public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	public GameObject NetworkStatusObj;
	public GameObject PostToLeaderboard;

	public Sprite ConnectedSprite;
	public Sprite NoConnectionSprite;
	public Sprite Authenticating;

	public void OnMouseDown () {
		
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
			FetchUsers ();
			} else {
			Authenticate ();
		}
	}

	// Authenticate with the native implementation
	public void Authenticate () {
		// The Authenticating sprite stays up through the whole sign-in and, on success, until the
		// score report answers, because only ReportScore sets the connected sprite.
		NetworkStatusObj.SetActive (true);
		NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Authenticating;
		// create the authentication action
		Action<bool> authenticate = (bool success) => {
			// if success is true, then authentication was successful, otherwise error and log it
			if (success) {
				PlayerPrefs.SetInt ("cZVX01ssRD", 1);
				UniversalVariables.userLoggedIn = true;
				PostToLeaderboard.SetActive (false);
				ReportScore ();
			} else {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnectionSprite;
				StartCoroutine (DestroyNetworkStatus());
			}
		};
		
		// we authenticate the local user and supply the OnAuthenticate callback giver earlier
		Social.localUser.Authenticate (authenticate);
	}

	public void ReportScore () {
		Social.ReportScore (UniversalVariables.usersBestScore, LEADERBOARD_ID, (bool success) => {
			if (success) {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = ConnectedSprite;
				StartCoroutine (DestroyNetworkStatus());
				Social.ShowLeaderboardUI ();
				FetchUsers ();
			} else {
				NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnectionSprite;
				StartCoroutine (DestroyNetworkStatus());
			}
		});
	}

	/// <summary>
	/// Both requests start at once, and nothing here orders their callbacks; FetchGlobal does not
	/// chain to FetchUsers.
	/// </summary>
	public void FetchBestScores () {
		FetchGlobal ();
		FetchUsers ();
	}
	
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
			});
	}
	/// <summary>
	/// Example: a server best of 1200 with a local 900 sets the local best to 1200, while a server
	/// 800 with a local 900 posts 900.
	/// </summary>
	public void FetchUsers () {
		GooglePlayGames.PlayGamesPlatform.Instance.LoadScores (
			LEADERBOARD_ID, 
			LeaderboardStart.PlayerCentered, 
			1,
			LeaderboardCollection.Public, 
			LeaderboardTimeSpan.AllTime, 
			(data) => {
				// Keeps the larger best; an equal or higher local value, or one with no server score yet,
				// is pushed to the server.
				if (data.PlayerScore != null && (int)data.PlayerScore.value > UniversalVariables.usersBestScore) {
					UniversalVariables.usersBestScore = (int)data.PlayerScore.value;
				} else {
					Social.ReportScore (UniversalVariables.usersBestScore, LEADERBOARD_ID, (bool success) => {});
				}	
			});
	}

	/// <summary>
	/// Hides the status object one second after a result, so the chosen sprite stays visible
	/// briefly.
	/// </summary>
	public IEnumerator DestroyNetworkStatus () {
		yield return new WaitForSeconds(1f);
		NetworkStatusObj.SetActive (false);
	}
}

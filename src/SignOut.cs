using UnityEngine;
using System.Collections;

public class SignOut : MonoBehaviour {
	
	public GameObject LoginSmall;
	public GameObject BestScoreDisplay;
	/// <summary>
	/// Shown only while signed in; hidden here after sign-out.
	/// </summary>
	public GameObject Achievements;

	void Start () {
	}

	public void OnMouseDown()
	{
		// Clicks do nothing unless a user is signed in.
		if (Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut ();
			// Removes the sign-in flag that PostScore set with the same key.
			PlayerPrefs.DeleteKey ("cZVX01ssRD");
			// The text falls back to the local personalHighScore after sign-out.
			BestScoreDisplay.gameObject.GetComponent<UnityEngine.UI.Text> ().text = "YOUR PERSONAL BEST SCORE:\n" + UniversalVariables.personalHighScore;
			StartCoroutine (ShowSmallLogin ());


		}

	}

	public IEnumerator ShowSmallLogin()
	{
		// A one-second pause before the swap; this object deactivates itself last, because
		// deactivation stops the coroutine.
		yield return new WaitForSeconds (1);
		LoginSmall.SetActive (true);
		Achievements.SetActive (false);
		gameObject.SetActive (false);
	}
}

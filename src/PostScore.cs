/*
 * Signs the player in to the social platform when this object is clicked, then posts the locally
 * held best score to one leaderboard and reconciles it with the board. Authenticate, ReportScore
 * and FetchUsers chain through asynchronous callbacks, so each step starts only after the previous
 * one succeeds. NetworkStatusObj's sprite shows authenticating, connected or no connection along
 * the way. Every final outcome ends in DestroyNetworkStatus, which hides the indicator after one
 * second and also hides this object once the user is signed in. The scores read and written are
 * UniversalVariables' static fields, shared with the rest of the game.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class PostScore : MonoBehaviour {

    /// <summary>
    /// Every leaderboard read and write in this class uses this one id.
    /// </summary>
    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Status indicator that this class shows, switches between the three sprites below, and hides
    /// again.
    /// </summary>
    public GameObject NetworkStatusObj;
    public Sprite ConnectedSprite;
    public Sprite NoConnectionSprite;
    public Sprite Authenticating;

    void OnMouseDown() {
        print ("went here");
        Authenticate();
    }

    public void Authenticate()
    {
        print ("went autherntiate");
        NetworkStatusObj.SetActive (true);
        // The sprite is set before the asynchronous sign-in starts, so the indicator shows
        // progress while the call is pending.
        NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = Authenticating;
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // Persistent sign-in flag; SignOut deletes the same key, so the two must stay in
                // step.
                PlayerPrefs.SetInt("cZVX01ssRD", 1); 
                UniversalVariables.userLoggedIn = true;
                // Reporting happens only after a successful sign-in.
                ReportScore();
            }
            else
            {
                NetworkStatusObj.gameObject.GetComponent<SpriteRenderer>().sprite = NoConnectionSprite;
                StartCoroutine(DestroyNetworkStatus());
            }
        });
    }

    public void ReportScore()
    {
        // On success the indicator shows connected and FetchUsers reads the player's entry back;
        // on failure no reconciliation is attempted.
        Social.ReportScore(UniversalVariables.usersBestScore, LEADERBOARD_ID, (bool success) => {
            if (success)
            {
                
                NetworkStatusObj.gameObject.GetComponent<SpriteRenderer> ().sprite = ConnectedSprite;
                StartCoroutine (DestroyNetworkStatus ());
                FetchUsers ();
            } 
            else 
            {
                NetworkStatusObj.gameObject.GetComponent<SpriteRenderer> ().sprite = NoConnectionSprite;
                StartCoroutine (DestroyNetworkStatus ());
            }
        });
    }

    /// <summary>
    /// Both loads are asynchronous and independent, so their callbacks can arrive in either order.
    /// </summary>
    public void FetchBestScores()
    {
        FetchGlobal ();
        FetchUsers ();
    }

    public void FetchGlobal() {

        // Requests one row from the top of the public all-time board, the global leader; an empty
        // board leaves the previous global values untouched.
        PlayGamesPlatform.Instance.LoadScores(
            LEADERBOARD_ID,
            LeaderboardStart.TopScores,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) => {
                if (data.Scores.Length > 0) {
                    // The board value is a long and is narrowed to int here.
                    UniversalVariables.globalBestScore = (int)data.Scores [0].value;
                    UniversalVariables.globalBestID = data.Scores [0].userID;
                }
            });
    }

    public void FetchUsers() {
        // Player-centred request for one row; only data.PlayerScore is read, and it is null when
        // the player has no entry on the board.
        PlayGamesPlatform.Instance.LoadScores(
            LEADERBOARD_ID,
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) => {
                // Keeps the higher value. If the board is ahead it is adopted locally; otherwise,
                // including a tie or no entry yet, the local best is resubmitted and the result ignored.
                if(data.PlayerScore != null && (int)data.PlayerScore.value > UniversalVariables.usersBestScore){
                    UniversalVariables.usersBestScore = (int)data.PlayerScore.value;

                }else{
                    Social.ReportScore(UniversalVariables.usersBestScore, LEADERBOARD_ID, (bool success) => {});
                }

            });
    }

    /// <summary>
    /// Runs after each final outcome; the one-second wait keeps the connected or no-connection
    /// sprite visible before it disappears.
    /// </summary>
    public IEnumerator DestroyNetworkStatus()
    {
        yield return new WaitForSeconds (1);
        NetworkStatusObj.SetActive (false);
        if (Social.localUser.authenticated == true) {
            // Once signed in, this clickable object stays hidden, while a failed attempt leaves it
            // visible for another try.
            gameObject.SetActive (false);
        }
    }
}

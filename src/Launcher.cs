using UnityEngine;
using System.Collections;

/// <summary>
/// The shots of a game: how many are in play, and the relaunch when the extra life is spent.
/// </summary>
public class Launcher : MonoBehaviour {

	public static int shotsInPlay;
	public static float twoShotTimestamp;
	public static bool twoShots;
	public static bool gameActive;

	public GameObject ExtraLife;
	public GameObject Shot;
	public GameObject ShotEmerge;
	public GameObject ShotEmerge2;
	public GameObject AudioLaunch;

	void Start () {
		// One shot waits for the count-in, which launches it and starts play.
		shotsInPlay = 1;
		twoShots = false;
		gameActive = false;
		ExtraLife.SetActive (UniversalVariables.extraLife);
	}

	/// <summary>
	/// The extra life's recall: the clock refills as the time power-up does, the next time-out ends
	/// the game, and a new shot comes when the clock resumes one second later.
	/// </summary>
	public IEnumerator extraLifeShot () {
		Timer.timeMarker = Time.time;
		Timer.countdown = 40;
		Timer.gameOver = false;
		yield return new WaitForSeconds (1f);
		Instantiate (Shot, UniversalVariables.shotEmergePos, transform.rotation);
		Instantiate (ShotEmerge, UniversalVariables.shotEmergePos, transform.rotation);
		Instantiate (ShotEmerge2, UniversalVariables.shotEmergePos, transform.rotation);
		Instantiate (AudioLaunch, UniversalVariables.shotEmergePos, transform.rotation);
		shotsInPlay = 1;
	}
}

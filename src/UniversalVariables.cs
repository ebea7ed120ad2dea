/*
 * Holds static game state that many scripts read and write directly. Because the fields are
 * static, they keep their values across scene loads and reset only when the application restarts.
 * Sign-in and leaderboard code uses usersBestScore, the global best fields and userLoggedIn, and
 * the tutorial uses tutorialActive and exitAvailable.
 */
using UnityEngine;

public class UniversalVariables : MonoBehaviour {

	public static int score;
	public static bool firstLogin = true;
	public static bool DEBUG = true;
	public static int bonusCubeCount = 0;
	public static int launchCounter = 0;
	public static bool powerUpsUnlocked = true;
	public static int powerUpsAmountUnlocked = 0;
	public static int powerUpsInPlay = 0;

	public static int finalScore = 0;
	public static bool extraLife = false;
	public static int powerUpReward = 0;
	public static int cubeSpawnedCount = 0;
	public static bool tutorialActive = false;
	public static int personalHighScore = 0;
	public static bool exitAvailable = true;
	/// <summary>
	/// Local best that PostScore reports and replaces with the board value when the board's is
	/// higher.
	/// </summary>
	public static int usersBestScore = 0;
	/// <summary>
	/// User id of the leaderboard's top entry; empty until FetchGlobal finds one.
	/// </summary>
	public static string globalBestID = string.Empty;
	public static int globalBestScore = 0;
	public static int socialBestScore = 0;
	public static long plyrScoreFromBoard;
	public static long hiscoreFromBoard;
	public static int launchCount = 0;
	public static bool userLoggedIn = false;
	public static int[] lockedColumns;
	public static string currentTag;
	public static string userName;

	public static Vector3 cubeOnePos = new Vector3 (0.0f, -4.35f, 0.0f);
	/// <summary>
	/// Sits 0.8 to the right of cubeOnePos at the same height.
	/// </summary>
	public static Vector3 cubeTwoPos =  new Vector3 (0.8f, -4.35f, 0.0f);
	public static Vector3 shotEmergePos = new Vector3 (0.0f, 2.0f, -1.0f);
	public static Vector3 originPos = new Vector3 (0.0f,0.0f, 0.0f);
	/// <summary>
	/// Nine values, each about 5% above the one before: 1500 × 1.05 = 1575, 1575 × 1.05 ≈ 1653.
	/// </summary>
	public static int[] shotPower = new int[]{1500, 1575, 1653, 1736, 1823, 1914, 2010, 2111, 2216};
}

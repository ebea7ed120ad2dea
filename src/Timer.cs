/*
 * Drives one round's countdown bar and its ending. Each frame, Update recomputes gameTimeLeft from
 * countdown and timeMarker, scales this object's width to it and steps the bar's animator through
 * alert states. It also ends the invincible shield and double-up power-ups using their start
 * markers. When time runs out, DestroyShots clears projectiles and either spends the extra life or
 * calls GameOver. GameOver starts a chain of timed coroutines: outro music, hiding the live score,
 * the rated final score, an optional reward bonus and a record fanfare, then FinalPanel saves the
 * best score and enables the final setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class Timer : MonoBehaviour {
	
	public GameObject ProjectileExplosion;
	public GameObject FinalScore;
	public GameObject PostScore;
	public GameObject FinalScoreName;
	public GameObject FinalScorePoints;
	public GameObject GUIScoreOb;
	public GameObject PopUp;
	public GameObject PersonalBest;
	public GameObject WorldRecord;
	public GameObject Blackout;
	public GameObject FinalPanelObj;
	public GameObject SFXPersonalRecord;
	public GameObject SFXWorldRecord;
	public GameObject Reward10PercentTitle;
	public GameObject Reward20PercentTitle;
	public GameObject FinalSetupController;
	public GameObject BleachFlash;
	public GameObject BlockHitSFXInvincibleOff;
	public GameObject InvincibleCounterOff;
	public GameObject InvinciblePointsPopup;
	
	/// <summary>
	/// Seconds granted to the round. Start sets it to 40, and Update rewrites it whenever the
	/// remaining time would reach 40 or more while the launcher is active.
	/// </summary>
	public static float countdown;
	public static float gameTimeLeft;
	public static float timeGenerated;
	
	/// <summary>
	/// 0 means normal, 1 first warning and 2 second warning for the invincible icon, so each
	/// animator trigger fires only when the state changes.
	/// </summary>
	private int invincibleAnimState;
	
	/// <summary>
	/// Time.time when double-up began; Update ends double-up powerUpTime seconds after this.
	/// </summary>
	public static float pwrUpMarker;
	/// <summary>
	/// Time.time when the shield began; Update ends the shield powerUpInvincibleTime seconds after
	/// this.
	/// </summary>
	public static float shieldMarker;
	public static bool doubleUpActive;
	public static bool shieldActive;
	public static bool gameOver;
	public static bool gameTimeOn;
	public static float timeMarker;
	
	private GameObject particlesX2; 
	
	public GameObject FinalSetup;
	public GameObject DoubleUpinPlay;
	public GameObject Projectile;
	public GameObject ShieldinPlay;
	public GameObject BGInvincible;
	public GameObject AudioTrack;
	public GameObject AudioTrackOutro;
	public GameObject AudioFail;
	
	/// <summary>
	/// 0 to 3, matching the Default, Alert1, Alert2 and Alert3 triggers, so each trigger fires only
	/// when the state changes.
	/// </summary>
	private int timerState;
	private Animator timerAnimator;
	private Animator popUpAnimator;
	private Animator InvincibleIconAnimator;
	public GameObject[] Projectiles;
	public GameObject[] Projectiles2;
	private NextCubeGenerator NextCubeGeneratorScript;
	public GameObject Generator;
	public GameObject InvincibleIcon;
	public GameObject LauncherObj;
	public GameObject BlockMisHitSFX;
	private Launcher LauncherScript;
	
	/// <summary>
	/// Length of double-up in seconds; the invincible shield uses the 25 seconds below.
	/// </summary>
	private static float powerUpTime = 30f;
	private static float powerUpInvincibleTime = 25f;
	
	// Use this for initialization
	private void Awake() {
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		NextCubeGeneratorScript = Generator.gameObject.GetComponent<NextCubeGenerator>();	
		InvincibleIconAnimator = InvincibleIcon.gameObject.GetComponent<Animator>();
		
	}
	void Start () {
		popUpAnimator = PopUp.gameObject.GetComponent<Animator>();
		LauncherScript = LauncherObj.gameObject.GetComponent<Launcher>();
		
		timerState = 0;
		invincibleAnimState = 0;
		
		
		timerAnimator = gameObject.GetComponent<Animator>();
		
		doubleUpActive = false;
		shieldActive = false;
		
		
		
		// Time origin for the round; gameTimeLeft counts from here plus a five-second lead.
		timeMarker = Time.time;
		countdown = 40;
		timeGenerated = 3;
		  
		gameTimeOn = true;
		gameOver = false;

	}
	
	// Update is called once per frame
	void Update () {
		
		// Example: 2 s after timeMarker with countdown at 40, this gives 40 + 5 − 2 = 43, which
		// the clamp below cuts to 40.
		gameTimeLeft = (countdown +timeMarker) + 5 - Time.time;
		
		// The clamp also rewrites countdown so that next frame's formula again gives about 40,
		// which keeps the bar full until the surplus is used up.
		if (gameTimeLeft >= 40 && Launcher.gameActive == true) {
			gameTimeLeft = 40;
			countdown = (Time.time - timeMarker - 5) + 40;
			transform.localScale = new Vector3 (1, 1, 1);
		}

		if (shieldActive) {
			// Warnings fire 20 s and 23 s after shieldMarker. The third branch goes back to normal
			// if shieldMarker has been moved forward and more than 5 s remain again.
			if (((shieldMarker + (powerUpInvincibleTime - 5)) - Time.time <= 0) && invincibleAnimState == 0) {
				invincibleAnimState = 1;
				InvincibleIconAnimator.SetTrigger("warning1");	
			}
			else if (((shieldMarker + (powerUpInvincibleTime - 2)) - Time.time <= 0) && invincibleAnimState == 1) {
				invincibleAnimState = 2;
				InvincibleIconAnimator.SetTrigger("warning2");
			}
			else if (((shieldMarker + (powerUpInvincibleTime - 5))- Time.time > 0) && invincibleAnimState != 0) {
				invincibleAnimState = 0;
				InvincibleIconAnimator.SetTrigger("normal");
			}
			// After 25 s the shield ends, and InvinciblePointsPopupOn pays out for the blocks
			// broken while invincible.
			if((shieldMarker + powerUpInvincibleTime)- Time.time <= 0) {
				shieldActive = false;
				ShieldinPlay.SetActive(false);
				NextCubeGeneratorScript.TurnOffNextCubesDuringInvincible(true);
				invincibleAnimState = 0;
				BGInvincible.SetActive(false);	
				Instantiate(BleachFlash, UniversalVariables.originPos, transform.rotation);
				Instantiate(BlockHitSFXInvincibleOff, UniversalVariables.originPos, transform.rotation);
				InvincibleCounterOff.SetActive(false);
				InvinciblePointsPopupOn();
			}	
		}
		if (doubleUpActive && (pwrUpMarker + powerUpTime)- Time.time <= 0) {
			doubleUpActive = false;
			DoubleUpinPlay.SetActive(false);
		}
		
		// Scaling waits for the five-second lead and pauses while gameTimeOn is false. 0.025 is
		// 1/40, so 40 s gives full width and 20 s gives half.
		if (Time.time - timeMarker > 5 && gameTimeOn) {
			transform.localScale = new Vector3 (gameTimeLeft *0.025f, 1, 1);
		}
		
		// A value of exactly 20 matches neither this test nor the next, so the state stays
		// unchanged at that instant.
		if (gameTimeLeft > 20 && timerState != 0) {
			timerState = 0;
			timerAnimator.SetTrigger("Default");
		}
		if (gameTimeLeft < 20 && gameTimeLeft >= 10 && timerState != 1) {
			timerState = 1;
			timerAnimator.SetTrigger("Alert1");
		}
		if (gameTimeLeft < 10 && gameTimeLeft >= 5 && timerState != 2) {
			timerState = 2;
			timerAnimator.SetTrigger("Alert2");
		}
		if (gameTimeLeft < 5  && timerState != 3) {
			timerState = 3;
			timerAnimator.SetTrigger("Alert3");
		}
		
		// The gameOver flag makes this run only once, although gameTimeLeft stays at or below zero
		// afterwards.
		if (gameTimeLeft <= 0 && !gameOver) {
			gameOver = true;
			DestroyShots();
		}
	}
	
	/// <summary>
	/// Example: level 3 with 4 blocks broken gives 1200 × 4 = 4800, which is shown as "+4800" and
	/// added to the score. Levels outside 1 to 9 pay 600 per block.
	/// </summary>
	public void InvinciblePointsPopupOn() {
		int points = 0;
		InvinciblePointsPopup.SetActive(true);
		switch (GUIScore.level) {
		
			case 1:
				points = 600 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 2:
				points = 900 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 3:
				points = 1200 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 4:
				points = 1500 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 5:
				points = 3000 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 6:
				points = 4500 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 7:
				points = 6000 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 8:
				points = 7500 * GUIScore.blocksBrokeInvincibleMode;
				break;
			case 9:
				points = 9000 * GUIScore.blocksBrokeInvincibleMode;
				break;
			default:
				points = 600 * GUIScore.blocksBrokeInvincibleMode;
				break;
		
		}
		InvinciblePointsPopup.GetComponent<Text>().text = "+" + points;
		GUIScore.score += points;
								
	}
	
	
	/// <summary>
	/// Turning gameTimeOn off freezes the bar's scaling. Objects tagged "11" and "12" each get an
	/// explosion and are deactivated, not destroyed.
	/// </summary>
	public void DestroyShots() {
		
		gameTimeOn = false;
		
		Projectiles = GameObject.FindGameObjectsWithTag("11");
		foreach (GameObject p in Projectiles)
		{
			Instantiate(ProjectileExplosion, p.gameObject.transform.position, transform.rotation);
			p.gameObject.active = false;
		}
		Projectiles2 = GameObject.FindGameObjectsWithTag("12");
		foreach (GameObject p in Projectiles2)
		{
			Instantiate(ProjectileExplosion, p.gameObject.transform.position, transform.rotation);
			p.gameObject.active = false;
		}
		// If an extra life is held, it is spent: the flag and its icon are cleared, the launcher
		// fires its extra-life shot and the bar resumes one second later.
		if (!UniversalVariables.extraLife) {
			GameOver();
		} else {
			// do X ball recall 
			Instantiate(BlockMisHitSFX, transform.position, transform.rotation);
			
			UniversalVariables.extraLife = false;
			LauncherScript.ExtraLife.SetActive(false);
						
			StartCoroutine(LauncherScript.extraLifeShot());
			
			StartCoroutine (gameTimeSwitch());
			
		
		}
		
	}	
	public IEnumerator gameTimeSwitch() {
		yield return new WaitForSeconds(1f);
		gameTimeOn = true;
	
	}
	
	/// <summary>
	/// Hides the bar, stops the music and the launcher, and sends a GameOver analytics event with
	/// level, score and shots in play before starting the ending sequence.
	/// </summary>
	public void GameOver () {
		
		GetComponent<Renderer> ().enabled = false;		
		
		Instantiate(AudioFail, transform.position, transform.rotation);
		
		gameTimeLeft = 0;
		transform.localScale = new Vector3 (0, 1, 1);
		Blackout.active = true;
		popUpAnimator.SetTrigger("trig8 gameOver");
		AudioTrack.gameObject.active = false;
		Launcher.gameActive = false;
		
		Analytics.CustomEvent("GameOver", new Dictionary<string, object>
		{
			{ "level", GUIScore.level },
			{ "score", GUIScore.score },
			{ "ammoCount", Launcher.shotsInPlay }
		});
		
		
		StartCoroutine (OutroAudio());
		
	}
	
	/// <summary>
	/// Together with ScoreOff and ScoreGUITextLarge, this spaces out the ending: outro audio at 2
	/// s, live score hidden at 3 s and final score shown at 4 s after game over.
	/// </summary>
	public IEnumerator OutroAudio() {
		yield return new WaitForSeconds(2f);
		Instantiate(AudioTrackOutro, transform.position, transform.rotation);
		StartCoroutine (ScoreOff());
	
	}
	
	public IEnumerator ScoreOff() {
		yield return new WaitForSeconds(1.00f);
		
		GUIScoreOb.gameObject.active = false;
		InvincibleCounterOff.SetActive(false);
		StartCoroutine(ScoreGUITextLarge());
	}	
	
	public IEnumerator ScoreGUITextLarge() {
		yield return new WaitForSeconds (1.0f);
		
		if (UniversalVariables.DEBUG) {
			print (GUIScore.score);
		}
		
		// Each range includes its lower bound and excludes its upper one, so 24999 is rated GOOD
		// and 25000 GREAT.
		if (GUIScore.score < 5000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "SCORE";
		} else if (GUIScore.score >= 5000 && GUIScore.score < 10000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "OK SCORE!";
		} else if (GUIScore.score >= 10000 && GUIScore.score < 25000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "GOOD SCORE!";
		} else if (GUIScore.score >= 25000 && GUIScore.score < 50000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "GREAT SCORE!";
		} else if (GUIScore.score >= 50000 && GUIScore.score < 100000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "SUPERB SCORE!";
		} else if (GUIScore.score >= 100000 && GUIScore.score < 250000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "AMAZING SCORE!";
		} else if (GUIScore.score >= 250000 && GUIScore.score < 750000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "AMAZING SCORE!";
		} else if (GUIScore.score >= 750000 && GUIScore.score < 1500000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "MASSIVE SCORE!";
		} else if (GUIScore.score >= 1500000 && GUIScore.score < 3000000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "EPIC SCORE!";
		} else if (GUIScore.score >= 3000000 && GUIScore.score < 6000000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "LEGENDARY SCORE!";
		} else if (GUIScore.score >= 6000000) {
				FinalScoreName.gameObject.GetComponent<Text> ().text = "ELITE SCORE!";
		}
		
		FinalScorePoints.gameObject.GetComponent<Text>().text = "" + GUIScore.score;	
			
		FinalScore.active = true;
		
		// The post-score prompt appears only when the score is at least 1000 and the player is not
		// signed in.
		if (GUIScore.score >= 1000 && !Social.localUser.authenticated) {
			PostScore.SetActive(true);
		} else {
			PostScore.SetActive(false);
		}
		
		PopUp.active = false;
		
		// A 10% or 20% reward comes first, and the record check then runs after the bonus.
		// Otherwise a signed-in player is compared with usersBestScore and anyone else with
		// personalHighScore; a stored best of 0 never triggers a fanfare.
		if (UniversalVariables.powerUpReward == 5 || UniversalVariables.powerUpReward == 6 ) {
			if (UniversalVariables.powerUpReward == 5) { 
				StartCoroutine(DisplayRewardBonus(10, Reward10PercentTitle));
			} else if (UniversalVariables.powerUpReward == 6) { 
					StartCoroutine(DisplayRewardBonus(5, Reward20PercentTitle));
			}
		
		} else if (Social.localUser.authenticated) {
			if ((GUIScore.score > UniversalVariables.usersBestScore) && (UniversalVariables.usersBestScore != 0) ){
				StartCoroutine (BestScores(2.0f));
			} else {
				StartCoroutine (FinalPanel(0f));
			}
		} else {
			if ((GUIScore.score > UniversalVariables.personalHighScore) && (UniversalVariables.personalHighScore != 0) ){
				StartCoroutine (BestScores(2.0f));
			} else {
				StartCoroutine (FinalPanel(0f));
			}
		}	
	}
		
	/// <summary>
	/// amount is a divisor, so 10 adds a tenth and 5 adds a fifth. Example: 12345 with 10 gives
	/// 12345 + 1234 = 13579, because integer division drops the remainder. powerUpReward is cleared
	/// so the bonus is not applied again.
	/// </summary>
	public IEnumerator DisplayRewardBonus (int amount, GameObject RewardAmountObj) {
		yield return new WaitForSeconds(2.5f);
		RewardAmountObj.gameObject.active = true;
		GUIScore.score = GUIScore.score + (GUIScore.score / amount);
		UniversalVariables.powerUpReward = 0;
		FinalScorePoints.gameObject.GetComponent<Text>().text = "" + GUIScore.score;
		// The best to beat is the one that BestScores will check: the server's when signed in.
		int best = Social.localUser.authenticated ? UniversalVariables.usersBestScore : UniversalVariables.personalHighScore;
		if ((GUIScore.score > best) && (best != 0) ){
			StartCoroutine (BestScores(3.0f));
		} else {
			StartCoroutine (FinalPanel(3.0f));
		}	
	
	}
	
	/// <summary>
	/// Also hides the reward titles left by DisplayRewardBonus. A world record needs the score
	/// above both the player's best and the global best, each non-zero, and takes precedence over a
	/// personal best. Either fanfare delays the final panel by 2 s.
	/// </summary>
	public IEnumerator BestScores (float time) {
		yield return new WaitForSeconds (time);
		Reward10PercentTitle.SetActive(false);
		Reward20PercentTitle.SetActive(false);
		
		if (Social.localUser.authenticated) {
			if ((GUIScore.score > UniversalVariables.usersBestScore) && (UniversalVariables.usersBestScore != 0) && GUIScore.score > UniversalVariables.globalBestScore && UniversalVariables.globalBestScore != 0 ) 
			{
				WorldRecord.gameObject.active = true;
				Instantiate(SFXWorldRecord, transform.position, transform.rotation);
				StartCoroutine (FinalPanel(2.0f));
			} else if ((GUIScore.score > UniversalVariables.usersBestScore) && (UniversalVariables.usersBestScore != 0))
			{
				PersonalBest.gameObject.active = true;
				Instantiate(SFXPersonalRecord, transform.position, transform.rotation);
				StartCoroutine (FinalPanel(2.0f));
			} else {
				StartCoroutine (FinalPanel(0f));
			}
		} else {
			if ((GUIScore.score > UniversalVariables.personalHighScore) && (UniversalVariables.personalHighScore != 0) ){
				PersonalBest.gameObject.active = true;
				Instantiate(SFXPersonalRecord, transform.position, transform.rotation);
				StartCoroutine (FinalPanel(2.0f));
			} else {
				StartCoroutine (FinalPanel(0f));
			}
		}
	}
	
	/// <summary>
	/// The saving happens before the wait, so the stored best is already updated while the panel is
	/// delayed. Only personalHighScore is written to PlayerPrefs; usersBestScore changes in memory
	/// only.
	/// </summary>
	public IEnumerator FinalPanel (float time) {
		// The record fanfare is decided by now, so a higher score becomes the new best.
		if (GUIScore.score > UniversalVariables.personalHighScore) {
			UniversalVariables.personalHighScore = GUIScore.score;
			PlayerPrefs.SetInt ("xxUdSd45ww", GUIScore.score);
		}
		if (GUIScore.score > UniversalVariables.usersBestScore) {
			UniversalVariables.usersBestScore = GUIScore.score;
		}
		yield return new WaitForSeconds (time);
		Reward10PercentTitle.SetActive(false);
		Reward20PercentTitle.SetActive(false);
		
		FinalSetupController.gameObject.active = true;
	}
}

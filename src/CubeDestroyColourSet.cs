/*
 * Handles a block in the colour-set variant, where every collision while the block is marked
 * active counts as a hit, with no check against identity or shield. A hit locks the column, has
 * CubeGenerator check vertical matches and triggers the colour-set power-up for tag 9. It then
 * advances the combo, scores, destroys the block and advances the next-cube preview. Shots are
 * tracked with the Launcher.twoShots flag, and destroyed blocks leave the colour counts unchanged.
 * Start must run before a hit, since it fetches the generator script.
 */
using UnityEngine;
using UnityEngine.UI;


public class CubeDestroyColourSet : MonoBehaviour {

	
	
	public GameObject Generator, firstCube, secondCube, Blackout, PopUp, 
	ExplodeShot, ExplodeBlocks, ExplodeParticles, squareExplosion, GUIPointsPopup, 
	BlockHitSFX, ComboSFX, BleachFlash, DoubleUpinPlay, TimebarFX, secondShot,
	BlowoutSFX, WallSFX, ShieldinPlay, BGInvincible;
	
	public GameObject Shot, ShotEmerge, ShotEmerge2, LaunchSFX;
	
	public Material hilightedBlue, hilightedGreen, hilightedRed, hilightedYellow;
	
	private Animator popUpAnimator, NextCubeThrob, BgColour;
	
	private CubeGenerator CubeSpawnScript;
	
	public int multiBlockPointsBonus;
	
	public bool multiHitTriggered;
	
	public int amountDestroyed, lowestVerticalSpace;
	
	private int pointsGenerated;
	
	public static int pointsBonus;

	public bool objectActive;
	
	private int bonusActive, bonusType, pointsPreHit;
	
	public int col, row, tagNo;
	
	private float currentTime;
	
	private Transform thisTransform;
	
	public Transform CubeGroup;
	
	private Camera cam;
	
	private CubeState cubeState;

	private NextCubeGenerator NextCubeGeneratorScript;
	
	
	
	
		
	
	/// <summary>
	/// Caches this block's CubeState and the NextCubeGenerator on Generator, which must be assigned
	/// before Awake runs.
	/// </summary>
	private void Awake()
	{
		cubeState = gameObject.GetComponent<CubeState>();
		NextCubeGeneratorScript = Generator.gameObject.GetComponent<NextCubeGenerator>();
	}
	
	
	// Use this for initialization
	private void Start () 
	{	
		CubeSpawnScript = Generator.GetComponent<CubeGenerator>();
		
		cam = Camera.main;
		currentTime = Time.time;
		thisTransform = transform;
		// Collisions do nothing until another script sets objectActive to true.
		objectActive = false;
		multiHitTriggered = false;
		
		gameObject.GetComponent<Collider2D>().enabled = true;
		
		multiBlockPointsBonus = 0;
	
		pointsPreHit = 0;
				
		
		
	}
	
	
	

	
	/// <summary>
	/// Only the band containing the current score sets the per-hit points and time bonus. For
	/// example, a score of 300000 gives 2000 points, or 4000 with double-up, and 0.75 seconds.
	/// </summary>
	private void Scoring(int lowEnd, int hiEnd, int pointsGen, float timeGen)
	{		
		if(GUIScore.score >= lowEnd && GUIScore.score < hiEnd)
		{
			if(!Timer.doubleUpActive)
			{
				GUIScore.points = pointsGen;
			}
			else
			{
				GUIScore.points = (pointsGen * 2);
			}			
			Timer.timeGenerated = timeGen;
		}
	}
	
	private void Exploder(string tagNo, Material mat)
	{
		if(gameObject.tag == tagNo)
		{
		}
	}
	
	/// <summary>
	/// Records the score before adding the combo bonus so CheckScoreAchievements reports only the
	/// thresholds the bonus crossed. It then plays the popup trigger, flash and combo sound.
	/// </summary>
	private void ComboBonus(int bonusAmount, string triggerValue)
	{
		pointsBonus = bonusAmount;
		pointsPreHit = GUIScore.score;
		GUIScore.score += pointsBonus;
		CheckScoreAchievements();
		popUpAnimator = PopUp.gameObject.GetComponent<Animator>();
		popUpAnimator.SetTrigger(triggerValue);	
		Instantiate(BleachFlash, UniversalVariables.originPos, transform.rotation);
		Instantiate(ComboSFX, transform.position, transform.rotation); 
	}
	
	/// <summary>
	/// A threshold is reported when the previous score was below it and the current score is at or
	/// above it. For example, going from 480000 to 520000 reports only the 500000 achievement.
	/// </summary>
	private void CheckScoreAchievements()
	{
		if(pointsPreHit < 50000 && GUIScore.score >= 50000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
		}
		if(pointsPreHit < 100000 && GUIScore.score >= 100000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_2");
		}
		if(pointsPreHit < 250000 && GUIScore.score >= 250000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_3");
		}
		if(pointsPreHit < 500000 && GUIScore.score >= 500000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_4");
		}
		if(pointsPreHit < 1000000 && GUIScore.score >= 1000000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_5");
		}
		if(pointsPreHit < 5000000 && GUIScore.score >= 5000000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_6");
		}
		if(pointsPreHit < 10000000 && GUIScore.score >= 10000000)
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_7");
		}
	}
	
	
	/// <summary>
	/// At most one band matches. At a score of 99999999 or more none does, and the previous hit's
	/// points and time carry over before the time is added to the countdown.
	/// </summary>
	public void ScoringTable()
	{
		Scoring(0, 5000, 200, 2.25f);
		Scoring(5000, 20000, 300, 2f);
		Scoring(20000, 40000, 400, 1.75f);
		Scoring(40000, 80000, 500, 1.5f);
		Scoring(80000, 150000, 1000, 1.25f);
		Scoring(150000, 275000, 1500, 1f);
		Scoring(275000, 500000, 2000, 0.75f);
		Scoring(500000, 750000, 2500, 0.5f);
		Scoring(750000, 99999999, 3000, 0f);
		
		Timer.countdown += Timer.timeGenerated;
		if(UniversalVariables.DEBUG)
		{
			print(Timer.countdown);
		}
		
		
		
	}
	
	
	/// <summary>
	/// Destroys this block outside a collision and starts regeneration on the generator, because
	/// this object is inactive once cubeDestroyer returns.
	/// </summary>
	public void Detonate()
	{		
		// The tag must be a numeric string, or int.Parse throws.
		tagNo = int.Parse(gameObject.tag);
		
		if(UniversalVariables.DEBUG)
		{
			print("WENT TO DETONATE" + tagNo);
		}
		cubeDestroyer(tagNo);
		Instantiate(ExplodeBlocks, transform.position, transform.rotation); 
		CubeSpawnScript.StartCoroutine( CubeSpawnScript.regenCube());
		
	}
	
	/// <summary>
	/// Same as Detonate, except that no regeneration is started.
	/// </summary>
	public void DetonateColourSet()
	{		
		tagNo = int.Parse(gameObject.tag);
		
		if(UniversalVariables.DEBUG)
		{
			print("WENT TO DETONATE" + tagNo);
		}
		cubeDestroyer(tagNo);
		Instantiate(ExplodeBlocks, transform.position, transform.rotation); 
		
	}
	
	public void DetonateVertical()
	{		
		tagNo = int.Parse(gameObject.tag);

		cubeDestroyer(tagNo);
		Instantiate(ExplodeBlocks, transform.position, transform.rotation); 
	}

	
	private void UnlockAchievement(string achievementID) 
	{
		if (Social.localUser.authenticated) 
		{
			Social.ReportProgress(achievementID, 100.0, (bool success) =>
			                      {});
		}
	}
	
	/// <summary>
	/// Spawns the second shot and its effects only when the two-shot flag is off. It then always
	/// refreshes the timestamp and sets the flag, so a repeat pickup only refreshes the timestamp.
	/// </summary>
	public void createShot()
	{
		
		if (!Launcher.twoShots)
		{
			Instantiate(secondShot, UniversalVariables.shotEmergePos, transform.rotation);
			Instantiate(ShotEmerge2, UniversalVariables.shotEmergePos, transform.rotation);
			Instantiate(LaunchSFX, UniversalVariables.shotEmergePos, transform.rotation);
		}
		Launcher.twoShotTimestamp = Time.time;
		if(UniversalVariables.DEBUG)
		{
			print ("twoShotTimestamp: " + Launcher.twoShotTimestamp);
		}
		Launcher.twoShots = true;
		
	}
	
	/// <summary>
	/// Counts the broken block, and also a shield-mode break when the shield is on. It reports the
	/// 50 and 100 block achievements on the break that crosses them and hides the block with its
	/// parent cell.
	/// </summary>
	public void cubeDestroyer(int cubeRef)
	{
		GUIScore.blocksBrokePreUpdate = GUIScore.blocksBroke;
		GUIScore.blocksBroke += 1;


		if(Timer.shieldActive == true) // if shield is active iterate with the invinciblemode counter
		{
			GUIScore.blocksBrokeInvincibleMode += 1;		
		}

		if( GUIScore.blocksBrokePreUpdate < 50 && GUIScore.blocksBroke >= 50 )
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_8");
		}
		if( GUIScore.blocksBrokePreUpdate < 100 && GUIScore.blocksBroke >= 100 )
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_9");
		}
		
		objectActive = false;
		transform.parent.gameObject.active = false;
		gameObject.active = false;
		
		Exploder("1", hilightedBlue);
		Exploder("2", hilightedRed);
		Exploder("3", hilightedYellow);
		Exploder("4", hilightedGreen);
		
		tagNo = int.Parse(gameObject.tag);
	}
	
	private void OnCollisionEnter2D(Collision2D otherObject)
	{
		ExecuteCollision(otherObject);
	}
	
	private void OnCollisionStay2D(Collision2D otherObject)
	{
		ExecuteCollision(otherObject);
	}
	
	private void OnCollisionExit2D(Collision2D otherObject)
	{
		ExecuteCollision(otherObject);
	}
	
	private void ExecuteCollision(Collision2D otherObject)
	{
		// The wall sound plays for any wall contact, whether or not the block is active.
		if (otherObject.gameObject.tag == "wall"){
			
			Instantiate(WallSFX, transform.position, transform.rotation); 
		}
		if(objectActive == true)
		{
			currentTime = Time.time;
			tagNo = int.Parse(gameObject.tag);
			
			// The parent name must be in the form "row col" with single-digit values. For example,
			// "2 3" gives row 2, col 3.
			row = transform.parent.gameObject.name[0] - '0';
			col = transform.parent.gameObject.name[2] - '0';
			
			// There is no colour or shield check here, so any collision while active is scored as
			// a hit.
			Instantiate(BlockHitSFX, transform.position, transform.rotation); 
			

			
			// col comes from the parent's name, so a digit past the array bounds throws here.
			CubeGenerator.lockedColumns[col] = true;
			
			CubeSpawnScript.checkVertical(row, col, gameObject.tag);
			
			CubeGenerator.cubeOn = false;
			
			
			// In this variant tag 9 is the colour-set power-up, and the current identity is passed
			// as a string.
			if(gameObject.tag == "9") //colour set power up
			{
				CubeSpawnScript.IdentifyColourSet("" + RandomGenerator.identity);	
			}
			
			
			// A hit within comboTime of the last one raises the multiplier, and a slower hit
			// restarts it at 1.
			if(currentTime - Projectile.prevContact <= Projectile.comboTime)
			{
				Projectile.multiplier++;
			}
			else
			{
				Projectile.multiplier = 1;
			}
			
			// Bonuses fire only on these exact values. For example, the seventh quick hit in a row
			// adds 5000 and reports an achievement.
			switch(Projectile.multiplier)
			{
			case 4:
				CubeGenerator.multiGen = true;
				ComboBonus(1000, "trig1");
				UnlockAchievement("YOUR_ACHIEVEMENT_ID_12");
				break;
			case 7:	
				ComboBonus(5000, "trig2");
				UnlockAchievement("YOUR_ACHIEVEMENT_ID_13");
				break;
			case 12:	
				ComboBonus(10000, "trig3");
				UnlockAchievement("YOUR_ACHIEVEMENT_ID_14");
				break;
			case 25:	
				ComboBonus(100000, "trig4");	
				UnlockAchievement("YOUR_ACHIEVEMENT_ID_15");
				break;
			case 50:
				ComboBonus(1000000, "trig5");	
				UnlockAchievement("YOUR_ACHIEVEMENT_ID_11");
				break;
			case 100:
				ComboBonus(5000000, "trig6");
				break;
			}
			
			Projectile.prevContact = Time.time;
			// Sets the base points for the current score band, which the multi-block factor and
			// combo multiplier then scale.
			ScoringTable();
			
			// Starting from 0, verticalCount 4 with horizontalCount 1 adds 4 for a factor of 5.
			// horizontalCount 3 with a short vertical run adds 3 for a factor of 4.
			if(CubeSpawnScript.verticalCount > 2)
			{
				
				multiBlockPointsBonus += CubeSpawnScript.verticalCount;
				if(CubeSpawnScript.horizontalCount >=2)
				{
					multiBlockPointsBonus += (CubeSpawnScript.horizontalCount + 1);
				}
				
			}
			else if(CubeSpawnScript.horizontalCount > 2)
			{
				multiBlockPointsBonus += CubeSpawnScript.horizontalCount;
			}
			
			GUIScore.points = (GUIScore.points * (multiBlockPointsBonus + 1));
			
			Instantiate(this.GUIPointsPopup, cam.WorldToViewportPoint(thisTransform.position), transform.rotation); 
			
			
			
			
			
			// For example, 400 band points with factor 1 and multiplier 3 add 1200 to the score.
			pointsGenerated = GUIScore.points * Projectile.multiplier;
			pointsPreHit = GUIScore.score;
			GUIScore.score += pointsGenerated;
			CheckScoreAchievements();
			
			
			// A hit always destroys this block, and no regeneration coroutine is started here.
			cubeDestroyer(tagNo);
			Instantiate(ExplodeBlocks, transform.position, otherObject.gameObject.transform.rotation); 
			Instantiate(ExplodeParticles, otherObject.gameObject.transform.position, otherObject.gameObject.transform.rotation);
			Instantiate(squareExplosion, gameObject.transform.position, gameObject.transform.rotation);
			
			
			Blackout.active = false;
			CameraAdjuster.cameraShake = true;

			// Every hit advances the next-cube preview, whatever the tag.
			NextCubeGeneratorScript.UpdateNextCube();


		}
	}
	
}

/*
 * Handles a grid block that a shot can destroy once the block is marked active. A collision counts
 * as a hit when the block's numeric tag equals RandomGenerator.identity, when it is a power-up tag
 * of 5 or more, or when the shield is on. A hit locks the column, has CubeGenerator check vertical
 * matches, applies any power-up, advances the combo multiplier and adds tiered points and time. It
 * then deactivates the block and either starts regeneration or clears the grid, while any other
 * collision during activity is a miss that removes the shot. Score, timer, shot and colour counts
 * are shared through static fields on GUIScore, Timer, Projectile, Launcher and CubeGenerator.
 */
using UnityEngine;
using UnityEngine.UI;


public class Cube : MonoBehaviour {

	
	
	public GameObject Generator, firstCube, secondCube, Blackout, PopUp, 
	ExplodeShot, ExplodeBlocks, ExplodeParticles, squareExplosion, GUIPointsPopup, 
	BlockHitSFX, ComboSFX, BleachFlash, DoubleUpinPlay, TimebarFX, secondShot,
	BlowoutSFX, WallSFX, ShieldinPlay, BGInvincible,
	BlockHitSFXInvincibleOn, BlockHitInvincibleSFX, InvincibleCounter, BlockMisHitSFX;
	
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

	private Animator shieldinPlayAnim;
	
	
	
	
		
	
	/// <summary>
	/// Caches this block's CubeState and the NextCubeGenerator on the Generator object, which must
	/// be assigned before Awake runs.
	/// </summary>
	private void Awake()
	{
		cubeState = gameObject.GetComponent<CubeState>();
		NextCubeGeneratorScript = Generator.gameObject.GetComponent<NextCubeGenerator>();
	}
	
	
	// Use this for initialization
	private void Start () 
	{	
		// The generator script is fetched here, so a hit before Start has run would have no
		// CubeSpawnScript to call.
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
	/// Sets the per-hit points and time bonus only when the score lies in the range from lowEnd up
	/// to but not including hiEnd, and otherwise leaves both unchanged. For example, a score of
	/// 12000 falls in the 5000 to 20000 band and gives 300 points, or 600 with double-up, plus 2
	/// seconds.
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
	/// thresholds the bonus crossed. It then fires the popup trigger and spawns the flash and combo
	/// sound.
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
	/// Each threshold is reported only when pointsPreHit is below it and the current score is at or
	/// above it, so one large gain can unlock several. For example, going from 45000 to 120000
	/// reports the 50000 and 100000 achievements. Callers must set pointsPreHit before changing the
	/// score.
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
	/// The bands are contiguous, so at most one Scoring call matches. At a score of 99999999 or
	/// more none matches, and the points and time from the previous hit carry over. From 750000
	/// upward the time bonus is zero.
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
	/// Destroys this block without a collision and restarts regeneration. The coroutine is started
	/// on the generator because cubeDestroyer has just deactivated this object, and Unity cannot
	/// start a coroutine on an inactive object.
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
	/// Same as Detonate, except that no regeneration coroutine is started.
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
	
	/// <summary>
	/// Same as DetonateColourSet, without the debug print.
	/// </summary>
	public void DetonateVertical()
	{		
		tagNo = int.Parse(gameObject.tag);

		cubeDestroyer(tagNo);
		Instantiate(ExplodeBlocks, transform.position, transform.rotation); 
	}

	/// <summary>
	/// Spawns a second shot and its effects only when exactly one shot is in play. In every case it
	/// refreshes the two-shot timestamp and sets the shot count to 2.
	/// </summary>
	public void createShot()
	{	
		if (Launcher.shotsInPlay == 1)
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
		Launcher.shotsInPlay = 2;
		
	}

	/// <summary>
	/// Reports full progress of 100 only when the local user is signed in, and the result callback
	/// does nothing.
	/// </summary>
	private void UnlockAchievement(string achievementID) 
	{
		if (Social.localUser.authenticated) 
		{
			Social.ReportProgress(achievementID, 100.0, (bool success) =>
             {});
		}
	}
	
	/// <summary>
	/// Destroys one block. It counts the break, updates the shield-mode counter text, hides the
	/// block with its parent cell and decrements the remaining count for colour tags 1 to 4. Other
	/// tags leave the colour counts unchanged.
	/// </summary>
	public void cubeDestroyer(int cubeRef)
	{
		// Keeping the count from before the increment lets each block achievement fire only on the
		// break that crosses 50 or 100.
		GUIScore.blocksBrokePreUpdate = GUIScore.blocksBroke;
		GUIScore.blocksBroke += 1;

		if(Timer.shieldActive == true) //if in shield mode iterate invincible mode count
		{
			GUIScore.blocksBrokeInvincibleMode += 1;
			InvincibleCounter.GetComponent<Text>().text = "" + GUIScore.blocksBrokeInvincibleMode;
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
		
		
		switch (cubeRef)
		{
		case 1:
			CubeGenerator.blueCount -= 1;
			
			if(UniversalVariables.DEBUG)
			{
				print("blue remaining after switch: " + CubeGenerator.blueCount);
			}
			break;
		case 2:
			CubeGenerator.redCount -= 1;
			
			if(UniversalVariables.DEBUG)
			{
				print("red remaining after switch: " + CubeGenerator.redCount);
			}
			break;
		case 3:
			CubeGenerator.yellowCount -= 1;
			
			if(UniversalVariables.DEBUG)
			{
				print("yellow remaining after switch: " + CubeGenerator.yellowCount);
			}
			break;
		case 4:
			CubeGenerator.greenCount -= 1;
			
			if(UniversalVariables.DEBUG)
			{
				print("green remaining after switch: " + CubeGenerator.greenCount);
			}
			break;
		}
	}
	
	/// <summary>
	/// Enter, stay and exit all route to the same handler.
	/// </summary>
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
		// The wall sound plays for any wall contact, even when the block is not active.
		if (otherObject.gameObject.tag == "wall"){
			
			Instantiate(WallSFX, transform.position, transform.rotation); 
		}
		if(objectActive == true)
		{
			currentTime = Time.time;

			
			tagNo = int.Parse(gameObject.tag);
			
			// Row and column come from the first and third characters of the parent's name, each
			// read as a single digit. For example, "3 1" gives row 3, col 1.
			row = transform.parent.gameObject.name[0] - '0';
			col = transform.parent.gameObject.name[2] - '0';
			
			// A hit needs one of three things: a colour that matches the current identity, a
			// power-up tag of 5 or above, or an active shield. Anything else falls to the miss
			// branch.
			if(tagNo == RandomGenerator.identity || tagNo >= 5 || Timer.shieldActive == true)
			{
				// if the power up block is hit then check if the shield is active then tigger the normal or
				//alt sound for the invincibility block being hit.

				if(Timer.shieldActive == true)//this must be above the instantiate in order to show a different sound for the powerup block hit if invincibleMode active
				{
					// With the shield on, power-up tags get no hit sound here, so only colour
					// blocks play the invincible variant.
					if(tagNo < 5) // hit sound for power up block in invincibleMode
					{
						Instantiate(BlockHitInvincibleSFX, transform.position, transform.rotation); 
					}


				}
				else // not in invincible mode so hit block as normal.
				{
					Instantiate(BlockHitSFX, transform.position, transform.rotation); 
				}
				
				

				// col comes from the parent's name, so a column digit beyond the array bounds
				// throws here.
				CubeGenerator.lockedColumns[col] = true;

				
				CubeSpawnScript.checkVertical(row, col, gameObject.tag);
				
				CubeGenerator.cubeOn = false;
				
				if(gameObject.tag == "8") //double up power up
				{
					Timer.doubleUpActive = true;
					Timer.pwrUpMarker = currentTime;
					DoubleUpinPlay.SetActive(true);
				}
				if(gameObject.tag == "7") //new shot power up
				{
					createShot();
				}
				if(gameObject.tag == "9") //shield power up
				{
					// The shield marker is refreshed on every shield pickup. The counter reset and
					// shield visuals are set up only when the shield was off.
					Timer.shieldMarker = currentTime;
					if(Timer.shieldActive == false)
					{
						GUIScore.blocksBrokeInvincibleMode = 0;
						ShieldinPlay.SetActive(true);

						NextCubeGeneratorScript.TurnOffNextCubesDuringInvincible(false);
						BGInvincible.SetActive(true);
						InvincibleCounter.SetActive(true);
						InvincibleCounter.GetComponent<Text>().text = "" + GUIScore.blocksBrokeInvincibleMode;

					}
					
					Timer.shieldActive = true;
					Instantiate(BleachFlash, UniversalVariables.originPos, transform.rotation); 
					Instantiate(BlockHitSFXInvincibleOn, UniversalVariables.originPos, transform.rotation); 
				}
				if(gameObject.tag == "10") //colour set power up
				{
					CubeSpawnScript.IdentifyColourSet("" + RandomGenerator.identity);	
				}
				
				
				
				if(gameObject.tag == "5")
				{
					CubeGenerator.multiCubeCount -= 1;
				}	
				
				
				// A hit within Projectile.comboTime of the previous hit extends the combo, and a
				// slower hit restarts it at 1.
				if(currentTime - Projectile.prevContact <= Projectile.comboTime)
				{
					Projectile.multiplier++;
				}
				else
				{
					Projectile.multiplier = 1;
				}
							
				// Bonuses fire only on these exact multiplier values. For example, the fourth
				// quick hit in a row makes the multiplier 4, sets multiGen, adds 1000 points and
				// reports an achievement, while the fifth adds nothing extra.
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
				
				// prevContact is updated after the combo check, so the next hit is timed from this
				// one.
				Projectile.prevContact = Time.time;
				// ScoringTable must run before the multiplications below, since it sets the base
				// GUIScore.points for the current band.
				ScoringTable();
				
				// For example, verticalCount 3 with horizontalCount 2 adds 3 + 3 = 6, so starting
				// from 0 the base points are multiplied by 7. A horizontal run counts on its own
				// only when it is longer than 2 and the vertical run is not.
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
				
				
				
				
				
				// The gain is the band points times the multi-block factor times the combo
				// multiplier. For example, 300 points with factor 1 and multiplier 2 add 600.
				pointsGenerated = GUIScore.points * Projectile.multiplier;
				pointsPreHit = GUIScore.score;
				GUIScore.score += pointsGenerated;
				CheckScoreAchievements();
				
				// This runs after ScoringTable, so setting the countdown to 40 replaces the time
				// just added.
				if(gameObject.tag == "6") //times up powerup
				{
					
					Instantiate(TimebarFX, new Vector3(-2.66f	, -3.5f, 0f), transform.rotation); 
					
					Timer.timeMarker = Time.time;
					Timer.countdown = 40;
					
				}			
				
				// A normal hit destroys only this block and starts regeneration on the generator.
				// With multiHitTriggered set, the whole grid is cleared instead.
				if(multiHitTriggered == false)
				{
					cubeDestroyer(tagNo);
					Instantiate(ExplodeBlocks, transform.position, otherObject.gameObject.transform.rotation); 
					Instantiate(ExplodeParticles, otherObject.gameObject.transform.position, otherObject.gameObject.transform.rotation);
					Instantiate(squareExplosion, gameObject.transform.position, gameObject.transform.rotation);
					
                    Debug.Log("startedRegenerating");
					
					
					CubeSpawnScript.StartCoroutine( CubeSpawnScript.regenCube());
				}	
				else // multcube hit destroy all
				{
					
					CubeSpawnScript.destroyAll();
					
					Instantiate(BlowoutSFX, transform.position, transform.rotation); 
				}
				
				Blackout.active = false;
				CameraAdjuster.cameraShake = true;
				// Tags 6 and above do not advance the next-cube preview.
				if(tagNo < 6)
				{
					NextCubeGeneratorScript.UpdateNextCube();
				}


			}
			else //not the right block so remove shot , no effect to next block
			{
				// A miss plays the mis-hit sound, spawns emerge effects just in front of the shot,
				// takes one shot out of play and deactivates the shot object.
				Instantiate(BlockMisHitSFX, transform.position, transform.rotation); 
				Instantiate(ShotEmerge, otherObject.gameObject.transform.position + new Vector3(0f,0f,-1f), transform.rotation); 
				Instantiate(ShotEmerge2, otherObject.gameObject.transform.position + new Vector3(0f,0f,-1f), transform.rotation);
				Launcher.shotsInPlay -= 1;
				otherObject.gameObject.active = false;
				if(objectActive == true)
				{
					cubeState.ResetCubes();
				}
				
			}
		}
	}

}

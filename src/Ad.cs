/*
 * Runs a rewarded-video button. A tap shows the Unity Ads "rewardedVideo" placement if one is
 * ready, and otherwise flashes a network error for two seconds. When the video finishes,
 * HandleShowResult picks a power-up number from 1 to 7 and stores it in
 * UniversalVariables.powerUpReward for other game code to read. It then replaces this button with
 * the Unlocked object showing that power-up's sprite. A skipped video hides the button behind a
 * rewatch prompt for two seconds, and a failed one is only logged when UniversalVariables.DEBUG is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class Ad : MonoBehaviour
{

	public GameObject Unlocked;
	public GameObject RewatchAd;
	public GameObject SFXReward;
	public GameObject NetwordAdFailedObj;
	public GameObject NetworkFailedGeneric;
	
	/// <summary>
	/// One sprite for each reward number from 1 to 7, in the order HandleShowResult puts them on
	/// Unlocked.
	/// </summary>
	public Sprite ExtraLife;
	public Sprite Time;
	public Sprite TwoShot;
	public Sprite Double;
	public Sprite TenPercent;
	public Sprite TwentyPercent;
	public Sprite Invincible;
	
	
	/// <summary>
	/// Unity calls this when the player clicks or taps this object's collider, so the button needs
	/// a collider to respond.
	/// </summary>
	void OnMouseDown(){
		ShowRewardedAd ();
	}

		
	public void ShowRewardedAd ()
	{
		
		// With no ad loaded, the error object is shown here and DestroyNetError hides it again two
		// seconds later.
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult	};
			Advertisement.Show("rewardedVideo", options);
		} else {
						
			NetworkFailedGeneric.SetActive(true);
			StartCoroutine(DestroyNetError());
		}
	}

	private System.Collections.IEnumerator DestroyNetError () {
		yield return new WaitForSeconds(2.0f);
		NetworkFailedGeneric.SetActive(false);	
		
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// GetInt returns 0 for a key that was never set, so only a stored 1 forces the
			// extra-life reward; everyone else gets a random one.
			if (PlayerPrefs.GetInt("LaunchCounterUpgraded") == 1) {
				UniversalVariables.powerUpReward = 1;
			} else {
				// The upper bound of the int overload is exclusive, so this yields 1 to 7.
				UniversalVariables.powerUpReward = UnityEngine.Random.Range(1, 8);
			}
			
				Instantiate(SFXReward, transform.position, transform.rotation);
				if (UniversalVariables.DEBUG) {
					print ("result" + UniversalVariables.powerUpReward);
				}
				
			
						
				// Each branch puts its sprite on Unlocked, shows Unlocked and deactivates this
				// button. Only reward 1 sets a flag here; the others are read later from
				// powerUpReward, and Timer, for example, adds a score bonus for 5 and 6.
				if (UniversalVariables.powerUpReward  == 1) {
					if (UniversalVariables.DEBUG) {
						print ("life");
					}
					UniversalVariables.extraLife = true;
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = ExtraLife;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				} else if (UniversalVariables.powerUpReward == 2) {
					if (UniversalVariables.DEBUG) {
						print ("time");
					}
				
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = Time;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				else if (UniversalVariables.powerUpReward == 3) {
					if (UniversalVariables.DEBUG) {
						print ("2shots");
					}
					
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = TwoShot;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				else if (UniversalVariables.powerUpReward == 4) {
					if (UniversalVariables.DEBUG) {
						print ("double");
					}
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = Double;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				else if (UniversalVariables.powerUpReward == 5) {
					if (UniversalVariables.DEBUG) {
						print ("+10% Points Next Game");
					}
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = TenPercent;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				else if (UniversalVariables.powerUpReward == 6) {
					if (UniversalVariables.DEBUG) {
						print ("+20% Points Next Game");
					}
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = TwentyPercent;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				else if (UniversalVariables.powerUpReward == 7) {
					if (UniversalVariables.DEBUG) {
						print ("Invincible");
					}
					Unlocked.gameObject.GetComponent<SpriteRenderer>().sprite = Invincible;
					Unlocked.gameObject.active = true; 
					gameObject.active = false;
				}
				
				if (UniversalVariables.DEBUG) {
					Debug.Log("The ad was successfully shown.");
				}
				break;
				
		// The renderer is hidden rather than the object deactivated, because deactivating the
		// object would stop the ReactivateAdButton coroutine that shows it again.
		case ShowResult.Skipped:
				if (UniversalVariables.DEBUG) {
					Debug.Log("The ad was skipped before reaching the end.");
				}
					GetComponent<Renderer>().enabled = false;
					RewatchAd.gameObject.active = true;
					StartCoroutine(ReactivateAdButton());
				break;
				
		// The player gets no feedback here, and the button stays as it was.
		case ShowResult.Failed:
				if (UniversalVariables.DEBUG) {
					Debug.LogError("The ad failed to be shown.");
				}
				break;
		}
	}
	
	private System.Collections.IEnumerator ReactivateAdButton() {
		yield return new WaitForSeconds(2.00f);
		RewatchAd.gameObject.active = false;
		GetComponent<Renderer>().enabled = true;
	}
}

/*
 * Shows the running score and raises the level at fixed score thresholds. Each crossing swaps the
 * four cube sprites on the core, the next core and the active group cubes to the next set. It also
 * replays the multiplier animations, fires the level-up popup, sets Projectile.speedUp and spawns
 * a sound. Score, points and level are static, so other scripts such as the points popup read
 * them. Past 1,000,000 points it reports an achievement if the player is signed in to the social
 * service.
 */
using UnityEngine;

public class GUIScore : MonoBehaviour
{
		/// <summary>
		/// Static, so it outlives this component. Start zeroes it for each new game.
		/// </summary>
		public static int score;
		/// <summary>
		/// The base award, set to 200 in Start. The popup multiplies it by Projectile.multiplier.
		/// </summary>
		public static int points;

		/// <summary>
		/// Goes from 1 to 9. Update compares it with each threshold, and TriggerPopUp raises it.
		/// </summary>
		public static int level;

		public GameObject PopUp;
		public GameObject BgBase;

		public GameObject LevelUpSFX;

		public GameObject CubeGroup;

		public GameObject CubeCore;
		CubeState Cubescript;
		RandomGenerator CubeCoreRandomScript;
		public GameObject CubeMulti;

		public GameObject CubeCoreNext;
		RandomGenerator CubeCoreNextRandomScript;

		public Transform CubeGroupTransform;
		public static ParticleSystem trail1;
		public static ParticleSystem trail2;
		Animator popUpAnimator;

		Animator BgColour;

		public Sprite Set1Clr1;
		public Sprite Set1Clr2;
		public Sprite Set1Clr3;
		public Sprite Set1Clr4;
		public Sprite Set2Clr1;
		public Sprite Set2Clr2;
		public Sprite Set2Clr3;
		public Sprite Set2Clr4;
		public Sprite Set3Clr1;
		public Sprite Set3Clr2;
		public Sprite Set3Clr3;
		public Sprite Set3Clr4;
		public Sprite Set4Clr1;
		public Sprite Set4Clr2;
		public Sprite Set4Clr3;
		public Sprite Set4Clr4;
		public Sprite Set5Clr1;
		public Sprite Set5Clr2;
		public Sprite Set5Clr3;
		public Sprite Set5Clr4;
		public Sprite Set6Clr1;
		public Sprite Set6Clr2;
		public Sprite Set6Clr3;
		public Sprite Set6Clr4;
		public Sprite Set7Clr1;
		public Sprite Set7Clr2;
		public Sprite Set7Clr3;
		public Sprite Set7Clr4;
		public Sprite Set8Clr1;
		public Sprite Set8Clr2;
		public Sprite Set8Clr3;
		public Sprite Set8Clr4;
		public Sprite Set9Clr1;
		public Sprite Set9Clr2;
		public Sprite Set9Clr3;
		public Sprite Set9Clr4;

		public static int blocksBroke;
		public static int blocksBrokeInvincibleMode;
		public static int blocksBrokePreUpdate;

		static System.Action<bool> gb;

		void Start ()
		{
				CubeGroupTransform = CubeGroup.transform;
				score = 0;
				blocksBroke = 0;
				GetComponent<UnityEngine.UI.Text> ().text = "Score: 0";
				points = 200;
				level = 1;
				trail1 = GetComponent<ParticleSystem> ();
				trail2 = GetComponent<ParticleSystem> ();
		}

		void Update ()
		{
				GetComponent<UnityEngine.UI.Text> ().text = "SCORE: " + score;

				// The blocks run in order and TriggerPopUp raises level, so a big jump can skip
				// levels in one frame. Level 1 at 16000 passes both the 5000 and 15500 checks and
				// ends at 3.
				if (level == 1 && score > 5000) {
					// changeSet receives the old level and adds one, so the Multi animation it
					// plays matches the new level.
					changeSet (Set2Clr1, Set2Clr2, Set2Clr3, Set2Clr4, level);
					TriggerPopUp (level);
					if (UniversalVariables.DEBUG) {
						Debug.Log ("firstPopup");
					}
				}
				
				if (level == 2 && score > 15500) {
					changeSet (Set3Clr1, Set3Clr2, Set3Clr3, Set3Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 3 && score > 33500) {
					changeSet (Set4Clr1, Set4Clr2, Set4Clr3, Set4Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 4 && score > 61000) {
					changeSet (Set5Clr1, Set5Clr2, Set5Clr3, Set5Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 5 && score > 126000) {
					changeSet (Set6Clr1, Set6Clr2, Set6Clr3, Set6Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 6 && score > 238500) {
					changeSet (Set7Clr1, Set7Clr2, Set7Clr3, Set7Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 7 && score > 408500) {
					changeSet (Set8Clr1, Set8Clr2, Set8Clr3, Set8Clr4, level);
					TriggerPopUp (level);
				}
				
				if (level == 8 && score > 646000) {
					changeSet (Set9Clr1, Set9Clr2, Set9Clr3, Set9Clr4, level);
					TriggerPopUp (level);
				}

				// This is checked every frame once past the threshold, so progress is reported
				// again on each frame while the player stays signed in.
				if (score > 1000000 && Social.localUser.authenticated) {
					Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER", 100.0, (bool success) => {
				});
				}
		}

		/// <summary>
		/// Stores the new sprites in the Blue, Red, Yellow and Green fields of both RandomGenerator
		/// components. It then walks only the active children of CubeGroup, choosing sprites by
		/// tags 1 to 4 and restarting the Multi animation on tag 5.
		/// </summary>
		void changeSet (Sprite One, Sprite Two, Sprite Three, Sprite Four, int level)
		{
				Cubescript = CubeCore.GetComponent<CubeState> ();
				CubeCoreRandomScript = CubeCore.GetComponent<RandomGenerator> ();
				CubeCoreNextRandomScript = CubeCoreNext.GetComponent<RandomGenerator> ();
				int multilevel = level + 1;
				CubeCoreNextRandomScript.Blue = One;
				CubeCoreNextRandomScript.Red = Two;
				CubeCoreNextRandomScript.Yellow = Three;
				CubeCoreNextRandomScript.Green = Four;

				CubeCoreRandomScript.Blue = One;
				CubeCoreRandomScript.Red = Two;
				CubeCoreRandomScript.Yellow = Three;
				CubeCoreRandomScript.Green = Four;

				foreach (Transform child in CubeGroupTransform) {
						if (child.gameObject.active == true) {
								// Only children with these two names are repainted directly, but
								// grandchildren named Cube are repainted under any active child.
								if (child.name == "cubeOne" || child.name == "cubeTwo") {
										SpriteRenderer cubeRend = child.gameObject.GetComponent<SpriteRenderer> ();
										if (child.tag == "1") {
												cubeRend.sprite = One;
										}
										if (child.tag == "2") {
												cubeRend.sprite = Two;
										}
										if (child.tag == "3") {
												cubeRend.sprite = Three;
										}
										if (child.tag == "4") {
												cubeRend.sprite = Four;
										}
								}

								foreach (Transform grandchild in child) {
										if (grandchild.name == "Cube") {
													if (UniversalVariables.DEBUG) {
														Debug.Log ("Made it!");
													}
												SpriteRenderer grandTagSprite = grandchild.gameObject.GetComponent<SpriteRenderer> ();
												if (grandchild.tag == "1") {
														grandTagSprite.sprite = One;
												}
												if (grandchild.tag == "2") {
														grandTagSprite.sprite = Two;
												}
												if (grandchild.tag == "3") {
														grandTagSprite.sprite = Three;
												}
												if (grandchild.tag == "4") {
														grandTagSprite.sprite = Four;
												}
												if (grandchild.tag == "5") {
														Animator multiColor = grandchild.GetComponent<Animator> ();
														// E.g. leaving level 2 plays Multi3.
														multiColor.Play ("Multi" + multilevel);
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Sets level to currentlevel + 1, fires the popup's level-up trigger, sets
		/// Projectile.speedUp and spawns the level-up sound at the origin.
		/// </summary>
		void TriggerPopUp (int currentlevel)
		{
				if (UniversalVariables.DEBUG) {
					Debug.Log ("Popup time");
				}
				level = currentlevel + 1;
				popUpAnimator = PopUp.gameObject.GetComponent<Animator> ();
				popUpAnimator.SetTrigger ("trig7 levelUp");
				Projectile.speedUp = true;

				BgColour = BgBase.gameObject.GetComponent<Animator> ();

				Instantiate (LevelUpSFX, UniversalVariables.originPos, transform.rotation);
		}
}

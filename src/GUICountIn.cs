/*
 * Runs a five-second countdown on a UI Text, showing 3, 2 and 1 with a sound for each. At zero it
 * spawns the shot, its two emerge effects and the launch audio, sets Launcher.gameActive and
 * deactivates itself.
 */
using UnityEngine;

public class GUICountIn : MonoBehaviour
{

		int countIn = 5;
		int startTimeMarker;
		public int currentCountInValue;
		Vector3 shakeAmount = new Vector3 (0.006f, 0.002f, 0.000f);
		static int timeShake = 5;

		public GameObject Shot;

		public GameObject ShotEmerge;
		public GameObject ShotEmerge2;

		public GameObject AudioLaunch;

		public GameObject SFXCountin;
		public bool threeSFXplayed;
		public bool twoSFXplayed;
		public bool oneSFXplayed;

		void Awake ()
		{
				timeShake = countIn;
				// This is truncated to whole seconds. A start at 12.7 s gives 17 - (int)Time.time,
				// which reaches 0 at 17 s, only 4.3 s later.
				startTimeMarker = (int)Time.time;
				threeSFXplayed = false;
		}

		void Update ()
		{
				iTween.ShakePosition (gameObject, shakeAmount, timeShake);

				currentCountInValue = (countIn + startTimeMarker) - (int)Time.time;

				// At values 5 and 4 the text stays blank. Each played flag makes its sound play
				// once, even though each value lasts many frames.
				if (currentCountInValue <= 3) {
						GetComponent<UnityEngine.UI.Text> ().text = "" + currentCountInValue;

						if (currentCountInValue == 3) {
								if (!threeSFXplayed) {
										threeSFXplayed = true;
										Instantiate (SFXCountin, UniversalVariables.originPos, transform.rotation);
								}
						}
						if (currentCountInValue == 2) {
								if (!twoSFXplayed) {
										twoSFXplayed = true;
										Instantiate (SFXCountin, UniversalVariables.originPos, transform.rotation);
								}
						}
						if (currentCountInValue == 1) {
								if (!oneSFXplayed) {
										oneSFXplayed = true;
										Instantiate (SFXCountin, UniversalVariables.originPos, transform.rotation);
								}
						}
				} else {
						GetComponent<UnityEngine.UI.Text> ().text = "";
				}
				// Deactivating the object stops further Updates, so the launch objects are spawned
				// once.
				if (currentCountInValue <= 0) {
						Instantiate (Shot, UniversalVariables.shotEmergePos, transform.rotation);
						Instantiate (ShotEmerge, UniversalVariables.shotEmergePos, transform.rotation);
						Instantiate (ShotEmerge2, UniversalVariables.shotEmergePos, transform.rotation);
						Instantiate (AudioLaunch, UniversalVariables.shotEmergePos, transform.rotation);
						Launcher.gameActive = true;
						gameObject.active = false;
				}
		}
}

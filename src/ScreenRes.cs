/*
 * Sorts the screen width into exactly one static flag for the font scripts: 320 or less is micro,
 * 321 to 719 medium, and 720 and up high.
 */
using UnityEngine;

public class ScreenRes : MonoBehaviour {
	public static bool microRes;
	public static bool medRes;
	public static bool hiRes;

	public static bool camAdjuster;
	public static float adjustmentAm;

	void Start () {
		microRes = false;
		medRes = false;
		hiRes = false;

		if (Screen.currentResolution.width <= 320) {
			microRes = true;
		}
		if (Screen.currentResolution.width > 320) {
			if (Screen.currentResolution.width < 720) {
				medRes = true;
			}
		}
		if (Screen.currentResolution.width >= 720) {
			hiRes = true;
		}
	
	}
}

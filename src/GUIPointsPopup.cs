/*
 * Shows a floating points label sized by screen class and multiplier. The value is GUIScore.points
 * times Projectile.multiplier when the multiplier exceeds 1. The label then drifts upward, fades
 * over one second and deactivates.
 */
using UnityEngine;
using System.Collections;

public class GUIPointsPopup : MonoBehaviour
{
		Vector3 animate = new Vector3 (0, 0.0002f, 0);

		IEnumerator pointspopupOffTimer ()
		{
				yield return new WaitForSeconds (1.0f);
				gameObject.SetActive (false);
		}

		void Start ()
		{
				// A multiplier of 1 or less only gets the base size for the screen class.
				if (Projectile.multiplier <= 1) {
						if (ScreenRes.microRes == true) {
								GetComponent<GUIText> ().fontSize = 11;
						} 
						else if (ScreenRes.medRes == true) {
								GetComponent<GUIText> ().fontSize = 15;
						}
						else if (ScreenRes.hiRes == true) {
								GetComponent<GUIText> ().fontSize = 24;
						} else {
								GetComponent<GUIText> ().fontSize = 24;
						}
				}
				if (Projectile.multiplier > 1) {
						GetComponent<GUIText> ().text = "+ " + GUIScore.points * Projectile.multiplier;
				} else {
						GetComponent<GUIText> ().text = "+ " + GUIScore.points;
				}
				
				// Multipliers 2 to 7 add twice the multiplier to the base, e.g. a medium screen at
				// x3 gives 32 + 6 = 38.
				if (Projectile.multiplier > 1 && Projectile.multiplier <= 7) {
						if (ScreenRes.microRes == true) {
								GetComponent<GUIText> ().fontSize = 11;
						} 
						else if (ScreenRes.medRes == true) {
								GetComponent<GUIText> ().fontSize = 32;
						} 
						else if (ScreenRes.hiRes == true) {
								GetComponent<GUIText> ().fontSize = 32;
						} else {
								GetComponent<GUIText> ().fontSize = 24;
						}
						GetComponent<GUIText> ().fontSize = GetComponent<GUIText> ().fontSize + (Projectile.multiplier * 2);
				}
				// Above 7 the bonus is a flat 16, e.g. a high screen gets 36 + 16 = 52.
				if (Projectile.multiplier > 7) {
						if (ScreenRes.microRes == true) {
								GetComponent<GUIText> ().fontSize = 11;
						} 
						else if (ScreenRes.medRes == true) {
								GetComponent<GUIText> ().fontSize = 32;
						} 
						else if (ScreenRes.hiRes == true) {
								GetComponent<GUIText> ().fontSize = 36;
						} else {
								GetComponent<GUIText> ().fontSize = 24;
						}
						GetComponent<GUIText> ().fontSize = GetComponent<GUIText> ().fontSize + 16;
				}

				// The fade and the off timer both last one second, so the label is fully
				// transparent when it is disabled.
				StartCoroutine (Fade.use.Alpha (GetComponent<GUIText> ().material, 1.0f, 0.0f, 1.0f));
				StartCoroutine (pointspopupOffTimer ());
		}

		void Update ()
		{
				transform.position = transform.position + animate;

		}
}

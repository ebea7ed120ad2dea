/*
 * Sets the GUIText font size from the ScreenRes flags, checking micro, then medium, then high, and
 * uses 46 when no flag is set.
 */
using UnityEngine;

public class GUIFontGroupLarge : MonoBehaviour
{
		void Start ()
		{
				if (ScreenRes.microRes == true) {
						GetComponent<GUIText> ().fontSize = 38;
				} 
				else if (ScreenRes.medRes == true) {
						GetComponent<GUIText> ().fontSize = 46;
				}
				else if (ScreenRes.hiRes == true) {
						GetComponent<GUIText> ().fontSize = 52;
				} else {
						GetComponent<GUIText> ().fontSize = 46;
				}
		}
}

/*
 * Uses the same screen-class font choice as the large group but with smaller sizes, and 32 when no
 * ScreenRes flag is set.
 */
using UnityEngine;

public class GUIFontGroupSmall : MonoBehaviour
	{
		void Start ()
		{
				if (ScreenRes.microRes == true) {
						GetComponent<GUIText> ().fontSize = 14;
				} 
				else if (ScreenRes.medRes == true) {
						GetComponent<GUIText> ().fontSize = 26;
				}
				else if (ScreenRes.hiRes == true) {
						GetComponent<GUIText> ().fontSize = 36;
				} else {
						GetComponent<GUIText> ().fontSize = 32;
				}
		}
}

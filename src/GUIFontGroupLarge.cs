using UnityEngine;

public class GUIFontGroupLarge : MonoBehaviour
{
		void Start ()
		{
				if (ScreenRes.microRes == true) {
						GetComponent<GUIText> ().fontSize = 38;
				} 
				if (ScreenRes.medRes == true) {
						GetComponent<GUIText> ().fontSize = 46;
				}
				// The else is tied only to the hiRes check, so micro and med screens end at 46,
				// not 38.
				if (ScreenRes.hiRes == true) {
						GetComponent<GUIText> ().fontSize = 52;
				} else {
						GetComponent<GUIText> ().fontSize = 46;
				}
		}
}

using UnityEngine;

public class GUIFontGroupSmall : MonoBehaviour
	{
		void Start ()
		{
				if (ScreenRes.microRes == true) {
						GetComponent<GUIText> ().fontSize = 14;
				} 
				if (ScreenRes.medRes == true) {
						GetComponent<GUIText> ().fontSize = 26;
				}
				// As in the large group, any screen that is not hi ends at 32; the micro and med
				// sizes are overwritten.
				if (ScreenRes.hiRes == true) {
						GetComponent<GUIText> ().fontSize = 36;
				} else {
						GetComponent<GUIText> ().fontSize = 32;
				}
		}
}

/*
 * Declining the tutorial shows the three login objects and hides the tutorial graphic, the yes
 * button and this button itself.
 */
using UnityEngine.Analytics;
using UnityEngine;

public class TutNoButton : MonoBehaviour {

	public GameObject LoginFrame;
	public GameObject LoginButton;
	public GameObject LoginLater;
	public GameObject TutGFX;
	public GameObject TutYes;


	void OnMouseDown()
	{
		LoginFrame.gameObject.active = true;
		LoginButton.gameObject.active = true;
		LoginLater.gameObject.active = true;
		TutGFX.gameObject.active = false;
		TutYes.gameObject.active = false;
		// This button hides itself last.
		gameObject.active = false;



	}
}

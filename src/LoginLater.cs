/*
 * Dismisses the login prompt: it clears firstLogin, hides both frames, the login button and
 * itself, and 0.2 seconds later uses Invoke to show four menu buttons and the small login button.
 */
using UnityEngine;

public class LoginLater : MonoBehaviour {

	public GameObject Frame;
	public GameObject Frame2;
	
	public GameObject But1;
	public GameObject But2;
	public GameObject But3;
	public GameObject But4;

	public GameObject LoginButton;
	public GameObject LoginSmall;

	void OnMouseDown () {
		
		UniversalVariables.firstLogin = false;
		Frame.gameObject.active = false;
		Frame2.gameObject.active = false;
		LoginButton.gameObject.active = false;
		
		Invoke ("ActivateButtons", 0.2f);
		gameObject.active = false;

	}


	void ActivateButtons () {
		But1.gameObject.active = true;
		But2.gameObject.active = true;
		But3.gameObject.active = true;
		But4.gameObject.active = true;
		LoginSmall.gameObject.active = true;
	}
}

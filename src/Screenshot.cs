/*
 * Saves a screenshot at 16 times resolution on every frame Return is held.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.Return))
		{
			Application.CaptureScreenshot("UnityScreenshot.png", 16);
		}
	}
}

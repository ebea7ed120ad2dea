/*
 * Toggles all game sound on click through AudioListener.volume, stores the choice as AudioLevel 0
 * or 1 in PlayerPrefs so Start restores it, and swaps the sprite to match.
 */
using UnityEngine;

public class Audio : MonoBehaviour {
	bool wait;

	public bool audioOn;
	public Sprite on;
	public Sprite off;

	void waiting() {
		wait = true;
	}


	void Start () {
		wait = true;
		audioOn = true;
		if (PlayerPrefs.HasKey("AudioLevel") && PlayerPrefs.GetInt("AudioLevel") == 0) {
			audioOn = false;
			AudioListener.volume = 0f;
			gameObject.GetComponent<SpriteRenderer> ().sprite = off;
		} else {
			gameObject.GetComponent<SpriteRenderer> ().sprite = on;
		}
	}

	void OnMouseDown() {
		if (wait == true) {
				if (audioOn == true) {
					audioOn = false;
					AudioListener.volume = 0f;
					PlayerPrefs.SetInt ("AudioLevel", 0);
			gameObject.GetComponent<SpriteRenderer> ().sprite = off;
				} else {
					audioOn = true;
					AudioListener.volume = 1f;
					PlayerPrefs.SetInt ("AudioLevel", 1);
			gameObject.GetComponent<SpriteRenderer> ().sprite = on;
				}
				// Further clicks are ignored until waiting runs 0.25 s later, so one tap cannot
				// toggle the sound twice.
				wait = false;
				Invoke("waiting", 0.25f);
		}
	}
}

/*
 * Flashes its renderer. Alpha fades from 0 to 1 over 0.2 s, holds until 0.4 s, then fades back
 * over 0.3 s, and the object deactivates 0.4 s after the fade-out starts.
 */
using UnityEngine;
using System.Collections;

public class GUITimebarFX : MonoBehaviour
{
		void Start ()
		{
				StartCoroutine (FaderIn ());
		}

		public IEnumerator FaderIn ()
		{
				yield return new WaitForSeconds (0.0f);
				StartCoroutine (Fade.use.Alpha (GetComponent<Renderer> ().material, 0.0f, 1.0f, 0.2f));
				yield return new WaitForSeconds (0.4f);
				StartCoroutine (FaderOut ());
		}

		public IEnumerator FaderOut ()
		{
				yield return new WaitForSeconds (0.0f);
				StartCoroutine (Fade.use.Alpha (GetComponent<Renderer> ().material, 1.0f, 0.0f, 0.3f));
				yield return new WaitForSeconds (0.4f);
				gameObject.SetActive (false);
		}
}

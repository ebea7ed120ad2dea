/*
 * Enlarges the camera view on tall screens and reacts to the static cameraShake flag, which other
 * scripts set.
 */
using UnityEngine;

public class CameraAdjuster : MonoBehaviour
{
		public static bool cameraShake;
		public Gradient myGradient;
		public float strobeDuration = 2;

		void Start () {
				// Height over width above 1.6 counts as tall, e.g. 1920/1080 is about 1.78, which
				// gets size 5.1.
				if ((Screen.currentResolution.height / (float)Screen.currentResolution.width) > 1.6f) {
						GetComponent<Camera> ().orthographicSize = 5.1f;
				}
		}

		void Update () {
				if (cameraShake) {
					// Clearing the flag first makes each request a single shake.
					cameraShake = false;
					iTween.ShakePosition (gameObject, new Vector3 (0.03f, 0.03f, 0), 0.3f);
					float back = Mathf.PingPong (Time.time / strobeDuration, 1);
					Camera.main.backgroundColor = myGradient.Evaluate(back);
				} 
		}
}

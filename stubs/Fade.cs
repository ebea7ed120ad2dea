// Stand-in for the Fade helper script: put on an object of the scene, it makes itself Fade.use;
// Alpha is a coroutine that takes a material's alpha from one value to another over the time.
using System.Collections;
using UnityEngine;

public class Fade : MonoBehaviour {

	public static Fade use;

	void Awake () {
		use = this;
	}

	public IEnumerator Alpha (Material material, float from, float to, float seconds) {
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			SetAlpha (material, from + (to - from) * t / seconds);
			yield return null;
		}
		SetAlpha (material, to);
	}

	static void SetAlpha (Material material, float alpha) {
		Color c = material.color;
		c.a = alpha;
		material.color = c;
	}
}

/*
 * Deactivates its own object expireValue seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class Expire : MonoBehaviour {
	public float expireValue;

	void Start () {
		StartCoroutine(expire());
	}

	IEnumerator expire() {
		yield return new WaitForSeconds(expireValue);
		gameObject.active = false;
	}
}

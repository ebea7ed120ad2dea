// Stand-in for the iTween animation script: MoveBy moves the object by the amount at once, and a
// shake leaves it where it was.
using UnityEngine;

public class iTween {

	public static void MoveBy (GameObject target, Vector3 amount, float time) {
		target.transform.position = target.transform.position + amount;
	}

	public static void ShakePosition (GameObject target, Vector3 amount, float time) {
	}
}

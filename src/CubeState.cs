using UnityEngine;

/// <summary>
/// The player's tap on a block makes it the shot's target; only a selected block scores when the
/// shot strikes it.
/// </summary>
public class CubeState : MonoBehaviour {

	Cube cube;
	CubeDestroyColourSet colourSetCube;

	void Awake () {
		cube = GetComponent<Cube> ();
		colourSetCube = GetComponent<CubeDestroyColourSet> ();
	}

	void OnMouseDown () {
		// One target at a time, and none in a column that is still refilling.
		int col = transform.parent.name [2] - '0';
		if (Launcher.gameActive && !CubeGenerator.cubeOn && !CubeGenerator.lockedColumns [col]) {
			Select (true);
		}
	}

	public void ResetCubes () {
		Select (false);
	}

	void Select (bool on) {
		if (cube != null) {
			cube.objectActive = on;
			cube.Blackout.SetActive (on);
		} else {
			colourSetCube.objectActive = on;
			colourSetCube.Blackout.SetActive (on);
		}
		CubeGenerator.cubeOn = on;
	}
}

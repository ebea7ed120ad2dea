using UnityEngine;

/// <summary>
/// The two previews below the board: cubeOne shows the colour to hit now, cubeTwo the one after it.
/// </summary>
public class NextCubeGenerator : MonoBehaviour {

	public GameObject cubeOne;
	public GameObject cubeTwo;

	void Start () {
		cubeOne.transform.position = UniversalVariables.cubeOnePos;
		cubeTwo.transform.position = UniversalVariables.cubeTwoPos;
		// cubeTwo took a colour on Awake; this passes it on to cubeOne and draws a new one.
		UpdateNextCube ();
	}

	public void UpdateNextCube () {
		cubeOne.tag = cubeTwo.tag;
		cubeOne.GetComponent<SpriteRenderer> ().sprite = cubeTwo.GetComponent<SpriteRenderer> ().sprite;
		cubeTwo.GetComponent<RandomGenerator> ().Generate ();
		RandomGenerator.identity = int.Parse (cubeOne.tag);
	}

	public void TurnOffNextCubesDuringInvincible (bool on) {
		cubeOne.SetActive (on);
		cubeTwo.SetActive (on);
	}
}
